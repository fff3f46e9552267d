/*
 * Keeps the player's saved progress in one shared instance: win and loss counts, per-faction
 * campaign progress counters, a 3-by-8 table of mission scores, and a 40-slot array of perk ranks
 * whose slot 0 holds a part count. The static instance is built once, and its constructor
 * allocates the arrays and then reads each saved record from PlayerPrefs. The static getters and
 * setters change only memory; nothing is written until a Save method, recordStats or an
 * editor-only perk reset runs. Each record is stored as comma-joined integers shifted by its own
 * offset through Encode, and read back with Decode and the same offset.
 */
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class PlayerStats
{
    #region Constructors

    /// <summary>
    /// Private, so the only instance is the static one below. The arrays must be allocated before
    /// the Load calls because each loader writes into them, and a missing key leaves the zeros in
    /// place. A stored record that fails int.Parse or has too few fields throws out of the stats,
    /// progress and score loaders. Since this runs from a static field initializer, the type itself
    /// then fails to initialize.
    /// </summary>
    PlayerStats() 
    {
        // The first index is the faction cast to int (0 to 2), and the second is the mission (0 to
        // 7).
        scores = new int[NumberOfFactions, MissionsPerFaction];
        for (int f = 0; f < NumberOfFactions; f++)
        {
            for (int m = 0; m < MissionsPerFaction; m++)
            {
                scores[f, m] = 0;
            }
        }

		// One rank per slot, indexed by a perk value cast to int. The enum has 37 members, so
		// slots 37 to 39 have no name, but they are still saved, loaded and set by the rank
		// helpers.
		perks = new int[40];
		for (int i = 0; i < perks.Length; i++)
		{
			perks[i] = 0;
		}

        // The loaders write this instance's fields directly, since the static field is not
        // assigned until this constructor returns.
        LoadStats();
        LoadProgress();
        LoadAllianceScores();
        LoadCyborgScores();
        LoadExileScores();
        LoadPerks();
    }

    #endregion

    #region Singleton

    /// <summary>
    /// Every static member reads and writes through this one instance.
    /// </summary>
    static PlayerStats stats = new PlayerStats();
    

    #endregion

    
    #region PerksManager
   
    /// <summary>
    /// Values double as indexes into perks, so reordering or inserting members shifts which stored
    /// slot each perk reads. NUM_PARTS is slot 0.
    /// </summary>
    public enum perk
    {
        NUM_PARTS,
        ALLIANCE_ABILITY_1,
        ALLIANCE_ABILITY_2,
        ALLIANCE_ABILITY_3,

        CYBORG_ABILITY_1,
        CYBORG_ABILITY_2,
        CYBORG_ABILITY_3,
        
        EXILE_ABILITY_1,
        EXILE_ABILITY_2,
        EXILE_ABILITY_3,

        MINING_TIME,
        ALLIANCE_MOTHERSHIP,
        CYBORG_MOTHERSHIP,
        EXILE_MOTHERSHIP,
        AUTOMETAL,
        AUTOENERGY,

        ALLIANCE_FIGHTER,
        ALLIANCE_BOMBER,
        ALLIANCE_DEF,
        ALLIANCE_OFF,
        ALLIANCE_AOE,
        ALLIANCE_BIG,

        CYBORG_FIGHTER,
        CYBORG_BOMBER,
        CYBORG_DEF,
        CYBORG_OFF,
        CYBORG_AOE,
        CYBORG_BIG,

        EXILE_FIGHTER,
        EXILE_BOMBER,
        EXILE_DEF,
        EXILE_OFF,
        EXILE_AOE,
        EXILE_BIG,

        BONUS_METAL,
        BONUS_ENERGY,
        UPGRADE_COST
    }

    
    int[] perks;

    /// <summary>
    /// Sums the ranks of the six faction-neutral perks. For example, MINING_TIME at 2 and AUTOMETAL
    /// at 1 with the rest at 0 gives 3. NUM_PARTS is not counted here or in any faction total.
    /// </summary>
    public static int getNumPerksGeneral()
    {
        int ret = 0;
        //general
        ret += stats.perks[(int)perk.MINING_TIME];
        ret += stats.perks[(int)perk.AUTOMETAL];
        ret += stats.perks[(int)perk.AUTOENERGY];
        ret += stats.perks[(int)perk.BONUS_ENERGY];
        ret += stats.perks[(int)perk.BONUS_METAL];
        ret += stats.perks[(int)perk.UPGRADE_COST];

        return ret;
    }
    /// <summary>
    /// Sums the ten Alliance ranks: the mothership, three abilities and six ship types.
    /// </summary>
    public static int getNumPerksAlliance()
    {
        int ret = 0;
        //Alliance
        ret += stats.perks[(int)perk.ALLIANCE_MOTHERSHIP];
        ret += stats.perks[(int)perk.ALLIANCE_ABILITY_1];
        ret += stats.perks[(int)perk.ALLIANCE_ABILITY_2];
        ret += stats.perks[(int)perk.ALLIANCE_ABILITY_3];
        ret += stats.perks[(int)perk.ALLIANCE_FIGHTER];
        ret += stats.perks[(int)perk.ALLIANCE_BOMBER];
        ret += stats.perks[(int)perk.ALLIANCE_DEF];
        ret += stats.perks[(int)perk.ALLIANCE_OFF];
        ret += stats.perks[(int)perk.ALLIANCE_AOE];
        ret += stats.perks[(int)perk.ALLIANCE_BIG];

        return ret;
    }
    /// <summary>
    /// The same ten-slot sum for the Cyborg perks.
    /// </summary>
    public static int getNumPerksCyborgs()
    {
        int ret = 0;
        //Cyborgs
        ret += stats.perks[(int)perk.CYBORG_MOTHERSHIP];
        ret += stats.perks[(int)perk.CYBORG_ABILITY_1];
        ret += stats.perks[(int)perk.CYBORG_ABILITY_2];
        ret += stats.perks[(int)perk.CYBORG_ABILITY_3];
        ret += stats.perks[(int)perk.CYBORG_FIGHTER];
        ret += stats.perks[(int)perk.CYBORG_BOMBER];
        ret += stats.perks[(int)perk.CYBORG_DEF];
        ret += stats.perks[(int)perk.CYBORG_OFF];
        ret += stats.perks[(int)perk.CYBORG_AOE];
        ret += stats.perks[(int)perk.CYBORG_BIG];

        return ret;
    }
    /// <summary>
    /// The same ten-slot sum for the Exile perks.
    /// </summary>
    public static int getNumPerksExiles()
    {
        int ret = 0;
        //Exiles
        ret += stats.perks[(int)perk.EXILE_MOTHERSHIP];
        ret += stats.perks[(int)perk.EXILE_ABILITY_1];
        ret += stats.perks[(int)perk.EXILE_ABILITY_2];
        ret += stats.perks[(int)perk.EXILE_ABILITY_3];
        ret += stats.perks[(int)perk.EXILE_FIGHTER];
        ret += stats.perks[(int)perk.EXILE_BOMBER];
        ret += stats.perks[(int)perk.EXILE_DEF];
        ret += stats.perks[(int)perk.EXILE_OFF];
        ret += stats.perks[(int)perk.EXILE_AOE];
        ret += stats.perks[(int)perk.EXILE_BIG];

        return ret;


    }
    /// <summary>
    /// Reads and writes touch memory only; call SavePerks to persist a new rank.
    /// </summary>
    public static int getPerk(perk p)
    {
        return stats.perks[(int)p];
    }
    /// <summary>
    /// There is no range check on val; it is stored as given and written out as text by SavePerks.
    /// </summary>
    public static void setPerk(perk p, int val)
    {
        stats.perks[(int)p] = val;
    }

    /// <summary>
    /// Does nothing outside the Unity editor. Zeroes every slot, NUM_PARTS included, then saves at
    /// once so the reset survives a restart.
    /// </summary>
    public static void wipePerks()
    {
        if (Application.isEditor)
        {
            for (int i = 0; i < stats.perks.Length; i++)
            {
                stats.perks[i] = 0;
            }
            SavePerks();
        }
    }

    /// <summary>
    /// Editor only: sets every slot from index 1 up to rank 1 and saves. Starting at index 1 keeps
    /// the NUM_PARTS count in slot 0 unchanged.
    /// </summary>
    public static void rank1Perks()
    {
        if (Application.isEditor)
        {
            for (int i = 1; i < stats.perks.Length; i++)
            {
                stats.perks[i] = 1;
            }
            SavePerks();
        }
    }
    /// <summary>
    /// Same as rank1Perks, but with rank 2.
    /// </summary>
    public static void rank2Perks()
    {
        if (Application.isEditor)
        {
            for (int i = 1; i < stats.perks.Length; i++)
            {
                stats.perks[i] = 2;
            }
            SavePerks();
        }
    }
    /// <summary>
    /// Same as rank1Perks, but with rank 3.
    /// </summary>
    public static void rank3Perks()
    {
        if (Application.isEditor)
        {
            for (int i = 1; i < stats.perks.Length; i++)
            {
                stats.perks[i] = 3;
            }
            SavePerks();
        }
    }

    /// <summary>
    /// The part count shares the perks array at slot 0, so it is saved and loaded with the perk
    /// record through SavePerks.
    /// </summary>
    public static int getParts()
    {
        return stats.perks[(int)perk.NUM_PARTS];
    }
    public static void setParts(int val)
    {
        stats.perks[(int)perk.NUM_PARTS] = val;
    }
    #endregion

    #region Data

    /// <summary>
    /// PlayerPrefs keys, one per saved record. Each record also has its own shift from the
    /// constants below, and a value saved with one shift must be read with the same one.
    /// </summary>
    const string statsKey = "Esvg1";
    const string progressKey = "t41ku";
    const string allianceKey = "pRH8A", cyborgKey = "ivkTn", exileKey = "DKP3F";
    const string perksKey = "j93Nb";
    const string demoKey = "8Gy3N";

    /// <summary>
    /// Shift amounts passed to Encode and Decode. Changing one makes existing saves decode to
    /// different characters, which int.Parse then rejects.
    /// </summary>
    const int STATS_ENCODE = 22;
    const int PROGRESS_ENCODE = 32;
    const int ALLIANCE_ENCODE = 15;
    const int CYBORG_ENCODE = 19;
    const int EXILE_ENCODE = 27;
    const int PERKS_ENCODE = 29;

    /// <summary>
    /// These set the size of the scores table and the number of fields in each score record.
    /// </summary>
    const int MissionsPerFaction = 8;
    const int NumberOfFactions = 3;

    #region Progress
    /// <summary>
    /// Per-faction counters raised by the add methods and persisted together by SaveProgress.
    /// </summary>
    int allianceProgressValue = 0;
    int cyborgProgressValue = 0;
    int exileProgressValue = 0;

    /// <summary>
    /// On the first call, creates the demo counter at 3 and saves it. A stored value above 3 is
    /// reported as 3 without being rewritten. Any other stored value, including a negative one, is
    /// returned as it is.
    /// </summary>
    internal static int GetRemainingDemoPlays()
    {
        if (!PlayerPrefs.HasKey(demoKey))
        {
            PlayerPrefs.SetInt(demoKey, 3);
            PlayerPrefs.Save();
            return 3;
        }
        else
        {
            int key = PlayerPrefs.GetInt(demoKey);
            if(key > 3)
            {
                return 3;
            }
            return PlayerPrefs.GetInt(demoKey);
        }
    }
    /// <summary>
    /// Does nothing if the key was never created, so GetRemainingDemoPlays must run first. The
    /// result is clamped: a stored 3 becomes 2, a stored 0 would become -1 and is held at 0, and a
    /// stored 7 becomes 6 and is then set to 2.
    /// </summary>
    internal static void DecrementDemoPlays()
    {
        if (PlayerPrefs.HasKey(demoKey))
        {
            int plays = PlayerPrefs.GetInt(demoKey);

            plays--;

            if (plays < 0)
            {
                plays = 0;
            }
            if (plays > 3)
            {
                plays = 2;
            }
            PlayerPrefs.SetInt(demoKey, plays);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Progress counters change only in memory until SaveProgress runs.
    /// </summary>
    public static void addAllianceProgress()
    {
        stats.allianceProgressValue++;
    }
    public static int getAllianceProgress()
    {
        return stats.allianceProgressValue;
    }

    public static void addCyborgProgress()
    {
        stats.cyborgProgressValue++;
    }
    public static int getCyborgProgress()
    {
        return stats.cyborgProgressValue;
    }


    public static void addExileProgress()
    {
        stats.exileProgressValue++;
    }
    public static int getExileProgress()
    {
        return stats.exileProgressValue;
    }
    #endregion

    #region Stats
    /// <summary>
    /// Win and loss counts, saved by SaveStats or recordStats.
    /// </summary>
    int wins = 0, losses = 0;
    public static void addWin()
    {
        stats.wins++;
    }
    public static int getWins()
    {
        return stats.wins;
    }

    public static void addLoss()
    {
        stats.losses++;
    }
    public static int getLosses()
    {
        return stats.losses;
    }
    #endregion

    #region Scores
    int[,] scores;

    /// <summary>
    /// level indexes the mission column and must be 0 to 7, and (int)faction must be 0 to 2, or the
    /// array access throws. Cyborg scores live under the PIRATES faction value, matching the cyborg
    /// Save and Load methods.
    /// </summary>
    public static int getScore(ShipScript.Faction faction, int level )
    {
        return stats.scores[(int)faction, level];
    }

    /// <summary>
    /// Changes memory only; recordStats for the same faction writes the row out.
    /// </summary>
    public static void setScore(ShipScript.Faction faction, int level, int val)
    {
        stats.scores[(int)faction, level] = val;
    }


    #endregion

    #region Encode/Decode
    /// <summary>
    /// Shifts each UTF-16 code unit down by d, wrapping through the char range in the default
    /// unchecked context. For "12,3" with d of 22, the codes 49, 50, 44 and 51 become 27, 28, 22
    /// and 29.
    /// </summary>
    public static string Encode(string s, int d)
    {
        char[] carray = s.ToCharArray();
        for (int i = 0; i < carray.Length; i++)
        {
            carray[i] = (char)(carray[i] - (ushort)d);
        }
        return new string(carray);
    }
    /// <summary>
    /// Adds d to each code unit, which undoes Encode with the same d. The wrap is modulo 65536 in
    /// both directions, so the round trip returns the original text.
    /// </summary>
    public static string Decode(string s, int d)
    {
        char[] carray = s.ToCharArray();
        for (int i = 0; i < carray.Length; i++)
        {
            carray[i] = (char)(carray[i] + d);
        }
        return new string(carray);
    }

    #endregion

    #region PREFS
    /// <summary>
    /// Writes "wins,losses", for example "4,2", shifted by STATS_ENCODE, then calls
    /// PlayerPrefs.Save so the value reaches disk.
    /// </summary>
    public static void SaveStats()
    {
        StringBuilder sb = new StringBuilder();

        sb.Append(stats.wins);
        sb.Append(",");
        sb.Append(stats.losses);
        string encode = PlayerStats.Encode(sb.ToString(), STATS_ENCODE);

        PlayerPrefs.SetString(statsKey, encode);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Reverses SaveStats and expects at least two numeric comma fields. Both counts stay at zero
    /// when the key is absent.
    /// </summary>
    public void LoadStats()
    {
        if (PlayerPrefs.HasKey(statsKey))
        {
            string unEncode = PlayerPrefs.GetString(statsKey);
            string decode = Decode(unEncode, STATS_ENCODE);
            string[] s = decode.Split(',');

            wins = int.Parse(s[0]);
            losses = int.Parse(s[1]);
         
        }
    }


    /// <summary>
    /// Writes the three progress counters as "alliance,cyborg,exile".
    /// </summary>
    public static void SaveProgress()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(stats.allianceProgressValue);
        sb.Append(",");
        sb.Append(stats.cyborgProgressValue);
        sb.Append(",");
        sb.Append(stats.exileProgressValue);

        string encode = Encode(sb.ToString(), PROGRESS_ENCODE);

        PlayerPrefs.SetString(progressKey, encode);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Stored as a plain integer under its own key, with no shift.
    /// </summary>
    public static void SaveWatchedPrelude()
    {
        PlayerPrefs.SetInt("prelude", 1);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// True only when the key exists and holds exactly 1.
    /// </summary>
    public static bool HasWatchedPrelude()
    {
        if (PlayerPrefs.HasKey("prelude"))
        {
            int i = PlayerPrefs.GetInt("prelude");
            if (i == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Needs three numeric fields, in the order SaveProgress writes them.
    /// </summary>
    public void LoadProgress()
    {
        if (PlayerPrefs.HasKey(progressKey))
        {
            string unEncode = PlayerPrefs.GetString(progressKey);
            string decode = Decode(unEncode, PROGRESS_ENCODE);
            string[] s = decode.Split(',');

            allianceProgressValue = int.Parse(s[0]);
            cyborgProgressValue = int.Parse(s[1]);
            exileProgressValue = int.Parse(s[2]);

        }
    }

    /// <summary>
    /// Writes the ALLIANCE row as eight comma-joined scores with no trailing comma, for example
    /// "0,150,0,0,0,0,0,0", shifted by ALLIANCE_ENCODE.
    /// </summary>
    public static void SaveAllianceScores()
    {
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < MissionsPerFaction; i++)
        {
            sb.Append(stats.scores[(int)ShipScript.Faction.ALLIANCE, i]);
            if (i != MissionsPerFaction - 1)
            {
                sb.Append(",");
            }
        }

        string normal = sb.ToString();
        string encode = PlayerStats.Encode(normal, ALLIANCE_ENCODE);

        PlayerPrefs.SetString(allianceKey, encode);
        
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Reads exactly eight fields back into the ALLIANCE row. Extra fields are ignored, and fewer
    /// than eight throw.
    /// </summary>
    private void LoadAllianceScores()
    {
        if (PlayerPrefs.HasKey(allianceKey))
        {
            string unEncode = PlayerPrefs.GetString(allianceKey);
            string decode = Decode(unEncode, ALLIANCE_ENCODE);
            string[] s = decode.Split(',');

            for (int i = 0; i < MissionsPerFaction; i++)
            {
                scores[
                (int)ShipScript.Faction.ALLIANCE, i] = int.Parse(s[i]);
            }
        }
    }
    /// <summary>
    /// Cyborg scores are the row at the PIRATES faction value, saved under cyborgKey with the
    /// cyborg shift.
    /// </summary>
    public static void SaveCyborgScores()
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < MissionsPerFaction; i++)
        {
            sb.Append(stats.scores[(int)ShipScript.Faction.PIRATES, i]);
            if (i != MissionsPerFaction - 1)
            {
                sb.Append(",");
            }
        }

        string normal = sb.ToString();
        string encode = PlayerStats.Encode(normal, CYBORG_ENCODE);

        PlayerPrefs.SetString(cyborgKey, encode);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Loads the PIRATES row from cyborgKey, using the same shift that SaveCyborgScores used.
    /// </summary>
    private void LoadCyborgScores()
    {
        if (PlayerPrefs.HasKey(cyborgKey))
        {
            string unEncode = PlayerPrefs.GetString(cyborgKey);
            string decode = Decode(unEncode, CYBORG_ENCODE);
            string[] s = decode.Split(',');

            for (int i = 0; i < MissionsPerFaction; i++)
            {
                scores[
                (int)ShipScript.Faction.PIRATES, i] = int.Parse(s[i]);
            }
        }
    }
    /// <summary>
    /// Same layout as the Alliance record, for the EXILES row.
    /// </summary>
    public static void SaveExileScores()
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < MissionsPerFaction; i++)
        {
            sb.Append(stats.scores[(int)ShipScript.Faction.EXILES, i]);
            if (i != MissionsPerFaction - 1)
            {
                sb.Append(",");
            }
        }

        string normal = sb.ToString();
        string encode = PlayerStats.Encode(normal, EXILE_ENCODE);

        PlayerPrefs.SetString(exileKey, encode);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Same eight-field parse as the Alliance loader, for the EXILES row.
    /// </summary>
    private void LoadExileScores()
    {
        if (PlayerPrefs.HasKey(exileKey))
        {
            string unEncode = PlayerPrefs.GetString(exileKey);
            string decode = Decode(unEncode, EXILE_ENCODE);
            string[] s = decode.Split(',');

            for (int i = 0; i < MissionsPerFaction; i++)
            {
                scores[
                (int)ShipScript.Faction.EXILES, i] = int.Parse(s[i]);
            }
        }
    }

    /// <summary>
    /// Saves wins and losses, then only the score row of the given faction; progress and perks are
    /// not written here. A faction other than the three checked saves the stats alone.
    /// </summary>
    public static void recordStats(ShipScript.Faction faction)
    {
        SaveStats();
        if (faction == ShipScript.Faction.ALLIANCE)
        {
            SaveAllianceScores();
        }
        if (faction == ShipScript.Faction.PIRATES)
        {
            SaveCyborgScores();
        }
        if (faction == ShipScript.Faction.EXILES)
        {
            SaveExileScores();
        }
    }
    /// <summary>
    /// Unlike the other loaders, this one tolerates a shorter or damaged record. A slot whose field
    /// is missing or not a number keeps its current value (zero from the constructor) and logs its
    /// index. A record with fewer than 40 fields therefore still loads.
    /// </summary>
    private void LoadPerks()
    {
        if (PlayerPrefs.HasKey(perksKey))
        {
            string unEncode = PlayerPrefs.GetString(perksKey);
            string decode = Decode(unEncode, PERKS_ENCODE);

            char[] chars = { ',' };
            string[] s = decode.Split(chars);

            for (int i = 0; i < perks.Length; i++)
            {
                try
                {
                    perks[i] = int.Parse(s[i]);
                }
                catch
                {
                    MonoBehaviour.print("Missing key index: " + i);
                }
            }
        }
    }
    /// <summary>
    /// Writes all 40 slots, including NUM_PARTS in slot 0, as comma-joined text shifted by
    /// PERKS_ENCODE.
    /// </summary>
    public static void SavePerks()
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < stats.perks.Length; i++)
        {
            sb.Append(stats.perks[i]);
            if (i != stats.perks.Length - 1)
            {
                sb.Append(",");
            }
        }
        string normal = sb.ToString();
        string encode = Encode(normal, PERKS_ENCODE);
        PlayerPrefs.SetString(perksKey, encode);
        PlayerPrefs.Save();
    }

    #endregion

    /// <summary>
    /// The six general perks have fixed labels, and each mothership is "Mothership". Ability and
    /// ship perks take their name from PlayerScript.GetShipName for the matching skill and faction,
    /// with Cyborg perks passing PIRATES. NUM_PARTS and any unlisted value fall through to "Null".
    /// </summary>
    internal static string getPerkGUIName(perk p)
    {
        if (p == perk.MINING_TIME)
            return "Mining Time";

        if (p == perk.UPGRADE_COST)
            return "Research Cost";

        if (p == perk.AUTOMETAL)
            return "Auto Metal";

        if (p == perk.AUTOENERGY)
            return "Auto Energy";

        if (p == perk.BONUS_METAL)
            return "Bonus Metal";

        if (p == perk.BONUS_ENERGY)
            return "Bonus Energy";

        if (p == perk.ALLIANCE_MOTHERSHIP)
        {
            return "Mothership";
        }
        if (p == perk.ALLIANCE_ABILITY_1)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Ability1, ShipScript.Faction.ALLIANCE);
        }
        if (p == perk.ALLIANCE_ABILITY_2)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Ability2, ShipScript.Faction.ALLIANCE);
        }
        if (p == perk.ALLIANCE_ABILITY_3)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Ability3, ShipScript.Faction.ALLIANCE);
        }
        if (p == perk.ALLIANCE_FIGHTER)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Fighter, ShipScript.Faction.ALLIANCE);
        }
        if (p == perk.ALLIANCE_BOMBER)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Bomber, ShipScript.Faction.ALLIANCE);
        }
        if (p == perk.ALLIANCE_DEF)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.DefensiveSupport, ShipScript.Faction.ALLIANCE);
        }
        if (p == perk.ALLIANCE_OFF)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.OffensiveSupport, ShipScript.Faction.ALLIANCE);        
        }
        if (p == perk.ALLIANCE_AOE)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Aoe, ShipScript.Faction.ALLIANCE);
        }
        if (p == perk.ALLIANCE_BIG)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Big, ShipScript.Faction.ALLIANCE);
        }

        if (p == perk.CYBORG_MOTHERSHIP)
        {
            return "Mothership";
        }
        if (p == perk.CYBORG_ABILITY_1)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Ability1, ShipScript.Faction.PIRATES); 
        }
        if (p == perk.CYBORG_ABILITY_2)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Ability2, ShipScript.Faction.PIRATES);
        }
        if (p == perk.CYBORG_ABILITY_3)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Ability3, ShipScript.Faction.PIRATES);
        }
        if (p == perk.CYBORG_FIGHTER)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Fighter, ShipScript.Faction.PIRATES);
	        }
        if (p == perk.CYBORG_BOMBER)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Bomber, ShipScript.Faction.PIRATES);
        }
        if (p == perk.CYBORG_DEF)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.DefensiveSupport, ShipScript.Faction.PIRATES);
        }
        if (p == perk.CYBORG_OFF)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.OffensiveSupport, ShipScript.Faction.PIRATES);
        }
        if (p == perk.CYBORG_AOE)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Aoe, ShipScript.Faction.PIRATES);
        }
        if (p == perk.CYBORG_BIG)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Big, ShipScript.Faction.PIRATES);
        }

        if (p == perk.EXILE_MOTHERSHIP)
        {
            return "Mothership";
        }
        if (p == perk.EXILE_ABILITY_1)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Ability1, ShipScript.Faction.EXILES);
        }
        if (p == perk.EXILE_ABILITY_2)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Ability2, ShipScript.Faction.EXILES);
        }
        if (p == perk.EXILE_ABILITY_3)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Ability3, ShipScript.Faction.EXILES);
        }
        if (p == perk.EXILE_FIGHTER)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Fighter, ShipScript.Faction.EXILES);
        }
        if (p == perk.EXILE_BOMBER)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Bomber, ShipScript.Faction.EXILES);
        }
        if (p == perk.EXILE_DEF)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.DefensiveSupport, ShipScript.Faction.EXILES);
        }
        if (p == perk.EXILE_OFF)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.OffensiveSupport, ShipScript.Faction.EXILES);        
        }
        if (p == perk.EXILE_AOE)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Aoe, ShipScript.Faction.EXILES);
        }
        if (p == perk.EXILE_BIG)
        {
            return PlayerScript.GetShipName(PlayerScript.skill.Big, ShipScript.Faction.EXILES);
        }
      
        return "Null";
    }

    /// <summary>
    /// Returns fixed description text for each perk. The same "Null" fallback applies to NUM_PARTS
    /// and any unlisted value.
    /// </summary>
    internal static string getPerkGUIDescription(perk p)
    {
        if (p == perk.MINING_TIME)
            return "Reduces the amount of time required by miners to gather resources.";

        if (p == perk.UPGRADE_COST)
            return "Reduces the cost of researching new ships and upgrades while in game.";

        if (p == perk.AUTOMETAL)
            return "Increases the amount of resources automatically generated.";

        if (p == perk.AUTOENERGY)
            return "Increases the amount of energy automatically generated.";

        if (p == perk.BONUS_METAL)
            return "Increases the resource bonus awarded from drops.";

        if (p == perk.BONUS_ENERGY)
            return "Increases the energy bonus awarded from drops.";

        if (p == perk.ALLIANCE_MOTHERSHIP)
        {
            return "Increases overall hull strength and weapon power.";
        }
        if (p == perk.ALLIANCE_ABILITY_1)
        {
            return "Reduces the energy cost of this ability.";
        }
        if (p == perk.ALLIANCE_ABILITY_2)
        {
            return "Reduces the energy cost of this ability.";
        }
        if (p == perk.ALLIANCE_ABILITY_3)
        {
            return "Reduces the energy cost of this ability.";
        }
        if (p == perk.ALLIANCE_FIGHTER)
        {
            return "Increases overall hull strength and weapon power.";
        }
        if (p == perk.ALLIANCE_BOMBER)
        {
            return "Increases overall hull strength and weapon power.";
        }
        if (p == perk.ALLIANCE_DEF)
        {
            return "Increases overall hull strength and weapon power.";
        }
        if (p == perk.ALLIANCE_OFF)
        {
            return "Increases overall hull strength and top speed.";
        }
        if (p == perk.ALLIANCE_AOE)
        {
            return "Increases overall hull strength and weapon power.";
        }
        if (p == perk.ALLIANCE_BIG)
        {
            return "Increases overall hull strength and weapon power.";
        }

        if (p == perk.CYBORG_MOTHERSHIP)
        {
            return "Increases overall hull strength and weapon power.";
        }
        if (p == perk.CYBORG_ABILITY_1)
        {
            return "Reduces the energy cost of this ability.";
        }
        if (p == perk.CYBORG_ABILITY_2)
        {
            return "Reduces the energy cost of this ability.";
        }
        if (p == perk.CYBORG_ABILITY_3)
        {
            return "Reduces the energy cost of this ability.";
        }
        if (p == perk.CYBORG_FIGHTER)
        {
            return "Increases overall hull strength and weapon power.";
        }
        if (p == perk.CYBORG_BOMBER)
        {
            return "Increases overall hull strength and weapon power.";
        }
        if (p == perk.CYBORG_DEF)
        {
            return "Increases overall hull strength and weapon power.";
        }
        if (p == perk.CYBORG_OFF)
        {
            return "Increases overall hull strength and weapon power.";
        }
        if (p == perk.CYBORG_AOE)
        {
            return "Increases overall hull strength and weapon power.";
        }
        if (p == perk.CYBORG_BIG)
        {
            return "Increases overall hull strength and weapon power.";
        }

        if (p == perk.EXILE_MOTHERSHIP)
        {
            return "Increases overall hull strength and weapon power.";
        }
        if (p == perk.EXILE_ABILITY_1)
        {
            return "Reduces the energy cost of this ability.";
        }
        if (p == perk.EXILE_ABILITY_2)
        {
            return "Reduces the energy cost of this ability.";
        }
        if (p == perk.EXILE_ABILITY_3)
        {
            return "Reduces the energy cost of this ability.";
        }
        if (p == perk.EXILE_FIGHTER)
        {
            return "Increases overall hull strength and weapon power.";
        }
        if (p == perk.EXILE_BOMBER)
        {
            return "Increases overall hull strength and weapon power.";
        }
        if (p == perk.EXILE_DEF)
        {
            return "Increases overall hull strength and clone hull strength.";
        }
        if (p == perk.EXILE_OFF)
        {
            return "Increases overall hull strength and emp duration.";
        }
        if (p == perk.EXILE_AOE)
        {
            return "Increases overall hull strength and weapon power.";
        }
        if (p == perk.EXILE_BIG)
        {
            return "Increases overall hull strength and weapon power.";
        }

        return "Null";
    }

    #endregion
}
