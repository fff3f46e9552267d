/*
 * Runs one side of a two-player space battle. It holds metal and energy, a roster of ships keyed
 * by ship id, unlocked plans with weapon and hull ranks, and per-skill cooldown and research
 * timers. Update waits until both sides are ready and calls Load to spawn the mothership and
 * asteroid mining nodes; after that it adds income, runs the bot for automated players, reads
 * spell-targeting input and completes finished research. The Create methods check ownership and
 * price through GetPrice, claim a cooldown through checkAndSetCooldown, and choose the component
 * script by faction; in crazy mode crazyShipFactions chooses the faction per skill. PurchaseSkill
 * and StartUpgrade write completion times, which ProcessUpgradeTimers later turns into unlocks or
 * higher ranks. In networked play, the remote_ and RPC_ senders and the matching [RPC] handlers
 * replay events on the other peer and find ships by id, where 1 means the mothership.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class is attached to a player, containing the data associated with it.
/// This data include players resources, ships, and more
/// </summary>
//---------------------------------------------------------------------------------------------------------

//---------------------------------------------------------------------------------------------------------
public class PlayerScript : MonoBehaviour
{
	
	/// <summary>
	/// The integer values double as array indexes. Miner through Big are 0–6 and index shipCount
	/// and the price rows. Ability1–Ability3 are 7–9 and fill the ten-slot ranks, plans and timer
	/// arrays. NULL (10) and Mothership (11) fit only the twelve-entry crazyShipFactions.
	/// </summary>
	public enum skill { Miner, Fighter, Bomber, DefensiveSupport, OffensiveSupport, Aoe, Big, Ability1, Ability2, Ability3, NULL, Mothership }
	
	////////////////////////////////////
	////  Variables
	////////////////////////////////////
	
	public bool localPlayer = false;
	
	/// <summary>
	/// In a build, Awake turns this off for player 1. In a networked match, Update clears it on
	/// both players once both motherships exist.
	/// </summary>
	public bool automated = false;        //does the computer control this player?
	
	/// <summary>
	/// Decides the spawn side: player 1 spawns to the right of its mothership and player 2 to the
	/// left. It also picks the prefab suffix, and whether perks, hunt bonuses and local research
	/// messages apply.
	/// </summary>
	public int playerNumber;              //number of the player (1, or 2)
	
	/// <summary>
	/// Only one faction flag is meant to be true. Lookups test alliance, then pirate, then exile,
	/// so the first true flag wins. Load clears all three in crazy mode, so every faction lookup
	/// then falls through to crazyShipFactions.
	/// </summary>
	public bool exile = false;
	public bool pirate = false;
	public bool alliance = false;
	/// <summary>
	/// In crazy mode, Load rolls a faction for each skill and isCrazySkill reads it back.
	/// </summary>
	public bool crazy = false;
	
	public MainScript main;               //ref to the mainscript
	/// <summary>
	/// The opposing player. Network handlers look up targets in its ships table and look up the
	/// firing ship in this player's own table.
	/// </summary>
	public PlayerScript enemy;
	
	/// <summary>
	/// Holds miners made by CreateMiner(true). They are also in ships, but they are never charged
	/// and never counted in minerCount.
	/// </summary>
	public ArrayList zenithMiners;
	/// <summary>
	/// Keyed by each ship's shipId so that RPC handlers can find a ship from an id. Id 1 is routed
	/// to the mothership before this table is searched.
	/// </summary>
	public Dictionary<int, ShipScript> ships;	//hashed list of every ship.
	
	public ArrayList drops;               //list of loot drops in the world
	
	/// <summary>
	/// Load sizes this to 5 slots, or 10 in DistanceMode, only while it is empty.
	/// GenerateMiningNodes then fills every slot.
	/// </summary>
	public MiningNodeScript[] nodes;               //list of mining nodes for the player
	public MothershipScript mothership;          //handle to the mothership object
	
	/// <summary>
	/// Spent on ships, plan purchases and upgrades. Update adds autoMetal each frame and
	/// addResources adds metalStack on each collection.
	/// </summary>
	public float metal;                   //how much metal the player has
	public float metalStack;              //how much metal the player gets for each contracted node
	public float autoMetal;               //how much metal the player gets each second from ops
	public float zenithMetal;             //how much metal the player gets from zenith
	
	public float energy;                  //how much energy the player has
	public float autoEnergy;              //how much energy the player gains per second
	
	/// <summary>
	/// Read through getDifficulty, which ignores it for player 1 and for networked games. Values
	/// 0–2 set the AI's bonus in addResources and its discounts on spells, purchases and upgrades.
	/// </summary>
	public int difficulty;                //difficulty of the computer controlled opponent
	
	/// <summary>
	/// Weapon rank for each skill index 0–9. ProcessUpgradeTimers raises it by one for each
	/// finished weapon upgrade.
	/// </summary>
	public int[] ranks = { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }; // 1 is the default level for all unlocked skills
	public int[] hullRanks = { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }; // 1 is the default hull level for all unlocked skills
	/// <summary>
	/// CanUpgrade starts an upgrade only while the rank is at most RANK_CAP - 1, so ranks stop at
	/// 5. rpc_upgrade clamps remote increments to this value.
	/// </summary>
	public static int RANK_CAP = 5;
	public static float RANK_START = .85f;
	public static float RANK_MOD = .15f;
	/// <summary>
	/// GetPrice adds this fraction of the base price for each ship of that type already counted,
	/// rounded down. For example, 8 fighters at base 25 add floor(8 × 0.01 × 25) = 2.
	/// </summary>
	private static float UPKEEP_MOD = .01f;
	
	
	//5 second cooldown for special abilities
	private static float[][] spellCooldowns = {
		new float[] { 5, 5, 5 },			//alliance spell cooldowns 
		new float[] { 5, 5, 5 },			//pirate spell cooldowns
		new float[] { 5, 5, 5 }			//exile spell cooldowns
	};
	
	/// <summary>
	/// GetSpellCost picks the row from the ability's faction and the column from GetSpellInt, then
	/// subtracts perk and difficulty discounts.
	/// </summary>
	private static int[][] spellCosts = {			//the energy costs for each spell, in the format [Alliance, Pirate, Exile] [first, second, third]
		new int[] { 30, 45, 60 },			//alliance spell costs
		new int[] { 30, 45, 60 },			//pirate spell costs
		new int[] { 30, 45, 60 }			//exile spell costs
	};
	
	//institute upgrade costs
	private static int[][] allianceUpgradeCosts = {
		new int[] { 0, 0, 40, 20, 10000, 7000},	//miner costs
		new int[] { 0, 0, 40, 20, 10000, 7000},		//fighter costs
		new int[] { 25, 2, 40, 20, 10000, 7000},//bomber costs
		new int[] { 40, 2, 50, 25, 10000, 7000},	//vanguard costs
		new int[] { 55, 3, 50, 25, 10000, 7000},	//tractor costs
		new int[] { 90, 4, 50, 25, 10000, 7000},	//hurricane costs
		new int[] { 125, 5, 75, 25, 10000, 7000},//starship upgrade costs
		
		new int[] { 0, 0, 35, 65, 10000, 7000},		//repair costs
		new int[] { 35, 1, 35, 65, 10000, 7000},	//emp costs
		new int[] { 95, 2, 35, 65, 10000, 7000},	//blast costs
	};
	
	/// <summary>
	/// Every upgrade-cost table has the same six columns. Column 0 is the purchase price and column
	/// 1 the required unlocks. Column 2 is the base upgrade cost and column 3 the extra cost per
	/// rank above 1. Column 4 is the purchase delay and the base upgrade delay, in thousandths of a
	/// second. Column 5 is the extra upgrade delay per rank. Rows follow the skill enum 0–9.
	/// </summary>
	private static int[][] pirateUpgradeCosts = {
		new int[] { 0, 0, 40, 20, 10000, 7000},	//miner costs
		new int[] { 0, 0, 40, 20, 10000, 7000},		//fighter costs
		new int[] { 25, 2, 40, 20, 10000, 7000},//bomber costs
		new int[] { 40, 2, 50, 25, 10000, 7000},	//medic costs
		new int[] { 55, 3, 50, 25, 10000, 7000},	//sapper costs
		new int[] { 90, 4, 50, 25, 10000, 7000},	//aoe costs
		new int[] { 125, 5, 75, 25, 10000, 7000},//carrier upgrade costs
		
		new int[] { 0, 0, 35, 65, 10000, 7000}, 	//berserk costs
		new int[] { 35, 1, 35, 65, 10000, 7000},//drudge costs
		new int[] { 95, 2, 35, 65, 10000, 7000},//mutiny costs
	};
	
	/// <summary>
	/// Rows line up with the skill indexes, so row 7 is read for Ability1 and row 9 for Ability3.
	/// </summary>
	private static int[][] exileUpgradeCosts = {
		new int[] { 0, 0, 40, 20, 10000, 7000},	//miner costs
		new int[] { 0, 0, 40, 20, 10000, 7000},		//fighter costs
		new int[] { 25, 2, 40, 20, 10000, 7000},//bomber costs
		new int[] { 40, 2, 50, 25, 10000, 7000 },	//clone costs
		new int[] { 55, 3, 50, 25, 10000, 7000},	//inhib costs
		new int[] { 90, 4, 50, 25, 10000, 7000},	//tempest costs
		new int[] { 125, 5, 75, 25, 10000, 7000},//frigate upgrade costs
		
		new int[] { 0, 0, 35, 65, 10000, 7000}, //last costs
		new int[] { 35, 1, 35, 65, 10000, 7000},//wall costs
		new int[] { 95, 2, 35, 65, 10000, 7000},//gravity costs
	};
	
	//the base prices for the ships
	private static float[][] prices = {
		//miner, fighter, bomber, vanguard, tractor, aoe, starship
		new float[] { 10, 25, 30, 40, 45, 60, 110},
		new float[] { 10, 25, 30, 40, 40, 55, 110},
		new float[] { 08, 25, 30, 40, 45, 60, 110},
	};
	
	
	/// <summary>
	/// Holds the Time.time at which each skill index may be built again. checkAndSetCooldown reads
	/// and rewrites it, and the Create methods use indexes 0–6.
	/// </summary>
	private float[] timers = new float[10];		//the cooldown for creating each ship type - miner, fighter, bomber, def, off, aoe, starship
	/// <summary>
	/// Only slots 0–2 are used, one per spell. Each holds the absolute ready time written by
	/// checkAndSetSpellCooldown.
	/// </summary>
	private float[] spellTimers = new float[10];      	//the cooldown for creating each spell - spell1, spell2, spell3
	
	/// <summary>
	/// Holds an absolute completion time. PurchaseSkill also writes here for a plan that is not yet
	/// owned, so when it expires ProcessUpgradeTimers unlocks the plan instead of raising the rank.
	/// </summary>
	private float[] WeaponUpgradeTimers = { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };	//-1 means no upgrade is running
	/// <summary>
	/// Written only by StartUpgrade when hull is true.
	/// </summary>
	private float[] HullUpgradeTimers = { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };		//-1 means no upgrade is running
	
	/// <summary>
	/// Indexed by skill. OwnsSkill also needs the matching enabledPlans entry, so the default
	/// Ability1 plan cannot be used until EnableSkill enables it.
	/// </summary>
	public bool[] plans = { true, true, false, false, false, false, false, true, false, false };	//whether a ship plan is unlocked
	public bool[] enabledPlans = { true, false, false, false, false, false, false, false, false, false }; //whether the ship plan is enabled in the starting menu
	
	/// <summary>
	/// Created hidden in Load. checkSpells moves it under the cursor and rescales it as the
	/// targeting preview for every spell except the exile third spell.
	/// </summary>
	private GameObject aoeHealPrefab;                                //the aoe FOW prefab for the costing AOE spell	
	/// <summary>
	/// Preview for the exile third spell only. It follows the cursor's x while y and z are set to
	/// 0.
	/// </summary>
	private GameObject mouseWallPrefab;				//the aoe FOW prefab for the costing AOE spell wall
	
	/// <summary>
	/// When set, Load lowers the mothership's starting health to 10%, and minerSpawnPos spawns
	/// ships 8 units out instead of 5.
	/// </summary>
	public bool minersHeal;               //does the owner of this player spawn miners that heal them?
	/// <summary>
	/// Flipped after every miner, so miners made one after another get opposite values.
	/// </summary>
	bool rotateClock;                     //currently placing collect points to the right
	
	/// <summary>
	/// One counter per ship skill 0–6, raised by AddShipCount. GetPrice uses it for upkeep and
	/// GetShipcount adds it up. CreateMiner does not add to it.
	/// </summary>
	public int[] shipCount = new int[7];
	/// <summary>
	/// Compared with minerLimit in CreateMiner. Only paid miners raise it.
	/// </summary>
	public int minerCount = 0;
	public int fighterCount = 0;
	public int bomberCount = 0;
	public int aoeCount = 0;
	public int empCount = 0;
	public int nukesCount = 0;
	public int sapCount = 0;
	public int frenzyCount = 0;
	public int medicCount = 0;
	public int dreadCount = 0;
	public int carrierCount = 0;
	
	public bool hasShielded = false;
	public bool hasTractored = false;
	
	/// <summary>
	/// -1 means no spell is armed. UseAbility1–3 set 0–2, and castSpell sets it back to -1 after
	/// every attempt.
	/// </summary>
	public int selectedSpell = -1;
	
	/// <summary>
	/// Set by Load: 25 in DistanceMode, otherwise 10.
	/// </summary>
	public int minerLimit;
	
	public bool hasKilledPrototype = false;
	public bool hasCreatedStarship = false;
	public bool hasKilledDestroyer = false;
	
	/// <summary>
	/// While true, Update skips income, bot control, spell input and research completion.
	/// </summary>
	public bool idle;
	
	/// <summary>
	/// Hunt-mode multipliers set by OverrideHealth and OverridePower. The default of 0 leaves the
	/// stat unchanged, because the Create methods apply only factors above 0.
	/// </summary>
	private float overrideMinerHealth;
	private float overrideFighterHealth;
	private float overrideFighterPower;
	private float overrideBomberHealth;
	private float overrideBomberPower;
	private float overrideAOEHealth;
	private float overrideAOEPower;
	private float overrideOSHealth;
	private float overrideOSPower;
	private float overrideDSHealth;
	private float overrideDSPower;
	private float overrideBigHealth;
	private float overrideBigPower;
	
	public Vector3 firstDropLocation;
	public bool firstDropLocationSet;
	
	private CameraDrag mainCamera;
	
	/// <summary>
	/// CreateStarship stores the first exile Big ship here and keeps it while it is non-null.
	/// </summary>
	public PirateFrigateScript frigate;
	public bool frigateStolen;
	
	public int energyDropAdd;
	public int metalDropAdd;
	
	/// <summary>
	/// Holds the first pirate or exile Big ship, which CreateStarship marks as isPrototype.
	/// </summary>
	public BattleshipScript firstBattleship;
	public bool lastStandSave;
	/// <summary>
	/// Set to the first fighter created on the alliance branch of CreateFighter. It is replaced
	/// only once it becomes null or destroyed.
	/// </summary>
	public FighterScript tutorialFighter;
	public bool crazyNuke;
	
	/// <summary>
	/// Filled by CreateLightningTurret. modifyTurretStats and hasTurrets walk through it.
	/// </summary>
	public ArrayList turrets = new ArrayList();
	public ArrayList burnedShips = new ArrayList();
	/// <summary>
	/// Faction index for each skill: 0 alliance, 1 pirate, 2 exile, as isCrazySkill's callers use
	/// them. It is sized to cover all twelve skill values, Mothership included.
	/// </summary>
	public byte[] crazyShipFactions = new byte[12];
	
	/// <summary>
	/// Earliest Time.time at which remote_ping_alive may send again. sentPingDelay keeps sends at
	/// least 0.5 s apart.
	/// </summary>
	private float sentPing;
	private float sentPingDelay = 0.5f;
	
	////////////////////////////////////
	////  MONO FUNCTIONS
	////////////////////////////////////
	//---------------------------------------------------------------------------------------------------------
	public BotController bc;
	public bool disableResearch = false;
	
	public Material shipMaterial;
	
	private float dropRatePercent = 0.2f;                       // Rate at which drops spawn (upgradeable with hurricane)
	private float metalRatePercent = 0.3f;                      // Rate at which metal increases (upgradeable with aoe)
	
	/// <summary>
	/// Becomes true once this seat's mothership exists. Update keeps calling Load every frame until
	/// then.
	/// </summary>
	public bool loaded = false;
	
	private void Awake()
	{
		zenithMiners = new ArrayList();
		ships = new Dictionary<int, ShipScript>();
		drops = new ArrayList();
		
		// Outside the editor, player 1 is never bot-driven. In the editor its inspector value
		// stands.
		if (!Application.isEditor)
		{
			if (playerNumber == 1)
			{
				automated = false;
			}
			
		}
		

		// On each machine, the seat controlled by the other peer starts with no faction.
		// rpc_loaded sets the faction when that peer reports it, and until then Load returns at
		// once for that seat.
		if ((this.playerNumber == 1 && Network.isClient) || (this.playerNumber == 2 && Network.isServer))
		{
			alliance = false;
			pirate = false;
			exile = false;
		}
	}


	public bool testNetwork = true;
	void Update()
	{
		// Disabling the component stops later frames, but the rest of this frame still runs.
		if (main.scoreScreen) { this.enabled = false; }

		// In a networked game, each side waits until the other peer reports loaded before calling
		// Load. A networked game that is neither server nor client only marks the seat loaded once
		// a mothership exists.
		if (MainScript.IsNetworkedGame())
		{
			if (Network.isServer)
			{
				if (!this.main.player2_remoteLoaded)
					return;

				if (!this.loaded)
				{
					this.Load();
				}
			}
			else if (Network.isClient)
			{
				if (!this.main.player1_remoteLoaded)
					return;

				if (!this.loaded)
				{
					this.Load();
				}
			}
			else if (this.mothership != null)
				this.loaded = true;
		}
		else
		{
			// In single player, each seat loads as soon as MainScript has its player reference.
			if (!this.loaded && main.player1 != null && this.playerNumber == 1)
			{
				this.Load();
			}
			if (!this.loaded && main.player2 != null && this.playerNumber == 2)
			{
				this.Load();
			}
		}
		
		// Send out periodic update as 'i'm alive'
		if (Network.isClient || Network.isServer) // multiplayer
		{
			// The heartbeat starts only after both motherships exist and both players report
			// loaded.
			if (main.player1.mothership != null && main.player2.mothership != null)
			{
				if (main.player1.loaded && main.player2.loaded)
				{
					remote_ping_alive();
				}

				// disable ai
				automated = false;
				if (enemy != null)
					enemy.automated = false;
			}
		}

		// load check for SP
		if(main.loadingScreen != null)
			return;
		
		// dont continue if multiplayer....
		if (playerNumber == 1 && Network.isClient)
			return;
		// Together with the check above, this returns for the seat the other peer controls. That
		// seat gets no local income, input, bot or research processing.
		if (playerNumber == 2 && Network.isServer)
			return;

		// Reaching this line means this machine runs the seat.
		localPlayer = true;


		// Income is autoMetal per second scaled by frame time. For example, autoMetal 2 over a 0.5
		// s frame adds 1 metal.
		if (!idle)
		{
			metal += autoMetal * Time.deltaTime;
			// Player 2 earns a bonus while its mothership attacks a target that is not being
			// pulled. The bonus is 4× extra normally and 2× extra in scenarios, so the total is 5×
			// or 3× the base rate.
			if (mothership.target != null && playerNumber == 2)
			{
				if (!main.scenarioFlag)
				{
					if (mothership.status == BattleshipScript.Status.Attacking && !mothership.target.isBeingPulled)
						metal += autoMetal * Time.deltaTime * 4f;
				}
				else
				{
					if (mothership.status == BattleshipScript.Status.Attacking && !mothership.target.isBeingPulled)
						metal += autoMetal * Time.deltaTime * 2f;
				}
			}
			energy += autoEnergy * Time.deltaTime;
			// In the editor an automated player is always bot-driven; in builds, only outside
			// networked games.
			if (Application.isEditor && automated)
				controlBot();
			else if (automated && !MainScript.IsNetworkedGame())
				controlBot();
			
			// Spell input runs before research completion each frame, and both are skipped while
			// idle.
			checkSpells();
			ProcessUpgradeTimers();
		}
	}
	
	public float GetPrice(skill shipType)
	{
		// The faction picks the price row: the single faction flag normally, or the skill's own
		// byte in crazy mode.
		int fac = (int)GetFaction(shipType);
		
		if (crazy)
		{
			fac = crazyShipFactions[(int)shipType];
		}
		
		// For example, an alliance bomber with base 30 and 5 bombers counted costs 30 + floor(5 ×
		// 0.01 × 30) = 31. Only ship skills 0–6 have price columns.
		float price = prices[fac][(int)shipType];
		price = price + Mathf.FloorToInt(shipCount[(int)shipType] * UPKEEP_MOD * price);
		
		return price;
	}
	private void ProcessUpgradeTimers()
	{
		// Bandaid to support Last Stand
		if(main.scoreScreen)
			return;
		
		// Checks all ten skill slots every frame. A timer of -1 is idle; any other value is the
		// Time.time at which the job finishes.
		for (int i = 0; i < 10; i++)
		{
			
			// A finished hull job applies only if the plan is owned. Otherwise the timer stays set
			// and is checked again on later frames.
			if (Time.time > HullUpgradeTimers[i] && HullUpgradeTimers[i] != -1)
			{
				if (plans[i])
				{
					HullUpgradeTimers[i] = -1;
					hullRanks[i]++;
					// Only the local human seat posts the message, counts researchCompleted and
					// mirrors the change. That seat is player 1, or the networked client.
					// remote_upgrade sends type 2 for hull, 3 for weapon and 1 for unlock.
					if (playerNumber == 1 || Network.isClient)
					{
						main.UpgradeCompleteMessage(i);
						researchCompleted++;
						remote_upgrade(i, 2);
					}
				}
			}
			// The weapon timer serves two jobs. For an owned plan, StartUpgrade set it and
			// completion raises the weapon rank. For an unowned plan, PurchaseSkill set it and
			// completion unlocks the plan.
			if (Time.time > WeaponUpgradeTimers[i] && WeaponUpgradeTimers[i] != -1)
			{
				if (plans[i])
				{
					WeaponUpgradeTimers[i] = -1;	//disables the timer
					ranks[i]++;
					if (playerNumber == 1 || Network.isClient)
					{
						main.UpgradeCompleteMessage(i);
						researchCompleted++;
						remote_upgrade(i, 3);
					}
				}
				else
				{
					WeaponUpgradeTimers[i] = -1;	//disables the timer
					plans[i] = true;
					if (playerNumber == 1 || Network.isClient)
					{
						main.ResearchCompleteMessage(i);
						researchCompleted++;
						remote_upgrade(i, 1);
					}
				}
			}
		}
	}
	
	void Load()
	{
		// With no faction flag set, Load does nothing and Update retries next frame. On networked
		// machines, this is how the remote seat waits for rpc_loaded.
		if (!alliance && !pirate && !exile && !crazy) { return; }
		
		// The node count and miner limit depend on the map mode. A nodes array that already has
		// slots keeps its size.
		if (main.DistanceMode)
		{
			if (nodes.Length == 0)
				nodes = new MiningNodeScript[10];
			minerLimit = 25;
		}
		else
		{
			if (nodes.Length == 0)
				nodes = new MiningNodeScript[5];
			minerLimit = 10;
		}
		//add collect points and mothership
		if (aoeHealPrefab == null)
		{
			// Both previews are created once, hidden, and reused by checkSpells. The null checks
			// keep repeated Load calls from making copies.
			aoeHealPrefab = (GameObject)Instantiate(Resources.Load("AOEHealMousePrefab"), this.transform.position, this.transform.rotation);
			aoeHealPrefab.renderer.enabled = false;
		}
		
		if (mouseWallPrefab == null)
		{
			mouseWallPrefab = (GameObject)Instantiate(Resources.Load("MouseWallPrefab"), this.transform.position, this.transform.rotation);
			mouseWallPrefab.renderer.enabled = false;
		}
		
		// Single player spawns everything locally with Instantiate.
		if (!MainScript.IsNetworkedGame())
		{
			if (crazy)
			{
				// Each skill gets Random.Range(0, 3), which is 0, 1 or 2, added to its byte.
				// Starting from the initial zero, this gives every skill a faction index,
				// Mothership included. Clearing the three flags afterwards sends every faction
				// lookup through crazyShipFactions.
				int i = 0;
				for (int j = 0; j < crazyShipFactions.Length; j++)
				{
					i = Mathf.FloorToInt(Random.Range(0, 3));
					crazyShipFactions[j] += (byte)i;
					print(crazyShipFactions[j]);
				}
				
				print("mother " + (int)PlayerScript.skill.Mothership);
				alliance = false;
				pirate = false;
				exile = false;
				
			}
			
			// The prefab name is the mothership's faction name plus a per-seat suffix, for example
			// PirateMotherShip(Player2). The mothership spawns at mothershipPosition.
			GameObject m = ((GameObject)Instantiate(Resources.Load(GetFactionName(PlayerScript.skill.Mothership) + "MotherShip(Player" + playerNumber + ")"), mothershipPosition, this.transform.rotation));
			mothership = (MothershipScript)m.GetComponent("MothershipScript");
			mothership.player = this;
			mothership.SetupPerks();
			// minersHeal lowers only current health, to 10%, and leaves maxHealth unchanged.
			// Otherwise player 1 gets both max and current health set to 30% of the prefab's
			// value.
			if (minersHeal)
			{
				mothership.currentHealth *= 0.1f;
			}
			else if (playerNumber == 1)//hunt
			{
				mothership.maxHealth = mothership.maxHealth * 0.3f;
				mothership.currentHealth = mothership.maxHealth;
			}
			
			// Close Quarters moves player 1's mothership 75 units right and player 2's 75 units
			// left. It doubles mothership weapon power, halves mothership health and doubles
			// metalStack. Player 2 also gets drop and metal rates of 0.5.
			if (main.CloseQuarters)
			{
				if (playerNumber == 1)
				{
					mothership.transform.position = mothership.transform.position + Vector3.right * 75f;
				}
				if (playerNumber == 2)
				{
					mothership.transform.position = mothership.transform.position + Vector3.left * 75f;
					dropRatePercent = 0.5f;
					metalRatePercent = 0.5f;
				}
				
				mothership.weaponPower = mothership.weaponPower * 2f;
				mothership.maxHealth = mothership.maxHealth / 2f;
				mothership.currentHealth = mothership.maxHealth;
				metalStack = metalStack * 2f;
			}
			
			// Camera setup and perks apply only to player 1, the human seat in single player.
			if (playerNumber == 1)
			{
				
				if (mainCamera == null)
				{
					// The camera's xLimit is 100 in Close Quarters and 150 otherwise. The camera
					// then moves to the new mothership.
					GameObject cameraObject = GameObject.Find("Main Camera");
					mainCamera = cameraObject.GetComponent<CameraDrag>();
					
					if (main.CloseQuarters)
					{
						mainCamera.xLimit = 100;
					}
					else
					{
						mainCamera.xLimit = 150;
					}
					mainCamera.moveTo(mothership.cachedTransform.position);
				}
				
				// AUTOMETAL perk levels 1–3 multiply the base income by 1.10, 1.15 or 1.25.
				// AUTOENERGY levels do not scale autoEnergy; they replace it with a fixed 0.2, 0.3
				// or 0.5.
				if (PlayerStats.getPerk(PlayerStats.perk.AUTOMETAL) == 1)
				{
					autoMetal = autoMetal * 1.10f;					//10% bonus		
				}
				if (PlayerStats.getPerk(PlayerStats.perk.AUTOMETAL) == 2)
				{
					autoMetal = autoMetal * 1.15f;					//15% bonus
				}
				if (PlayerStats.getPerk(PlayerStats.perk.AUTOMETAL) == 3)
				{
					autoMetal = autoMetal * 1.25f;					//25% bonus
				}
				if (PlayerStats.getPerk(PlayerStats.perk.AUTOENERGY) == 1)
				{
					autoEnergy = 0.2f;								//+20% bonus
				}
				if (PlayerStats.getPerk(PlayerStats.perk.AUTOENERGY) == 2)
				{
					autoEnergy = 0.3f;								//+30% bonus
				}
				if (PlayerStats.getPerk(PlayerStats.perk.AUTOENERGY) == 3)
				{
					autoEnergy = 0.5f;								//+50% bonus
				}
				// An automated player 1 whose energy income is still zero gets 1 per second.
				if (automated && autoEnergy == 0)
				{
					autoEnergy = 1.0f;			//base bonus for most fun vs ai
				}
			}
			
			// Process Mining Nodes
			GenerateMiningNodes();
			
			// Nodes are placed relative to the mothership, so they are generated after the
			// mothership is spawned and moved.
			loaded = true;
		}
		// loading for multiplayer...
		else 
		{
			// Multiplayer camera setup always uses an xLimit of 150. Each peer spawns only its own
			// seat's mothership and nodes through Network.Instantiate: the server takes player 1
			// and the client takes player 2.
			if (mainCamera == null)
			{
				GameObject cameraObject = GameObject.Find("Main Camera");
				mainCamera = cameraObject.GetComponent<CameraDrag>();
				
				mainCamera.xLimit = 150;
			}
			
			GameObject shipToCreate = null;
			
			if (playerNumber == 1 && Network.isServer) // Network Server should take Player 1
			{
				shipToCreate = (GameObject)(Network.Instantiate(Resources.Load(GetFactionName(PlayerScript.skill.Mothership) + "MotherShip(Player1)"), mothershipPosition, this.transform.rotation, 0));
				mothership = (MothershipScript)shipToCreate.GetComponent("MothershipScript");
				mothership.player = this; // Connect
				mainCamera.moveTo(mothership.cachedTransform.position);
				
				GenerateMiningNodesNetworked();
				
				loaded = true;
			}
			
			if (playerNumber == 2 && Network.isClient) // Network Client should take Player 2
			{
				shipToCreate = (GameObject)(Network.Instantiate(Resources.Load(GetFactionName(PlayerScript.skill.Mothership) + "MotherShip(Player2)"), mothershipPosition, this.transform.rotation, 0));
				mothership = (MothershipScript)shipToCreate.GetComponent("MothershipScript");
				mothership.player = this; // Connect
				mainCamera.moveTo(mothership.cachedTransform.position);
				GenerateMiningNodesNetworked();
				
				loaded = true;
			}
			
			// Remote Spawn
			if (playerNumber == 1 && Network.isClient && mothership)
				loaded = true;
			// With the check above: a seat owned by the other peer counts as loaded once its
			// mothership reference is set, because this machine never spawns that mothership.
			if (playerNumber == 2 && Network.isServer && mothership)
				loaded = true;
			
			// Networked perk bonuses use the same multipliers and fixed energy rates as single
			// player.
			if (PlayerStats.getPerk(PlayerStats.perk.AUTOMETAL) == 1)
			{
				autoMetal = autoMetal * 1.10f;					//10% bonus		
			}
			if (PlayerStats.getPerk(PlayerStats.perk.AUTOMETAL) == 2)
			{
				autoMetal = autoMetal * 1.15f;					//15% bonus
			}
			if (PlayerStats.getPerk(PlayerStats.perk.AUTOMETAL) == 3)
			{
				autoMetal = autoMetal * 1.25f;					//25% bonus
			}
			if (PlayerStats.getPerk(PlayerStats.perk.AUTOENERGY) == 1)
			{
				autoEnergy = 0.2f;								//+20% bonus
			}
			if (PlayerStats.getPerk(PlayerStats.perk.AUTOENERGY) == 2)
			{
				autoEnergy = 0.3f;								//+30% bonus
			}
			if (PlayerStats.getPerk(PlayerStats.perk.AUTOENERGY) == 3)
			{
				autoEnergy = 0.5f;								//+50% bonus
			}
		}
	}


	/// <summary>
	/// Send remote client is still alive
	/// </summary>
	public void remote_ping_alive()
	{
		// clients and server send a ping signal to each other..
		try
		{
			// Sends at most once per sentPingDelay. Any exception from the send is swallowed, so
			// the heartbeat cannot stop Update.
			if (MainScript.IsNetworkedGame() && this.networkView != null && Time.time > this.sentPing)
			{
				this.networkView.RPC("rpc_ping_alive", RPCMode.Others);
				this.sentPing = Time.time + this.sentPingDelay;
			}
		}
		catch (System.Exception)
		{
		}
	}
	

	/// <summary>
	/// On the receiver, each heartbeat pushes MainScript's lastPing deadline forward by
	/// lastPingDelay from now.
	/// </summary>
	[RPC]
	void rpc_ping_alive()
	{
		// update server's time.
		this.main.lastPing = Time.time + this.main.lastPingDelay;
	}
	
	/// <summary>
	/// Tells the other peer this seat's faction as 1 for alliance, 2 for pirate or 3 for exile.
	/// Nothing is sent when no flag is set, and crazy mode has no code.
	/// </summary>
	public void remote_loaded()
	{
		if (MainScript.IsNetworkedGame() && this.networkView != null)
		{
			if (alliance)
				this.networkView.RPC("rpc_loaded", RPCMode.Others, 1);
			else if (pirate)
				this.networkView.RPC("rpc_loaded", RPCMode.Others, 2);
			else if (exile)
				this.networkView.RPC("rpc_loaded", RPCMode.Others, 3);
		}
	}
	
	/// <summary>
	/// Mirror of remote_loaded. It sets exactly one faction flag from the code, which lets Load for
	/// this seat go ahead on this machine. Unknown codes change nothing.
	/// </summary>
	[RPC]
	void rpc_loaded(int faction)
	{
		if (faction == 1)
		{
			alliance = true;
			pirate = false;
			exile = false;
		}
		if (faction == 2)
		{
			alliance = false;
			pirate = true;
			exile = false;
		}
		if (faction == 3)
		{
			alliance = false;
			pirate = false;
			exile = true;
		}
	}
	
	/// <summary>
	/// Generate Mining Nodes for Singleplayer
	/// </summary>
	void GenerateMiningNodes ()
	{
		// Places one asteroid per nodes slot, spaced outward from the mothership on its own side:
		// right for player 1, left for player 2.
		for(int i = 0; i < nodes.Length; i++)
		{
			GameObject g = null;
			
			// Figure out Positional Spawn
			Vector3 pos = Vector3.zero;
			Vector3 direction = Vector3.right;
			if(playerNumber == 2) direction = Vector3.left;
			// Spacing depends on the mode. For i = 0 and i = 4: Close Quarters 14 × (i + 2) gives
			// 28 and 84 units. DistanceMode 15 × (i + 1) gives 15 and 75. Otherwise 7 × (i + 2.5)
			// gives 17.5 and 45.5.
			if (main.CloseQuarters)
			{
				pos = mothership.transform.position + 14 * (i + 2) * direction;
			}
			else if (main.DistanceMode)
			{
				pos = mothership.transform.position + 15 * (i+1) * direction; 
			}
			else
			{
				pos = mothership.transform.position + 7*(i+2.5f) * direction;
			}
			// Only x is kept. y becomes 0 and z is random between -15 and 15, which spreads the
			// nodes across the lane.
			pos = new Vector3(pos.x, 0, 30*(Random.value-0.5f));
			
			// Add 'Bounciness' to the nodes
			Quaternion randomRot = Quaternion.Euler(new Vector3(0f, (Random.value-0.5f) *180, 0f));
			
			// SP Asteroid Spawning
			int r = Mathf.FloorToInt(Random.Range(0, 4));
			// Random.Range(0, 4) on integers gives 0–3. Large and medium each come up a quarter of
			// the time, and small takes the other half.
			if(r == 0) 
				g = (GameObject)Instantiate(Resources.Load("Asteroid-Large"), pos + new Vector3(0, -0.1f, 0), randomRot);
			else if(r == 1) 
				g = (GameObject)Instantiate(Resources.Load("Asteroid-Medium"), pos + new Vector3(0, -0.1f, 0), randomRot);
			else 
				g = (GameObject)Instantiate(Resources.Load("Asteroid-Small"), pos + new Vector3(0, -0.1f, 0), randomRot);
			
			// The slot stores the node component, not the GameObject. GetNodes hands out this same
			// array.
			nodes[i] = (MiningNodeScript)g.GetComponent("MiningNodeScript"); // Connect Scripts
			
		}
	}
	
	/// <summary>
	/// Generate Mining Nodes for Multiplayer
	/// </summary>
	void GenerateMiningNodesNetworked ()
	{
		// Uses the default single-player spacing whatever the map mode. It spawns with
		// Network.Instantiate so the other peer also gets the asteroids.
		for(int i = 0; i < nodes.Length; i++)
		{
			GameObject g = null;
			
			// Figure out Positional Spawn
			Vector3 pos = Vector3.zero;
			Vector3 direction = Vector3.right;
			if(playerNumber == 2) direction = Vector3.left;
			pos = mothership.transform.position + 7*(i+2.5f) * direction;
			pos = new Vector3(pos.x, 0, 30*(Random.value-0.5f));
			
			// Add 'Bounciness' to the nodes
			Quaternion randomRot = Quaternion.Euler(new Vector3(0f, (Random.value-0.5f) *180, 0f));
			
			// Distributed Asteroid Spawning
			int r = Mathf.FloorToInt(Random.Range(0, 4));
			if(r == 0) 
				g = (GameObject)Network.Instantiate(Resources.Load("Asteroid-Large"), pos + new Vector3(0, -0.1f, 0), randomRot, 0);
			else if(r == 1) 
				g = (GameObject)Network.Instantiate(Resources.Load("Asteroid-Medium"), pos + new Vector3(0, -0.1f, 0), randomRot, 0);
			else 
				g = (GameObject)Network.Instantiate(Resources.Load("Asteroid-Small"), pos + new Vector3(0, -0.1f, 0), randomRot, 0);
			
			nodes[i] = (MiningNodeScript)g.GetComponent("MiningNodeScript"); // Connect Scripts
		}
	}
	
	
	//---------------------------------------------------------------------------------------------------------
	//creates miner move point next to mothership, then creates miner move point collect point and miner group out of available miner move points
	internal MinerScript CreateMiner(bool minesZenith = false)
	{
		// Owning Miner needs both its enabledPlans and its plans entry.
		if (!OwnsSkill(skill.Miner) || mothership == null)
			return null;
		
		// Because of operator precedence, this reads as (under the limit and affordable) or
		// minesZenith. A zenith drone therefore skips the limit, the price and, below, the
		// cooldown.
		if (minerCount < minerLimit && metal >= this.GetPrice(skill.Miner) || minesZenith)
		{
			// The cooldown is claimed only after the limit and price pass, so a refused miner does
			// not start one.
			if (!minesZenith && !checkAndSetCooldown(skill.Miner, GetFaction(skill.Mothership)))
			{
				return null;
			}
			
			// Figure out where to spawn it
			GameObject go = null;
			// Networked games spawn through Network.Instantiate so the other peer sees the ship;
			// otherwise a local Instantiate is used.
			if(Network.isServer || Network.isClient)
				go = (GameObject)(Network.Instantiate(Resources.Load(GetFactionName(PlayerScript.skill.Miner) + "Miner"), minerSpawnPos(), this.transform.rotation, 0));
			else
				go = (GameObject)Instantiate(Resources.Load(GetFactionName(PlayerScript.skill.Miner) + "Miner"), minerSpawnPos(), this.transform.rotation);
			
			// Grab 'Moving' Script
			MinerScript miner = go.GetComponent<MinerScript>();
			miner.transform.LookAt(mothership.transform);
			
			// Setup Miner
			miner.name = "Miner(Player" + this.playerNumber + ")";
			miner.SetPlayer(this);
			miner.SetupPerks();
			miner.SetMat();
			miner.SetMothership(mothership);
			
			// The miner takes the current value and the flag flips for the next one, so miners
			// alternate.
			miner.rotateClock = rotateClock;
			rotateClock = !rotateClock;
			
			miner.minesZenith = minesZenith;
			
			// Apply Hunt mode adjustments
			if (overrideMinerHealth > 0)
			{
				// A hunt health factor scales max health, and current health is reset to match.
				miner.maxHealth *= overrideMinerHealth;
				miner.currentHealth = miner.maxHealth;
			}

			// Add to ship scripts
			ships.Add(miner.shipId, miner);
			
			// dont add to lists if its a drone for zenith
			if (minesZenith)
			{
				// Zenith drones return here. They are registered in ships and zenithMiners but are
				// never charged and never counted against minerLimit.
				zenithMiners.Add(miner);
				return miner;
			}
			
			// CreateMiner never adds to shipCount, so miners made here add no upkeep to this
			// price.
			metal -= this.GetPrice(skill.Miner);
			minerCount++;
			
			
			// play sound
			if (playerNumber == 1 && main.sfxScript)
				main.sfxScript.PlayGUI("ButtonClick1");
			
			
			return miner;
		}


		return null;
	}

	/// <summary>
	/// Spawn Position of Miner
	/// </summary>
	/// <returns></returns>
	public Vector3 minerSpawnPos()
	{
		// For example, a player 2 mothership at x = 100 gives a spawn point at x = 95, or 92 with
		// minersHeal. Every Create method and createDestroyer start from this point.
		int offset = 5;
		if (minersHeal)
		{
			offset = 8;
		}
		if (playerNumber == 1)	//alliance spawn on the right
		{
			return mothership.transform.position + Vector3.right * offset;
		}
		else	//spawn on left
		{
			return mothership.transform.position + Vector3.left * offset;
		}
		
	}

	/// <summary>
	/// Determines if the specified skill type is modified by crazy.
	/// </summary>
	/// <param name="skill">The skill.</param>
	/// <param name="faction">The faction.</param>
	/// <returns>
	/// 	<c>true</c> if the specified skill type is modified by crazy; otherwise, <c>false</c>.
	/// </returns>
	public bool isCrazySkill(skill skill, int faction)
	{
		// Always false outside crazy mode, so callers written as flag || isCrazySkill(...) depend
		// on the faction flag alone.
		if(crazy)
		{
			return crazyShipFactions[(int)skill] == faction;
		}
		
		return false;
	}
	
	//---------------------------------------------------------------------------------------------------------
	internal bool CreateFighter(bool force = false)
	{
		
		// force skips the ownership check, the metal check, the cooldown and the charge. The
		// fighter is still counted in fighterCount and shipCount.
		if (!force)
		{
			if (!OwnsSkill(skill.Fighter) || mothership == null)
				return false;
		}
		
		if (metal >= GetPrice(skill.Fighter) || force)
		{
			if (!force && !checkAndSetCooldown(skill.Fighter, GetFaction(skill.Mothership)))
			{
				return false;
			}
			
			GameObject go = null;
			// Network and Singleplayer Spawning Options
			if (Network.isServer || Network.isClient)
				go = (GameObject)(Network.Instantiate(Resources.Load(GetFactionName(PlayerScript.skill.Fighter) + "Fighter"), minerSpawnPos(), this.transform.rotation, 0));
			else
				go = (GameObject)Instantiate(Resources.Load(GetFactionName(PlayerScript.skill.Fighter) + "Fighter"), minerSpawnPos(), this.transform.rotation);
			// The object's name combines the fighter's faction name and the seat number, for
			// example ExileFighter(Player2).
			go.name = GetFactionName(PlayerScript.skill.Fighter) + "Fighter(Player" + this.playerNumber + ")";
			
			// There is one branch per faction: the single faction flag picks it in normal play,
			// and the skill's byte picks it in crazy mode. Each branch fetches its faction's
			// component by name, so the prefab loaded above must carry that component.
			if (alliance || isCrazySkill(PlayerScript.skill.Fighter, 0))
			{
				FighterScript fighter = (FighterScript)go.GetComponent("FighterScript");
				fighter.skill = PlayerScript.skill.Fighter;
				
				fighter.SetPlayer(this);
				fighter.SetMat();
				fighter.SetLaserColor();
				// Rank and hull rank come from slot 1, the Fighter index, and are also stored on
				// the ship.
				fighter.SetRank(ranks[1], hullRanks[1]);
				fighter.weaponRank = ranks[1];
				fighter.hullRank = hullRanks[1];
				
				// Apply Hunt mode adjustments
				if (overrideFighterHealth > 0)
				{
					fighter.maxHealth *= overrideFighterHealth;
					fighter.currentHealth = fighter.maxHealth;
				}
				if (overrideFighterPower > 0)
				{
					fighter.weaponPower *= overrideFighterPower;
				}
				
				ships.Add(fighter.shipId, fighter);

				// Uses Unity's object truthiness, so a destroyed tutorial fighter is replaced by
				// the next alliance-branch fighter.
				if (!this.tutorialFighter)
				{
					this.tutorialFighter = fighter;
				}
			}
			
			if (pirate || isCrazySkill(PlayerScript.skill.Fighter, 1))	//pirate
			{
				PirateFighterScript fighter = (PirateFighterScript)go.GetComponent("PirateFighterScript");
				fighter.skill = PlayerScript.skill.Fighter;
				fighter.SetPlayer(this);
				fighter.SetMat();
				fighter.SetRank(ranks[1], hullRanks[1]);
				fighter.weaponRank = ranks[1];
				fighter.hullRank = hullRanks[1];
				
				// Apply Hunt mode adjustments
				if (overrideFighterHealth > 0)
				{
					fighter.maxHealth *= overrideFighterHealth;
					fighter.currentHealth = fighter.maxHealth;
				}
				if (overrideFighterPower > 0)
				{
					fighter.weaponPower *= overrideFighterPower;
				}
				
				ships.Add(fighter.shipId, fighter);
			}
			
			if (exile || isCrazySkill(PlayerScript.skill.Fighter, 2))	//exile
			{
				ExileFighterScript fighter = (ExileFighterScript)go.GetComponent("ExileFighterScript");
				fighter.skill = PlayerScript.skill.Fighter;
				fighter.SetPlayer(this);
				fighter.SetMat();
				fighter.SetRank(ranks[1], hullRanks[1]);
				fighter.weaponRank = ranks[1];
				fighter.hullRank = hullRanks[1];
				
				// Apply Hunt mode adjustments
				if (overrideFighterHealth > 0)
				{
					fighter.maxHealth *= overrideFighterHealth;
					fighter.currentHealth = fighter.maxHealth;
				}
				if (overrideFighterPower > 0)
				{
					fighter.weaponPower *= overrideFighterPower;
				}
				
				ships.Add(fighter.shipId, fighter);
			}
			
			// Metal is charged after spawning, at a price still based on the count before this
			// ship. The charge therefore equals the price that passed the check.
			if (!force)
			{
				metal -= GetPrice(skill.Fighter);
			}
			fighterCount++;
			
			// Counting after the charge raises the next price. For example, at base 25 with 4
			// fighters counted, the next one costs 25 + floor(4 × 0.01 × 25) = 26.
			AddShipCount(skill.Fighter);
			
			// play sound
			if (playerNumber == 1 && main.sfxScript)
				main.sfxScript.PlayGUI("ButtonClick1");
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// NULL is ignored. Any other value must be a ship skill 0–6, because shipCount has seven
	/// entries.
	/// </summary>
	public void AddShipCount(skill skill)
	{
		if (skill != skill.NULL)
		{
			shipCount[(int)skill]++;
		}
	}
	
	/// <summary>
	/// Lowers the count for that ship type, and with it GetPrice's upkeep. NULL is ignored.
	/// </summary>
	public void DecShipCount(skill skill)
	{
		if (skill != skill.NULL)
		{
			shipCount[(int)skill]--;
		}
	}
	
	//---------------------------------------------------------------------------------------------------------
	internal bool CreateBomber(bool force = false)
	{
		// Uses the same gating as CreateFighter: force skips ownership, price and cooldown, but
		// the ship is still counted.
		if (!force)
		{
			if (!(OwnsSkill(skill.Bomber)) || mothership == null)
				return false;
		}
		
		if (metal >= GetPrice(skill.Bomber) || force)
		{
			if (!force && !checkAndSetCooldown(skill.Bomber, GetFaction(skill.Mothership)))
			{
				return false;
			}
			
			GameObject go = null;
			// Network and Singleplayer Spawning Options
			if (Network.isServer || Network.isClient)
				go = (GameObject)(Network.Instantiate(Resources.Load(GetFactionName(PlayerScript.skill.Bomber) + "Bomber"), minerSpawnPos(), this.transform.rotation, 0));
			else
				go = (GameObject)Instantiate(Resources.Load(GetFactionName(PlayerScript.skill.Bomber) + "Bomber"), minerSpawnPos(), this.transform.rotation);
			go.name = GetFactionName(PlayerScript.skill.Bomber) + "Bomber(Player" + this.playerNumber + ")";
			
			if (alliance || isCrazySkill(PlayerScript.skill.Bomber, 0))	//alliance
			{
				BomberScript bomber = (BomberScript)go.GetComponent("BomberScript");
				
				bomber.skill = PlayerScript.skill.Bomber;
				bomber.SetPlayer(this);
				bomber.SetMat();
				// Bomber index 2 supplies weapon and hull rank.
				bomber.SetRank(ranks[2], hullRanks[2]);
				bomber.weaponRank = ranks[2];
				bomber.hullRank = hullRanks[2];
				
				// Apply Hunt mode adjustments
				if (overrideBomberHealth > 0)
				{
					bomber.maxHealth *= overrideBomberHealth;
					bomber.currentHealth = bomber.maxHealth;
				}
				if (overrideBomberPower > 0)
				{
					// The alliance bomber's power factor also scales bomberExplodePower. The
					// pirate and exile branches scale only weaponPower.
					bomber.weaponPower *= overrideBomberPower;
					bomber.bomberExplodePower *= overrideBomberPower;
				}
				
				
				ships.Add(bomber.shipId, bomber);
			}
			
			if (pirate || isCrazySkill(PlayerScript.skill.Bomber, 1))	//pirate
			{
				PirateBomberScript bomber = (PirateBomberScript)go.GetComponent("PirateBomberScript");
				
				bomber.skill = PlayerScript.skill.Bomber;
				bomber.SetPlayer(this);
				bomber.SetMat();
				bomber.SetRank(ranks[2], hullRanks[2]);
				bomber.weaponRank = ranks[2];
				bomber.hullRank = hullRanks[2];
				
				// Apply Hunt mode adjustments
				if (overrideBomberHealth > 0)
				{
					bomber.maxHealth *= overrideBomberHealth;
					bomber.currentHealth = bomber.maxHealth;
				}
				if (overrideBomberPower > 0)
				{
					bomber.weaponPower *= overrideBomberPower;
				}
				
				ships.Add(bomber.shipId, bomber);
			}
			
			if (exile || isCrazySkill(PlayerScript.skill.Bomber, 2))	//exile
			{
				ExileBomberScript bomber = (ExileBomberScript)go.GetComponent("ExileBomberScript");
				
				bomber.skill = PlayerScript.skill.Bomber;
				bomber.SetPlayer(this);
				bomber.SetMat();
				bomber.SetRank(ranks[2], hullRanks[2]);
				bomber.weaponRank = ranks[2];
				bomber.hullRank = hullRanks[2];
				
				// Apply Hunt mode adjustments
				if (overrideBomberHealth > 0)
				{
					bomber.maxHealth *= overrideBomberHealth;
					bomber.currentHealth = bomber.maxHealth;
				}
				if (overrideBomberPower > 0)
				{
					bomber.weaponPower *= overrideBomberPower;
				}
				
				ships.Add(bomber.shipId, bomber);
			}
			
			if (!force)
			{
				metal -= GetPrice(skill.Bomber);
			}
			bomberCount++;
			
			AddShipCount(skill.Bomber);
			
			// play sound
			if (playerNumber == 1 && main.sfxScript)
				main.sfxScript.PlayGUI("ButtonClick1");
			
			return true;
		}
		return false;
	}
	
	//---------------------------------------------------------------------------------------------------------
	internal bool CreateOffensiveSupport(bool force = false, int power = -1, bool locationForce = false, Vector3 location = new Vector3())
	{
		// Optional arguments: power replaces the pirate sapper's explodeDamage, and locationForce
		// spawns the ship at location instead of the usual spawn point.
		if (!force)
		{
			if (!OwnsSkill(skill.OffensiveSupport) || mothership == null)
				return false;
		}
		
		if (metal >= GetPrice(skill.OffensiveSupport) || force)
		{
			if (!force && !checkAndSetCooldown(skill.OffensiveSupport, GetFaction(skill.Mothership)))
			{
				return false;
			}
			
			Vector3 pos = minerSpawnPos();
			
			// location defaults to the zero vector and is used only when locationForce is true.
			if (locationForce)
				pos = location;
			
			GameObject go = null;
			// Network and Singleplayer Spawning Options
			if (Network.isServer || Network.isClient)
				go = (GameObject)(Network.Instantiate(Resources.Load(GetFactionName(PlayerScript.skill.OffensiveSupport) + "OffensiveSupport"), pos, this.transform.rotation, 0));
			else
				go = (GameObject)Instantiate(Resources.Load(GetFactionName(PlayerScript.skill.OffensiveSupport) + "OffensiveSupport"), pos, this.transform.rotation);
			
			if (alliance || isCrazySkill(PlayerScript.skill.OffensiveSupport, 0))	//alliance
			{
				// The offensive ship is named Tractor, Sapper or Inhibitor by faction, with the
				// faction name in front.
				go.name = GetFactionName(PlayerScript.skill.OffensiveSupport) + "Tractor(Player" + this.playerNumber + ")";
				TractorShipScript support = (TractorShipScript)go.GetComponent("TractorShipScript");
				
				support.skill = PlayerScript.skill.OffensiveSupport;
				support.SetPlayer(this);
				support.SetMat();
				// OffensiveSupport is index 4 in ranks, right after DefensiveSupport at 3.
				support.SetRank(ranks[4], hullRanks[4]);
				support.weaponRank = ranks[4];
				support.hullRank = hullRanks[4];
				
				// Apply Hunt mode adjustments
				if (overrideOSHealth > 0)
				{
					support.maxHealth *= overrideOSHealth;
					support.currentHealth = support.maxHealth;
				}
				
				ships.Add(support.shipId, support);
			}
			
			if (pirate || isCrazySkill(PlayerScript.skill.OffensiveSupport, 1))	//pirate
			{
				go.name = GetFactionName(PlayerScript.skill.OffensiveSupport) + "Sapper(Player" + this.playerNumber + ")";
				PirateSapperScript support = (PirateSapperScript)go.GetComponent("PirateSapperScript");
				
				support.skill = PlayerScript.skill.OffensiveSupport;
				support.SetPlayer(this);
				support.SetMat();
				support.SetRank(ranks[4], hullRanks[4]);
				support.weaponRank = ranks[4];
				support.hullRank = hullRanks[4];
				
				// Apply Hunt mode adjustments
				if (overrideOSHealth > 0)
				{
					support.maxHealth *= overrideOSHealth;
					support.currentHealth = support.maxHealth;
				}
				// The hunt power factor scales the sapper's explosion damage. A power argument
				// other than -1, handled below, then replaces that value completely.
				if (overrideOSPower > 0)
				{
					support.explodeDamage *= overrideOSPower;
				}
				
				// For example, power 40 sets explodeDamage to 40 whatever the override factor
				// produced.
				if (power != -1)
				{
					support.explodeDamage = power;
				}
				ships.Add(support.shipId, support);
			}
			
			if (exile || isCrazySkill(PlayerScript.skill.OffensiveSupport, 2))	//exile
			{
				go.name = GetFactionName(PlayerScript.skill.OffensiveSupport) + "Inhibitor(Player" + this.playerNumber + ")";
				ExileInhibitorScript support = (ExileInhibitorScript)go.GetComponent("ExileInhibitorScript");
				
				support.skill = PlayerScript.skill.OffensiveSupport;
				support.SetPlayer(this);
				support.SetMat();
				support.SetRank(ranks[4], hullRanks[4]);
				support.weaponRank = ranks[4];
				support.hullRank = hullRanks[4];
				
				// Apply Hunt mode adjustments
				if (overrideOSHealth > 0)
				{
					support.maxHealth *= overrideOSHealth;
					support.currentHealth = support.maxHealth;
				}
				// For the inhibitor, the power factor lengthens stunTime rather than damage.
				if (overrideOSPower > 0)
				{
					support.stunTime *= overrideOSPower;
				}
				
				ships.Add(support.shipId, support);
			}
			
			if (!force)
			{
				metal -= GetPrice(skill.OffensiveSupport);
			}
			// Offensive support has no per-type counter of its own besides shipCount.
			AddShipCount(skill.OffensiveSupport);
			
			// play sound
			if (playerNumber == 1 && main.sfxScript)
				main.sfxScript.PlayGUI("ButtonClick1");
			
			return true;
		}
		return false;
	}
	
	//---------------------------------------------------------------------------------------------------------
	internal bool CreateDefensiveSupport(bool force = false)
	{
		// force behaves as in CreateFighter.
		if (!force)
		{
			if (!(OwnsSkill(skill.DefensiveSupport)) || mothership == null)
				return false;
		}
		if (metal >= GetPrice(skill.DefensiveSupport) || force)
		{
			if (!force && !checkAndSetCooldown(skill.DefensiveSupport, GetFaction(skill.Mothership)))
			{
				return false;
			}
			
			GameObject go = null;
			// Network and Singleplayer Spawning Options
			if (Network.isServer || Network.isClient)
				go = (GameObject)(Network.Instantiate(Resources.Load(GetFactionName(PlayerScript.skill.DefensiveSupport) + "DefensiveSupport"), minerSpawnPos(), this.transform.rotation, 0));
			else
				go = (GameObject)Instantiate(Resources.Load(GetFactionName(PlayerScript.skill.DefensiveSupport) + "DefensiveSupport"), minerSpawnPos(), this.transform.rotation);
			
			if (alliance || isCrazySkill(PlayerScript.skill.DefensiveSupport, 0))	//alliance
			{
				// Alliance and exile defensive ships are named without a faction prefix; the
				// pirate one has it.
				go.name = "ShieldShip(Player" + this.playerNumber + ")";
				ShieldShipScript support = (ShieldShipScript)go.GetComponent("ShieldShipScript");
				
				support.skill = PlayerScript.skill.DefensiveSupport;
				support.SetPlayer(this);
				support.SetMat();
				support.SetLaserColor();
				support.SetRank(ranks[3], hullRanks[3]);
				support.weaponRank = ranks[3];
				support.hullRank = hullRanks[3];
				
				// Apply Hunt mode adjustments
				if (overrideDSHealth > 0)
				{
					support.maxHealth *= overrideDSHealth;
					support.currentHealth = support.maxHealth;
				}
				// The alliance power factor scales shieldBoost rather than weaponPower.
				if (overrideDSPower > 0)
				{
					support.shieldBoost *= overrideDSPower;
				}
				
				ships.Add(support.shipId, support);
			}
			
			if (pirate || isCrazySkill(PlayerScript.skill.DefensiveSupport, 1))	//pirate
			{
				go.name = GetFactionName(PlayerScript.skill.DefensiveSupport) + "DrainShip(Player" + this.playerNumber + ")";
				PirateDrainScript support = (PirateDrainScript)go.GetComponent("PirateDrainScript");
				
				support.skill = PlayerScript.skill.DefensiveSupport;
				support.SetPlayer(this);
				support.SetMat();
				support.SetRank(ranks[3], hullRanks[3]);
				support.weaponRank = ranks[3];
				support.hullRank = hullRanks[3];
				// medicCount counts pirate drain ships only.
				medicCount++;
				
				// Apply Hunt mode adjustments
				if (overrideDSHealth > 0)
				{
					support.maxHealth *= overrideDSHealth;
					support.currentHealth = support.maxHealth;
				}
				if (overrideDSPower > 0)
				{
					support.weaponPower *= overrideDSPower;
				}
				
				ships.Add(support.shipId, support);
			}
			
			// The exile cloner applies only the health factor.
			if (exile || isCrazySkill(PlayerScript.skill.DefensiveSupport, 2))	//exile
			{
				go.name = "ClonerShip(Player" + this.playerNumber + ")";
				ExileCloneShipScript support = (ExileCloneShipScript)go.GetComponent("ExileCloneShipScript");
				
				support.skill = PlayerScript.skill.DefensiveSupport;
				support.SetPlayer(this);
				support.SetMat();
				support.SetRank(ranks[3], hullRanks[3]);
				support.weaponRank = ranks[3];
				support.hullRank = hullRanks[3];
				
				// Apply Hunt mode adjustments
				if (overrideDSHealth > 0)
				{
					support.maxHealth *= overrideDSHealth;
					support.currentHealth = support.maxHealth;
				}
				
				ships.Add(support.shipId, support);
			}
			
			
			if (!force)
			{
				metal -= GetPrice(skill.DefensiveSupport);
			}
			AddShipCount(skill.DefensiveSupport);
			
			// play sound
			if (playerNumber == 1 && main.sfxScript)
				main.sfxScript.PlayGUI("ButtonClick1");
			
			return true;
		}
		return false;
	}
	
	
	//---------------------------------------------------------------------------------------------------------
	internal bool CreateAOEShip()
	{
		// There is no force option: every call needs ownership, enough metal and a ready cooldown.
		if (!OwnsSkill(skill.Aoe) || mothership == null)
			return false;
		
		if (metal >= GetPrice(skill.Aoe))
		{
			if (!checkAndSetCooldown(skill.Aoe, GetFaction(skill.Mothership)))
			{
				return false;
			}
			
			GameObject go = null;
			// Network and Singleplayer Spawning Options
			if (Network.isServer || Network.isClient)
				go = (GameObject)(Network.Instantiate(Resources.Load(GetFactionName(PlayerScript.skill.Aoe) + "Aoe"), minerSpawnPos(), this.transform.rotation, 0));
			else
				go = (GameObject)Instantiate(Resources.Load(GetFactionName(PlayerScript.skill.Aoe) + "Aoe"), minerSpawnPos(), this.transform.rotation);
			
			if (alliance || isCrazySkill(PlayerScript.skill.Aoe, 0))	//alliance
			{
				go.name = GetFactionName(PlayerScript.skill.Aoe) + "Aoe(Player" + this.playerNumber + ")";
				LaserShipScript aoeShip = (LaserShipScript)go.GetComponent("LaserShipScript");
				
				aoeShip.skill = PlayerScript.skill.Aoe;
				aoeShip.SetPlayer(this);
				aoeShip.SetMat();
				aoeShip.SetRank(ranks[5], hullRanks[5]);
				aoeShip.weaponRank = ranks[5];
				aoeShip.hullRank = hullRanks[5];
				
				// Apply Hunt mode adjustments
				if (overrideAOEHealth > 0)
				{
					aoeShip.maxHealth *= overrideAOEHealth;
					aoeShip.currentHealth = aoeShip.maxHealth;
				}
				if (overrideAOEPower > 0)
				{
					aoeShip.weaponPower *= overrideAOEPower;
				}
				
				ships.Add(aoeShip.shipId, aoeShip);
			}
			
			if (pirate || isCrazySkill(PlayerScript.skill.Aoe, 1))	//pirate
			{
				go.name = GetFactionName(PlayerScript.skill.Aoe) + "Aoe(Player" + this.playerNumber + ")";
				PirateAoeScript aoeShip = (PirateAoeScript)go.GetComponent("PirateAoeScript");
				
				aoeShip.skill = PlayerScript.skill.Aoe;
				aoeShip.SetPlayer(this);
				aoeShip.SetMat();
				aoeShip.SetRank(ranks[5], hullRanks[5]);
				aoeShip.weaponRank = ranks[5];
				aoeShip.hullRank = hullRanks[5];
				
				// Apply Hunt mode adjustments
				if (overrideAOEHealth > 0)
				{
					aoeShip.maxHealth *= overrideAOEHealth;
					aoeShip.currentHealth = aoeShip.maxHealth;
				}
				// The pirate AOE power factor scales explosionDamage as well as weaponPower.
				if (overrideAOEPower > 0)
				{
					aoeShip.weaponPower *= overrideAOEPower;
					aoeShip.explosionDamage *= overrideAOEPower;
				}
				
				ships.Add(aoeShip.shipId, aoeShip);
			}
			
			if (exile || isCrazySkill(PlayerScript.skill.Aoe, 2))	//exile
			{
				go.name = GetFactionName(PlayerScript.skill.Aoe) + "Aoe(Player" + this.playerNumber + ")";
				ExileAoeScript aoeShip = (ExileAoeScript)go.GetComponent("ExileAoeScript");
				
				aoeShip.skill = PlayerScript.skill.Aoe;
				aoeShip.SetPlayer(this);
				aoeShip.SetMat();
				aoeShip.SetRank(ranks[5], hullRanks[5]);
				aoeShip.weaponRank = ranks[5];
				aoeShip.hullRank = hullRanks[5];
				
				// Apply Hunt mode adjustments
				if (overrideAOEHealth > 0)
				{
					aoeShip.maxHealth *= overrideAOEHealth;
					aoeShip.currentHealth = aoeShip.maxHealth;
				}
				if (overrideAOEPower > 0)
				{
					aoeShip.weaponPower *= overrideAOEPower;
				}
				
				ships.Add(aoeShip.shipId, aoeShip);
			}
			
			metal -= GetPrice(skill.Aoe);
			// Both aoeCount and shipCount rise for each AOE ship.
			aoeCount++;
			
			AddShipCount(skill.Aoe);
			
			// play sound
			if (playerNumber == 1 && main.sfxScript)
				main.sfxScript.PlayGUI("ButtonClick1");
			
			return true;
		}
		return false;
	}
	
	//---------------------------------------------------------------------------------------------------------
	internal bool CreateStarship(bool force = false)
	{
		// force behaves as in CreateFighter. The Big skill is index 6 in prices, ranks and timers.
		if (!force)
		{
			if (!OwnsSkill(skill.Big) || mothership == null)
				return false;
		}
		if (metal >= GetPrice(skill.Big) || force)
		{
			if (!force && !checkAndSetCooldown(skill.Big, GetFaction(skill.Mothership)))
			{
				return false;
			}
			
			GameObject go = null;
			// Network and Singleplayer Spawning Options
			if (Network.isServer || Network.isClient)
				go = (GameObject)(Network.Instantiate(Resources.Load(GetFactionName(PlayerScript.skill.Big) + "Big"), minerSpawnPos(), this.transform.rotation, 0));
			else
				go = (GameObject)Instantiate(Resources.Load(GetFactionName(PlayerScript.skill.Big) + "Big"), minerSpawnPos(), this.transform.rotation);
			
			if (alliance || isCrazySkill(PlayerScript.skill.Big, 0))	//alliance
			{
				go.name = GetFactionName(PlayerScript.skill.Big) + "Big(Player" + this.playerNumber + ")";
				StarshipScript starShip = (StarshipScript)go.GetComponent("StarshipScript");
				
				starShip.skill = PlayerScript.skill.Big;
				starShip.SetPlayer(this);
				starShip.SetMat();
				starShip.SetRank(ranks[6], hullRanks[6]);
				starShip.weaponRank = ranks[6];
				starShip.hullRank = hullRanks[6];
				
				ships.Add(starShip.shipId, starShip);
				
				// Apply Hunt mode adjustments
				if (overrideBigHealth > 0)
				{
					starShip.maxHealth *= overrideBigHealth;
					starShip.currentHealth = starShip.maxHealth;
				}
				if (overrideBigPower > 0)
				{
					starShip.weaponPower *= overrideBigPower;
				}
				
				// hasCreatedStarship is set by the alliance and exile branches, not by the pirate
				// one.
				hasCreatedStarship = true;
			}
			
			if (pirate || isCrazySkill(PlayerScript.skill.Big, 1))	//pirate
			{
				go.name = GetFactionName(PlayerScript.skill.Big) + "Big(Player" + this.playerNumber + ")";
				ExileCarrierScript Carrier = (ExileCarrierScript)go.GetComponent("ExileCarrierScript");
				
				Carrier.skill = PlayerScript.skill.Big;
				Carrier.SetPlayer(this);
				Carrier.SetMat();
				Carrier.SetRank(ranks[6], hullRanks[6]);
				Carrier.weaponRank = ranks[6];
				Carrier.hullRank = hullRanks[6];
				// carrierCount counts pirate Big ships only.
				carrierCount++;
				
				// Apply Hunt mode adjustments
				if (overrideBigHealth > 0)
				{
					Carrier.maxHealth *= overrideBigHealth;
					Carrier.currentHealth = Carrier.maxHealth;
				}
				if (overrideBigPower > 0)
				{
					Carrier.weaponPower *= overrideBigPower;
				}
				
				ships.Add(Carrier.shipId, Carrier);
				// Only the first pirate or exile Big ship becomes the prototype. Later ones leave
				// firstBattleship as it is while it is non-null.
				if (firstBattleship == null)
				{
					Carrier.isPrototype = true;
					firstBattleship = Carrier;
				}
			}
			
			if (exile || isCrazySkill(PlayerScript.skill.Big, 2))	//exile
			{
				go.name = GetFactionName(PlayerScript.skill.Big) + "Big(Player" + this.playerNumber + ")";
				PirateFrigateScript Frigate = (PirateFrigateScript)go.GetComponent("PirateFrigateScript");
				
				Frigate.skill = PlayerScript.skill.Big;
				Frigate.SetPlayer(this);
				Frigate.SetMat();
				Frigate.SetRank(ranks[6], hullRanks[6]);
				Frigate.weaponRank = ranks[6];
				Frigate.hullRank = hullRanks[6];
				// frigate keeps the first exile Big ship; frigateStolen is not changed here.
				if (frigate == null)
				{
					frigate = Frigate;
				}
				
				// Apply Hunt mode adjustments
				if (overrideBigHealth > 0)
				{
					Frigate.maxHealth *= overrideBigHealth;
					Frigate.currentHealth = Frigate.maxHealth;
				}
				if (overrideBigPower > 0)
				{
					Frigate.weaponPower *= overrideBigPower;
				}
				
				ships.Add(Frigate.shipId, Frigate);
				
				if (firstBattleship == null)
				{
					firstBattleship = Frigate;
					Frigate.isPrototype = true;
				}
				
				hasCreatedStarship = true;
			}
			
			if (!force)
			{
				metal -= GetPrice(skill.Big);
			}
			
			AddShipCount(skill.Big);
			
			// play sound
			if (playerNumber == 1 && main.sfxScript)
				main.sfxScript.PlayGUI("ButtonClick1");
			
			return true;
		}
		return false;
	}

	/// <summary>
	/// Spawns a Destroyer 10 units left of the miner spawn point, locally only. It has no cost, no
	/// cooldown and no ship count, and the prefab is the same for every faction. Only its name
	/// carries the mothership's faction.
	/// </summary>
	public DestroyerScript createDestroyer()
	{
		Vector3 pos;
		GameObject go;
		DestroyerScript script;

		pos = minerSpawnPos();

		pos = new Vector3(pos.x - 10, minerSpawnPos().y, minerSpawnPos().z);
		go = (GameObject)Instantiate(Resources.Load("Destroyer"), pos, this.transform.rotation);
		go.name = GetFactionName(PlayerScript.skill.Mothership) + "Destroyer(Player" + playerNumber + ")";
		script = (DestroyerScript)go.GetComponent("DestroyerScript");

		script.SetPlayer(this);
		script.SetMat();
		ships.Add(script.shipId, script);

		return script;
	}
	
	//---------------------------------------------------------------------------------------------------------
	internal void UseAbility1()
	{
		// Only arms the spell; checkSpells casts it on the next left click. UseAbility2 and
		// UseAbility3 arm indexes 1 and 2 in the same way.
		selectedSpell = 0;
	}
	//---------------------------------------------------------------------------------------------------------
	internal void UseAbility2()
	{
		selectedSpell = 1;
	}
	//---------------------------------------------------------------------------------------------------------
	internal void UseAbility3()
	{
		selectedSpell = 2;
	}
	
	//---------------------------------------------------------------------------------------------------------
	/// <summary>
	/// Sets the main script of the game.
	/// </summary>
	/// <param name="m"></param>
	internal void SetMain(MainScript m)
	{
		main = m;
	}
	
	//---------------------------------------------------------------------------------------------------------
	/// <summary>
	/// Assigns a person to be player 1, or player 2.
	/// </summary>
	/// <param name="p"></param>
	internal void SetPlayerNumber(int p)
	{
		playerNumber = p;
	}
	
	//---------------------------------------------------------------------------------------------------------
	internal MiningNodeScript[] GetNodes()
	{
		// Returns the array itself, so callers share the node references that Load filled.
		return nodes;
	}
	
	//---------------------------------------------------------------------------------------------------------
	public void addResources()
	{
		//collect metal from each node held
		
		metal += metalStack;
		
		// Hunt bonus for player 2 once enemyRight reaches 5. Difficulty 0 adds a third of
		// metalStack, 1 adds a half and 2 adds a full extra stack. For example, metalStack 6 at
		// difficulty 1 yields 6 + 3 = 9.
		if (playerNumber == 2 && enemyRight >= 5)//hunt
		{
			//hunt
			if (difficulty == 0)
			{//+33% bonus
				metal += metalStack / 3f;
			}
			if (difficulty == 1)
			{//+50% bonus
				metal += metalStack / 2f;
			}
			if (difficulty == 2)
			{//+100% bonus
				metal += metalStack;
			}
		}
		// The lifetime total counts only the base stack, not the difficulty bonus.
		metalTotalCollected += metalStack;
		
	}
	//---------------------------------------------------------------------------------------------------------
	/// <summary>
	/// collect metal from zenith node
	/// </summary>
	public void addZenith()
	{
		//collect metal from zenith node
		zenithMetal += 75f;
	}
	
	//---------------------------------------------------------------------------------------------------------
	// AI controls performed on opponent... call it every update if in singleplayer

	/// <summary>
	/// The AI Manager
	/// </summary>
	private void controlBot()
	{
		// The BotController is created on the first frame where both motherships exist and is
		// reused afterwards. Nothing runs while either mothership is null.
		if (mothership != null && enemy.mothership != null)
		{
			if (bc == null)
			{
				bc = new BotController(this);
			}
			bc.controlBot();
		}
	}
	
	/// <summary>
	/// Returns true if it is ready to call.
	/// </summary>
	/// <param name="shipType"></param>
	/// <param name="faction"></param>
	/// <returns></returns>
	public bool checkAndSetCooldown(skill shipType, ShipScript.Faction faction)
	{
		// Returns false while the skill's ready time is still ahead. Otherwise it claims the slot
		// by writing the next ready time, then returns true.
		if (Time.time < timers[(int)shipType])
		{
			return false;
		}
		float f = 1;
		// Only the single-player AI seat scales its cooldown by the bot's factor.
		if (!MainScript.IsNetworkedGame() && playerNumber != 1 && bc != null)
		{
			f = bc.getCooldownFactor();
		}
		float cooldown = 0f;
		// Automated players wait ShipScript.getCooldown for that ship and faction, times the
		// factor; a 6 s base with factor 0.5 gives 3 s. Human players always wait a flat 1 second
		// between builds of one type.
		if (automated)
		{
			cooldown = ShipScript.getCooldown(shipType, faction) * f;
		}
		else
		{
			cooldown = 1f;
		}
		timers[(int)shipType] = Time.time + cooldown;
		return true;
	}
	
	public void printit(string s)
	{
		print(s);
	}
	
	/// <summary>
	/// Returns true if it is ready to call
	/// </summary>
	/// <param name="faction"></param>
	/// <returns></returns>
	public bool checkAndSetSpellCooldown(ShipScript.Faction faction, int spellNum)
	{
		// A spell that is still cooling returns false and leaves its timer unchanged.
		if (Time.time < spellTimers[spellNum])
		{
			return false;
		}
		
		// In crazy mode, the spell's own per-skill faction replaces the faction passed in. Any
		// spell number other than 0 or 1 is treated as Ability3.
		if (crazy)
		{
			skill skl;
			if (spellNum == 0)
			{
				skl = PlayerScript.skill.Ability1;
			}
			else if (spellNum == 1)
			{
				skl = PlayerScript.skill.Ability2;
			}
			else
			{
				skl = PlayerScript.skill.Ability3;
			}
			faction = GetFaction(skl);
		}
		
		// The ready time is now plus the faction's cooldown for that spell. Every entry is 5 s
		// unless setAllianceNukeCooldown changed the alliance third spell.
		spellTimers[spellNum] = Time.time + spellCooldowns[(int)faction][spellNum];
		
		return true;
	}
	
	/// <summary>
	/// Returns true if the spell is currently on cooldown.
	/// </summary>
	/// <param name="spellNum"></param>
	/// <returns></returns>
	public bool OnCooldown(int spellNum)
	{
		if (Time.time < spellTimers[spellNum])
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns the number of seconds until the spell is off of cooldown.
	/// </summary>
	/// <param name="spellNum"></param>
	/// <returns></returns>
	public int GetCooldown(int spellNum)
	{
		// Rounds the seconds left: a ready time of 12.6 at Time.time 10 gives 3. Once the cooldown
		// has passed, the result is zero or negative; it is not clamped.
		float f = spellTimers[spellNum] - Time.time;
		return Mathf.RoundToInt(f);
	}
	
	/// <summary>
	/// Returns true if the ship type is still on cooldown.
	/// </summary>
	/// <param name="shipType"></param>
	/// <returns></returns>
	public bool OnCooldown(skill shipType)
	{
		if (Time.time < timers[(int)shipType])
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns the number of seconds until the ship type is off cooldown.
	/// </summary>
	/// <param name="shipType"></param>
	/// <returns></returns>
	public int GetCooldown(skill shipType)
	{
		// Same rounding as the spell overload, applied to the ship build timers.
		float f = timers[(int)shipType] - Time.time;
		return Mathf.RoundToInt(f);
	}
	
	/// <summary>
	/// Casts the selected spell at the given location.
	/// </summary>
	/// <param name="loc"></param>
	public void castSpell(Vector3 loc)
	{
		// Starts from alliance, and pirate then exile overwrite it. With a single faction flag
		// set, this resolves to that faction.
		ShipScript.Faction type = ShipScript.Faction.ALLIANCE;
		if (pirate)
		{
			type = ShipScript.Faction.PIRATES;
		}
		if (exile)
		{
			type = ShipScript.Faction.EXILES;
		}
		
		// Crazy mode takes the spell's faction from its byte. Any byte other than 0 or 1 counts as
		// exiles.
		if (crazy)
		{
			skill skl;
			if (selectedSpell == 0)
			{
				skl = PlayerScript.skill.Ability1;
			}
			else if (selectedSpell == 1)
			{
				skl = PlayerScript.skill.Ability2;
			}
			else
			{
				skl = PlayerScript.skill.Ability3;
			}
			
			int i = crazyShipFactions[(int)skl]; // 0 alliance, 1 pirates, 2 exiles
			if (i == 0)
			{
				type = ShipScript.Faction.ALLIANCE;
			}
			else if (i == 1)
			{
				type = ShipScript.Faction.PIRATES;
			}
			else
			{
				type = ShipScript.Faction.EXILES;
			}
		}
		
		// A spell still on cooldown is dropped: the selection is cleared and no energy is spent.
		if (!checkAndSetSpellCooldown(type, selectedSpell))
		{
			selectedSpell = -1;
			return;
		}
		
		// Energy is taken through GetSpellCost, which reads the faction from GetFaction of the
		// ability rather than from type. The two agree when a single flag is set and in crazy
		// mode.
		energy -= GetSpellCost(GetAbilityByInt(selectedSpell));
		
		// Alliance spells 0–2 are heal, EMP and blast, and blast also counts toward nukesCount.
		// Pirate spells are berserk, dread and mutiny. Exile spells are gravity, last stand and
		// napalm.
		if (type == ShipScript.Faction.ALLIANCE)
		{
			if (selectedSpell == 0) { AOEHeal(loc); }
			else if (selectedSpell == 1) { AOEEMP(loc); }
			else if (selectedSpell == 2)
			{
				AOEBlast(loc);
				//Stat Track
				nukesCount++;
			}
		}
		else if (type == ShipScript.Faction.PIRATES)
		{
			if (selectedSpell == 0) { AOEBerserk(loc); }
			else if (selectedSpell == 1) { AOEDread(loc); }
			else if (selectedSpell == 2) { AOEMutiny(loc); }
		}
		else if (type == ShipScript.Faction.EXILES)
		{
			if (selectedSpell == 0) { AOEGravity(loc); }
			else if (selectedSpell == 1) { AOELastStand(loc); }
			else if (selectedSpell == 2) { AOENapalm(loc); }
		}
		
		// Cleared after every successful cast, so each spell needs a new UseAbility call.
		selectedSpell = -1;
		
	}
	
	public int GetSpellInt(PlayerScript.skill skill)
	{
		// Maps Ability1–3 to the column index 0–2 used by spellCosts and spellTimers. Any other
		// skill is printed and gives -1.
		if (skill == PlayerScript.skill.Ability1)
		{
			return 0;
		}
		else if (skill == PlayerScript.skill.Ability2)
		{
			return 1;
		}
		else if (skill == PlayerScript.skill.Ability3)
		{
			return 2;
		}
		else
		{
			print(skill);
			return -1;
		}
	}
	
	public int GetSpellCost(PlayerScript.skill skill)
	{
		// The base cost comes from the ability's faction row. Without discounts the three spells
		// cost 30, 45 and 60 energy in every faction.
		int ret = spellCosts[(int)GetFaction(skill)][GetSpellInt(skill)];
		
		// The perk discount applies only to player 1 and uses the mothership's faction to pick the
		// perk. Levels 1, 2 and 3 subtract 2, 3 and 5, so a level 3 perk on a 60-cost spell gives
		// 55.
		if (playerNumber == 1)
		{
			int perkId = 0;
			
			if (GetFaction(PlayerScript.skill.Mothership) == ShipScript.Faction.ALLIANCE)
			{
				if (skill == PlayerScript.skill.Ability1)
				{
					perkId = PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_ABILITY_1);
				}
				if (skill == PlayerScript.skill.Ability2)
				{
					perkId = PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_ABILITY_2);
				}
				if (skill == PlayerScript.skill.Ability3)
				{
					perkId = PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_ABILITY_3);
				}
			}
			if (GetFaction(PlayerScript.skill.Mothership) == ShipScript.Faction.PIRATES)
			{
				if (skill == PlayerScript.skill.Ability1)
				{
					perkId = PlayerStats.getPerk(PlayerStats.perk.CYBORG_ABILITY_1);
				}
				if (skill == PlayerScript.skill.Ability2)
				{
					perkId = PlayerStats.getPerk(PlayerStats.perk.CYBORG_ABILITY_2);
				}
				if (skill == PlayerScript.skill.Ability3)
				{
					perkId = PlayerStats.getPerk(PlayerStats.perk.CYBORG_ABILITY_3);
				}
			}
			if (GetFaction(PlayerScript.skill.Mothership) == ShipScript.Faction.EXILES)
			{
				if (skill == PlayerScript.skill.Ability1)
				{
					perkId = PlayerStats.getPerk(PlayerStats.perk.EXILE_ABILITY_1);
				}
				if (skill == PlayerScript.skill.Ability2)
				{
					perkId = PlayerStats.getPerk(PlayerStats.perk.EXILE_ABILITY_2);
				}
				if (skill == PlayerScript.skill.Ability3)
				{
					perkId = PlayerStats.getPerk(PlayerStats.perk.EXILE_ABILITY_3);
				}
			}
			
			if (perkId == 1)
			{
				ret -= 2;
			}
			if (perkId == 2)
			{
				ret -= 3;
			}
			if (perkId == 3)
			{
				ret -= 5;
			}
		}

		//Difficulty
		if (getDifficulty() == 1)
		{
			// getDifficulty is -1 for player 1 and for networked games. Only the single-player AI
			// gets 3 off at difficulty 1 and 5 off at difficulty 2.
			ret = ret - 3;
		}
		if (getDifficulty() == 2)
		{
			ret = ret - 5;
		}
		
		return ret;
	}

	/// <summary>
	/// Code for Ability Use
	/// </summary>
	private void checkSpells()
	{
		// Nothing is previewed when no spell is armed, or when this is the single-player AI seat.
		// Both previews are hidden and the method returns.
		if (selectedSpell == -1 || (playerNumber != 1 && !MainScript.IsNetworkedGame()))
		{
			aoeHealPrefab.renderer.enabled = false;
			mouseWallPrefab.renderer.enabled = false;
			return;
		}

		// Holding the right mouse button cancels the armed spell. The early return above hides the
		// preview on the next frame.
		if (Input.GetMouseButton(1))
		{
			selectedSpell = -1;
		}
		else if (Input.GetMouseButtonDown(0))
		{
			// A left click casts at the cursor for the local human seat. Clicks within 120 pixels
			// of the top of the screen are ignored, and the spell stays armed.
			if (playerNumber == 1 || (Network.isClient))
			{
				if (Screen.height - Input.mousePosition.y < 120)
				{
					return;
				}
				aoeHealPrefab.renderer.enabled = false;
				// The camera's height is passed as the depth for ScreenToWorldPoint.
				Vector3 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.y));
				castSpell(mousePos);
			}
		}
		else
		{
			// While aiming, the exile third spell shows the wall preview at the cursor's x, with y
			// and z set to 0. Every other spell shows the aoeHealPrefab preview.
			if (selectedSpell == 2 && GetFaction(PlayerScript.skill.Ability3) == ShipScript.Faction.EXILES)
			{
				mouseWallPrefab.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.y));
				mouseWallPrefab.transform.position = new Vector3(mouseWallPrefab.transform.position.x, 0, 0);
				mouseWallPrefab.renderer.enabled = true;
			}
			else
			{
				aoeHealPrefab.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.y));
				aoeHealPrefab.renderer.enabled = true;
				
				// Preview scale per spell: 12 for the pirate first spell, 5 for the pirate third,
				// and 18 for all others.
				if (selectedSpell == 0 && GetFaction(PlayerScript.skill.Ability1) == ShipScript.Faction.PIRATES)
				{
					aoeHealPrefab.transform.localScale = new Vector3(12f, 12f, 12f);
				}
				else if (selectedSpell == 2 && GetFaction(PlayerScript.skill.Ability3) == ShipScript.Faction.PIRATES)
				{
					aoeHealPrefab.transform.localScale = new Vector3(5f, 5f, 5f);
				}
				else
				{
					aoeHealPrefab.transform.localScale = new Vector3(18f, 18f, 18f);
				}
			}
		}
	}

	/// <summary>
	/// Spell 1 alliance
	/// </summary>
	/// <param name="loc"></param>
	private void AOEHeal(Vector3 loc)
	{
		// Local cast: the effect spawns at the clicked point with this player as its owner.
		GameObject g = (GameObject)Instantiate(Resources.Load("AOEHealPrefab"), loc, this.transform.rotation);
		AOEHealScript script = g.GetComponent<AOEHealScript>();
		script.player = this;

		// send the prefab to other player
		if (Network.isClient || Network.isServer)
		{
			// In a networked game, the position is sent so the other peer spawns its own copy
			// through rpc_repair_prefab. The other spell methods below follow the same pattern
			// with their own prefab and RPC.
			if (MainScript.IsNetworkedGame() && this.networkView != null)
			{
				base.networkView.RPC("rpc_repair_prefab", RPCMode.Others, new object[] { g.transform.position });
			}
		}
	}
	
	/// <summary>
	/// The remote copy uses the same prefab with no owner set; isRemote marks it as mirrored from
	/// the other peer.
	/// </summary>
	[RPC]
	void rpc_repair_prefab(Vector3 pos)
	{
		GameObject g = (GameObject)Instantiate(Resources.Load("AOEHealPrefab"), pos, this.transform.rotation);
		AOEHealScript script = g.GetComponent<AOEHealScript>();
		script.isRemote = true;
	}

	/// <summary>
	/// Spell 2 Alliance
	/// </summary>
	/// <param name="loc"></param>
	private void AOEEMP(Vector3 loc)
	{
		// Alliance EMP follows the same spawn-then-mirror pattern; the other peer spawns its copy
		// in rpc_emp_prefab.
		GameObject g = (GameObject)Instantiate(Resources.Load("AOEEMPPrefab"), loc, this.transform.rotation);
		AOEEMPScript script = g.GetComponent<AOEEMPScript>();
		script.player = this;
		
		// send the prefab to other player
		if (Network.isClient || Network.isServer)
		{
			if (MainScript.IsNetworkedGame() && this.networkView != null)
			{
				base.networkView.RPC("rpc_emp_prefab", RPCMode.Others, new object[] { g.transform.position });
			}
		}
	}

	[RPC]
	void rpc_emp_prefab(Vector3 pos)
	{
		GameObject g = (GameObject)Instantiate(Resources.Load("AOEEMPPrefab"), pos, this.transform.rotation);
		AOEEMPScript script = g.GetComponent<AOEEMPScript>();
		script.isRemote = true;
	}

	/// <summary>
	/// Spell 3 Alliance
	/// </summary>
	/// <param name="loc"></param>
	private void AOEBlast(Vector3 loc)
	{
		// Alliance blast is mirrored through rpc_nuke_prefab; castSpell counts this cast in
		// nukesCount.
		GameObject g = (GameObject)Instantiate(Resources.Load("AOEBlastPrefab"), loc, this.transform.rotation);
		AOEBlastScript script = g.GetComponent<AOEBlastScript>();
		script.player = this;
		
		// send the prefab to other player
		if (Network.isClient || Network.isServer)
		{
			if (MainScript.IsNetworkedGame() && this.networkView != null)
			{
				base.networkView.RPC("rpc_nuke_prefab", RPCMode.Others, new object[] { g.transform.position });
			}
		}
	}

	[RPC]
	void rpc_nuke_prefab(Vector3 pos)
	{
		GameObject g = (GameObject)Instantiate(Resources.Load("AOEBlastPrefab"), pos, this.transform.rotation);
		AOEBlastScript script = g.GetComponent<AOEBlastScript>();
		script.isRemote = true;
	}

	/// <summary>
	/// Spell 1 Pirate
	/// </summary>
	/// <param name="loc"></param>
	private void AOEBerserk(Vector3 loc)
	{
		// Pirate berserk is mirrored through rpc_berserk_prefab.
		GameObject g = (GameObject)Instantiate(Resources.Load("AOEBerserkPrefab"), loc, this.transform.rotation);
		AOEBerserkScript script = g.GetComponent<AOEBerserkScript>();
		script.player = this;
		
		// send the prefab to other player
		if (Network.isClient || Network.isServer)
		{
			if (MainScript.IsNetworkedGame() && this.networkView != null)
			{
				base.networkView.RPC("rpc_berserk_prefab", RPCMode.Others, new object[] { g.transform.position });
			}
		}
	}

	[RPC]
	void rpc_berserk_prefab(Vector3 pos)
	{
		GameObject g = (GameObject)Instantiate(Resources.Load("AOEBerserkPrefab"), pos, this.transform.rotation);
		AOEBerserkScript script = g.GetComponent<AOEBerserkScript>();
		script.isRemote = true;
	}

	/// <summary>
	/// Spell 2 pirate
	/// </summary>
	/// <param name="loc"></param>
	private void AOEDread(Vector3 loc)
	{
		// Pirate dread is mirrored through rpc_dread_prefab.
		GameObject g = (GameObject)Instantiate(Resources.Load("AOEDreadPrefab"), loc, this.transform.rotation);
		AOEDreadScript script = g.GetComponent<AOEDreadScript>();
		script.player = this;
		
		// send the prefab to other player
		if (Network.isClient || Network.isServer)
		{
			if (MainScript.IsNetworkedGame() && this.networkView != null)
			{
				base.networkView.RPC("rpc_dread_prefab", RPCMode.Others, new object[] { g.transform.position });
			}
		}
	}

	[RPC]
	void rpc_dread_prefab(Vector3 pos)
	{
		GameObject g = (GameObject)Instantiate(Resources.Load("AOEDreadPrefab"), pos, this.transform.rotation);
		AOEDreadScript script = g.GetComponent<AOEDreadScript>();
		script.isRemote = true;
	}

	/// <summary>
	/// Spell 3 Pirate
	/// </summary>
	/// <param name="loc"></param>
	private void AOEMutiny(Vector3 loc)
	{
		// Pirate mutiny is mirrored through rpc_mutiny_prefab.
		GameObject g = (GameObject)Instantiate(Resources.Load("AOEMutinyPrefab"), loc, this.transform.rotation);
		AOEMutinyScript script = g.GetComponent<AOEMutinyScript>();
		script.player = this;
		
		// send the prefab to other player
		if (Network.isClient || Network.isServer)
		{
			if (MainScript.IsNetworkedGame() && this.networkView != null)
			{
				base.networkView.RPC("rpc_mutiny_prefab", RPCMode.Others, new object[] { g.transform.position });
			}
		}
	}

	[RPC]
	void rpc_mutiny_prefab(Vector3 pos)
	{
		GameObject g = (GameObject)Instantiate(Resources.Load("AOEMutinyPrefab"), pos, this.transform.rotation);
		AOEMutinyScript script = g.GetComponent<AOEMutinyScript>();
		script.isRemote = true;
	}

	/// <summary>
	/// Spell 1 Exile
	/// </summary>
	/// <param name="loc"></param>
	public void AOEGravity(Vector3 loc)
	{
		// Unlike the other spell methods, this one is public. Callers outside castSpell can
		// therefore spawn it without a cooldown or energy cost.
		GameObject g = (GameObject)Instantiate(Resources.Load("AOEGravityPrefab"), loc, this.transform.rotation);
		AOEGravityScript script = g.GetComponent<AOEGravityScript>();
		script.player = this;
		
		// send the prefab to other player
		if (Network.isClient || Network.isServer)
		{
			if (MainScript.IsNetworkedGame() && this.networkView != null)
			{
				base.networkView.RPC("rpc_gravity_prefab", RPCMode.Others, new object[] { g.transform.position });
			}
		}
	}

	[RPC]
	void rpc_gravity_prefab(Vector3 pos)
	{
		GameObject g = (GameObject)Instantiate(Resources.Load("AOEGravityPrefab"), pos, this.transform.rotation);
		AOEGravityScript script = g.GetComponent<AOEGravityScript>();
		script.isRemote = true;
	}

	/// <summary>
	/// SPell 2 Exile
	/// </summary>
	/// <param name="loc"></param>
	private void AOELastStand(Vector3 loc)
	{
		// Exile last stand is mirrored through rpc_laststand_prefab.
		GameObject g = (GameObject)Instantiate(Resources.Load("AOELastStandPrefab"), loc, this.transform.rotation);
		AOELastStandScript script = g.GetComponent<AOELastStandScript>();
		script.player = this;
		
		// send the prefab to other player
		if (Network.isClient || Network.isServer)
		{
			if (MainScript.IsNetworkedGame() && this.networkView != null)
			{
				base.networkView.RPC("rpc_laststand_prefab", RPCMode.Others, new object[] { g.transform.position });
			}
		}
	}

	[RPC]
	void rpc_laststand_prefab(Vector3 pos)
	{
		GameObject g = (GameObject)Instantiate(Resources.Load("AOELastStandPrefab"), pos, this.transform.rotation);
		AOELastStandScript script = g.GetComponent<AOELastStandScript>();
		script.isRemote = true;
	}

	/// <summary>
	/// Napalm Ability for Player
	/// </summary>
	/// <param name="loc"></param>
	private void AOENapalm(Vector3 loc)
	{
		// Exile napalm is mirrored through rpc_napalm_prefab.
		GameObject g = (GameObject)Instantiate(Resources.Load("AOENapalmPrefab"), loc, this.transform.rotation);
		AOENapalmScript script = g.GetComponent<AOENapalmScript>();
		script.player = this;
		
		// send the prefab to other player
		if (Network.isClient || Network.isServer)
		{
			if (MainScript.IsNetworkedGame() && this.networkView != null)
			{
				base.networkView.RPC("rpc_napalm_prefab", RPCMode.Others, new object[] { g.transform.position });
			}
		}
	}

	[RPC]
	void rpc_napalm_prefab(Vector3 pos)
	{
		GameObject g = (GameObject)Instantiate(Resources.Load("AOENapalmPrefab"), pos, this.transform.rotation);
		AOENapalmScript script = g.GetComponent<AOENapalmScript>();
		script.isRemote = true;
	}

	/// <summary>
	/// Sets the weapon rank of the skill.
	/// </summary>
	/// <param name="skill"></param>
	/// <param name="rank"></param>
	private void UpdateRank(skill skill, int rank)
	{
		// Writes the weapon rank directly, with no cap or timer. Hull ranks are not touched.
		ranks[(int)skill] = rank;
	}
	
	/// <summary>
	/// Returns the number of metal it will cost to upgrade the skill from the given rank.
	/// </summary>
	/// <returns></returns>
	public int GetUpgradeCost(skill skill, int rank)
	{
		// Cost to go from rank to rank + 1: column 2, plus column 3 for each rank above 1. For
		// example, an alliance bomber at rank 3 costs 40 + 20 × 2 = 80 before discounts.
		int ret = 0;
		if (alliance || isCrazySkill(skill, 0))
		{
			ret = allianceUpgradeCosts[(int)skill][2] + allianceUpgradeCosts[(int)skill][3] * (rank - 1);
		}
		if (pirate || isCrazySkill(skill, 1))
		{
			ret = pirateUpgradeCosts[(int)skill][2] + pirateUpgradeCosts[(int)skill][3] * (rank - 1);
		}
		if (exile || isCrazySkill(skill, 2))
		{
			ret = exileUpgradeCosts[(int)skill][2] + exileUpgradeCosts[(int)skill][3] * (rank - 1);
		}
		
		//Perk discount
		if (playerNumber == 1 || Network.isClient)
		{
			//discount for upgrade perk
			if (PlayerStats.getPerk(PlayerStats.perk.UPGRADE_COST) == 1)//green
			{
				// Applies to player 1 or the networked client. The perk levels are distinct
				// values, so at most one of the three discounts applies.
				ret = ret + 2 * -1;//Discount by 2
			}
			if (PlayerStats.getPerk(PlayerStats.perk.UPGRADE_COST) == 2)//blue
			{
				ret = ret + 3 * -1;//Discount by 3
			}
			if (PlayerStats.getPerk(PlayerStats.perk.UPGRADE_COST) == 3)//purple
			{
				ret = ret + 5 * -1;//Discount by 5
			}
		}

		//Difficulty
		if (getDifficulty() == 1)
		{
			// Same AI difficulty discount as GetSpellCost.
			ret = ret - 3;
		}
		if (getDifficulty() == 2)
		{
			ret = ret - 5;
		}
		
		return ret;
	}
	
	public bool CanUpgrade(skill skill, bool hull = false)
	{
		// The cost is taken at the current rank, so it is the price of the next step on that
		// track.
		int curRank = GetRank(skill, hull);
		int cost = GetUpgradeCost(skill, curRank);
		bool ret = false;
		
		// Allowed only below the cap (rank 4 or less with RANK_CAP 5), with enough metal (an exact
		// match is enough), and with no job already running on that track.
		if (curRank <= (RANK_CAP-1) && metal >= cost && GetUpgradeTimer(skill, hull) == -1)
		{
			ret = true;
		}
		return ret;
	}
	
	/// <summary>
	/// Returns the current rank of the skill and hull
	/// </summary>
	/// <param name="skill"></param>
	/// <param name="hull"></param>
	/// <returns></returns>
	public int GetRank(skill skill, bool hull = false)
	{
		if (hull)
		{
			return hullRanks[(int)skill];
		}
		else
		{
			return ranks[(int)skill];
		}
	}
	
	/// <summary>
	/// Returns the number of unlocks/mission completions required to unlock the specified skill
	/// </summary>
	/// <param name="skill"></param>
	/// <returns></returns>
	public int GetRequiredUnlocks(skill skill)
	{
		// Reads column 1 of the faction's table; in crazy mode the skill's own faction decides. A
		// later matching branch overwrites an earlier one.
		int ret = 0;
		if (alliance || isCrazySkill(skill, 0))
		{
			ret = allianceUpgradeCosts[(int)skill][1];
		}
		if (pirate || isCrazySkill(skill, 1))
		{
			ret = pirateUpgradeCosts[(int)skill][1];
		}
		if (exile || isCrazySkill(skill, 2))
		{
			ret = exileUpgradeCosts[(int)skill][1];
		}
		return ret;
	}
	
	public int GetNumUnlockedShips()
	{
		int ret = 0;
		// Ship plans are indexes 0–6. With the default plans this counts Miner and Fighter, giving
		// 2.
		for (int i = 0; i < 7; i++)
		{
			if (plans[i])
			{
				ret++;
			}
		}
		return ret;
	}
	
	public int GetNumUnlockedAbilities()
	{
		int ret = 0;
		// Ability plans are indexes 7–9. By default only Ability1 is set, giving 1.
		for (int i = 7; i < 10; i++)
		{
			if (plans[i])
			{
				ret++;
			}
		}
		return ret;
	}
	
	internal bool OwnsSkill(skill skill)
	{
		// A skill counts as owned only when it is both enabled in the starting menu and unlocked.
		if (!IsSkillEnabled(skill))
		{
			return false;
		}
		return plans[(int)skill];
	}
	
	internal bool IsSkillEnabled(skill skill)
	{
		return enabledPlans[(int)skill];
	}
	
	internal bool PurchaseSkill(skill skill)
	{
		// The delay comes from column 4: 10000 becomes 10 s after scaling by 0.001. Metal is taken
		// when the job starts, and the plan unlocks when ProcessUpgradeTimers sees the weapon
		// timer expire.
		if (CanPurchase(skill))
		{
			int useTime = GetPurchaseDelay(skill);
			// The weapon timer doubles as the purchase timer, so a busy weapon slot blocks a
			// purchase.
			if (GetUpgradeTimer(skill, false) == -1)
			{
				WeaponUpgradeTimers[(int)skill] = Time.time + useTime * .001f;
				metal = metal - PurchasePrice(skill);
				
				return true;
			}
		}
		return false;
	}
	
	public bool IsPurchasing(skill skill, bool hull = false)
	{
		// A running timer on a skill that is not yet owned means a purchase is in progress. For an
		// owned skill, a running timer is an upgrade.
		if(!OwnsSkill(skill) && GetUpgradeTimer(skill, hull) != -1)
		{
			return true;
		}
		return false;
	}
	
	public bool CanPurchase(skill skill)
	{
		if(IsPurchasing(skill))
		{
			return false;
		}
		if(OwnsSkill(skill))
		{
			return false;
		}
		// Requires strictly more metal than the price, whereas CanUpgrade accepts an exact match.
		if (metal > PurchasePrice(skill))
		{
			return true;
		}
		return false;
	}
	
	public int PurchasePrice(skill skill)
	{
		// Reads column 0. The rows for Miner, Fighter and Ability1 hold 0 in every table.
		int ret = 0;
		if (alliance || isCrazySkill(skill, 0))
		{
			ret = allianceUpgradeCosts[(int)skill][0];
		}
		if (pirate || isCrazySkill(skill, 1))
		{
			ret = pirateUpgradeCosts[(int)skill][0];
		}
		if (exile || isCrazySkill(skill, 2))
		{
			ret = exileUpgradeCosts[(int)skill][0];
		}


		// The purchase discount checks only playerNumber == 1, whereas GetUpgradeCost also
		// includes the networked client.
		if (playerNumber == 1)
		{
			//discount for upgrade perk
			if (PlayerStats.getPerk(PlayerStats.perk.UPGRADE_COST) == 1)//green
			{
				ret = ret + 2 * -1;//Discount by 2
			}
			if (PlayerStats.getPerk(PlayerStats.perk.UPGRADE_COST) == 2)//blue
			{
				ret = ret + 3 * -1;//Discount by 3
			}
			if (PlayerStats.getPerk(PlayerStats.perk.UPGRADE_COST) == 3)//purple
			{
				ret = ret + 5 * -1;//Discount by 5
			}
		}
		// Same AI difficulty discount as the other price methods.
		if (getDifficulty() == 1)
		{
			ret = ret - 3;
		}
		if (getDifficulty() == 2)
		{
			ret = ret - 5;
		}

		return ret;
	}
	
	public int GetPurchaseDelay(skill skill)
	{
		// Returns column 4 as stored, in thousandths of a second; PurchaseSkill scales it by
		// 0.001.
		int ret = 0;
		if (alliance || isCrazySkill(skill, 0))
		{
			ret = allianceUpgradeCosts[(int)skill][4];
		}
		if (pirate || isCrazySkill(skill, 1))
		{
			ret = pirateUpgradeCosts[(int)skill][4];
		}
		if (exile || isCrazySkill(skill, 2))
		{
			ret = exileUpgradeCosts[(int)skill][4];
		}
		return ret;
	}
	
	public int GetUpgradeDelay(skill skill, int rank)
	{
		// Column 4 plus column 5 for each current rank. Rank 1 gives 10000 + 7000 = 17000, which
		// is 17 s; rank 4 gives 38000, which is 38 s.
		int ret = 0;
		if (alliance || isCrazySkill(skill, 0))
		{
			ret = allianceUpgradeCosts[(int)skill][4] + allianceUpgradeCosts[(int)skill][5] * rank;
		}
		if (pirate || isCrazySkill(skill, 1))
		{
			ret = pirateUpgradeCosts[(int)skill][4] + pirateUpgradeCosts[(int)skill][5] * rank;
		}
		if (exile || isCrazySkill(skill, 2))
		{
			ret = exileUpgradeCosts[(int)skill][4] + exileUpgradeCosts[(int)skill][5] * rank;
		}
		return ret;
	}
	
	public bool StartUpgrade(skill skill, bool hull = false)
	{
		// Refused while the plan's purchase is running, at the cap, when the plan is not owned, or
		// when CanUpgrade says no. CanUpgrade repeats the cap and timer checks.
		if(IsPurchasing(skill))
		{
			return false;
		}
		int curRank = GetRank(skill, hull);
		if(curRank >= RANK_CAP)
		{
			return false;
		}
		if (!OwnsSkill(skill))
		{
			return false;
		}
		if (!CanUpgrade(skill, hull))
		{
			return false;
		}
		// The delay and the cost both use the rank before the upgrade.
		int useTime = GetUpgradeDelay(skill, curRank);
		if (GetUpgradeTimer(skill, hull) == -1)
		{
			if (hull)
			{
				// Stores the absolute completion time, which ProcessUpgradeTimers compares with
				// Time.time every frame.
				HullUpgradeTimers[(int)skill] = Time.time + useTime * .001f;
			}
			else
			{
				WeaponUpgradeTimers[(int)skill] = Time.time + useTime * .001f;
			}
			metal = metal - GetUpgradeCost(skill, curRank);

			return true;
		}
		return false;
	}

	
	/// <summary>
	/// 
	/// </summary>
	/// <param name="skill"></param>
	/// <param name="hull"></param>
	/// <returns>Returns the time at which the upgrade completes (returns -1 if not currently upgrading)</returns>
	public float GetUpgradeTimer(skill skill, bool hull = false)
	{
		if (hull)
		{
			return HullUpgradeTimers[(int)skill];
		}
		else
		{
			return WeaponUpgradeTimers[(int)skill];
		}
	}
	
	//---------------------------------------------------------------------------------------------------------
	/// <summary>
	/// returns the difficulty setting for the computer controlled opponent
	/// </summary>
	/// <returns>the difficulty</returns>
	public int getDifficulty()
	{
		// Returns -1 for these seats, so every difficulty branch stays off, since callers test
		// only for 1 and 2.
		if (playerNumber == 1 || MainScript.IsNetworkedGame())
		{
			return -1;
		}
		return difficulty;
	}
	
	internal PlayerScript.skill GetAbilityByInt(int i)
	{
		// Indexes outside 0–2, including -1, fall back to Ability1.
		if (i == 0)
		{
			return PlayerScript.skill.Ability1;
		}
		if (i == 1)
		{
			return PlayerScript.skill.Ability2;
		}
		if (i == 2)
		{
			return PlayerScript.skill.Ability3;
		}
		else
		{
			return PlayerScript.skill.Ability1;
		}
	}
	
	internal PlayerScript.skill GetShipSkillByInt(int i)
	{
		// Reverses the enum's ship values 1–6. Both 0 and any other value map to Miner.
		if (i == 1)
		{
			return PlayerScript.skill.Fighter;
		}
		if (i == 2)
		{
			return PlayerScript.skill.Bomber;
		}
		if (i == 3)
		{
			return PlayerScript.skill.DefensiveSupport;
		}
		if (i == 4)
		{
			return PlayerScript.skill.OffensiveSupport;
		}
		if (i == 5)
		{
			return PlayerScript.skill.Aoe;
		}
		if (i == 6)
		{
			return PlayerScript.skill.Big;
		}
		else
		{
			return PlayerScript.skill.Miner;
		}
	}
	
	public skill GetHighestTierShip()
	{
		// Checks from Big down to Fighter in enum order. It falls back to Miner even when Miner is
		// not owned.
		if (OwnsSkill(skill.Big))
		{
			return skill.Big;
		}
		if (OwnsSkill(skill.Aoe))
		{
			return skill.Aoe;
		}
		if (OwnsSkill(skill.OffensiveSupport))
		{
			return skill.OffensiveSupport;
		}
		if (OwnsSkill(skill.DefensiveSupport))
		{
			return skill.DefensiveSupport;
		}
		if (OwnsSkill(skill.Bomber))
		{
			return skill.Bomber;
		}
		if (OwnsSkill(skill.Fighter))
		{
			return skill.Fighter;
		}
		else
		{
			return skill.Miner;
		}
	}

	public static string GetFactionName(ShipScript.Faction faction)
	{
		// Unrecognised factions fall back to Alliance.
		if (faction == ShipScript.Faction.ALLIANCE)
		{
			return "Alliance";
		}
		if (faction == ShipScript.Faction.PIRATES)
		{
			return "Pirate";
		}
		if (faction == ShipScript.Faction.EXILES)
		{
			return "Exile";
		}
		else
		{
			return "Alliance";
		}
	}
	
	public string GetFactionName(skill skill = skill.Mothership)
	{
		// Builds prefab names such as PirateFighter. Returns null when no flag matches and the
		// skill has no crazy faction.
		if (alliance || isCrazySkill(skill, 0))
		{
			return "Alliance";
		}
		if (pirate || isCrazySkill(skill, 1))
		{
			return "Pirate";
		}
		if (exile || isCrazySkill(skill, 2))
		{
			return "Exile";
		}
		else
		{
			return null;
		}
	}
	
	public ShipScript.Faction GetFaction(skill skill = skill.Mothership)
	{
		// Same order of checks as GetFactionName, but it falls back to ALLIANCE with a printed
		// warning instead of returning null. GetPrice, the spell costs and the cooldown lookups
		// use it to index per-faction tables.
		if (alliance || isCrazySkill(skill, 0))
		{
			return ShipScript.Faction.ALLIANCE;
		}
		if (pirate || isCrazySkill(skill, 1))
		{
			return ShipScript.Faction.PIRATES;
		}
		if (exile || isCrazySkill(skill, 2))
		{
			return ShipScript.Faction.EXILES;
		}
		else
		{
			print("WARNING: WE DEFAULTED TO ALLIANCE");
			return ShipScript.Faction.ALLIANCE;
		}
	}
	
	public static string GetShipName(skill skill, ShipScript.Faction faction)
	{
		// Miner has one name in every faction. Other combinations return a display name or reach
		// the throw below.
		if (skill == skill.Miner)
		{
			return "Miner";
		}
		
		//alliance
		if (faction == ShipScript.Faction.ALLIANCE)
		{
			if (skill == skill.Fighter)
			{
				return "Fighter";
			}
			if (skill == skill.Bomber)
			{
				return "Artillery";
			}
			if (skill == skill.DefensiveSupport)
			{
				return "Vanguard";
			}
			if (skill == skill.OffensiveSupport)
			{
				return "Tractor";
			}
			if (skill == skill.Aoe)
			{
				return "Hurricane";
			}
			if (skill == skill.Big)
			{
				return "Starship";
			}
			if (skill == skill.Ability1)
			{
				return "Repair";
			}
			if (skill == skill.Ability2)
			{
				return "EMP";
			}
			if (skill == skill.Ability3)
			{
				return "Nuke";
			}
		}
		if (faction == ShipScript.Faction.PIRATES)
		{
			if (skill == skill.Fighter)
			{
				return "Dragon";
			}
			if (skill == skill.Bomber)
			{
				return "Bombardier";
			}
			if (skill == skill.DefensiveSupport)
			{
				return "Medic";
			}
			if (skill == skill.OffensiveSupport)
			{
				return "Sapper";
			}
			if (skill == skill.Aoe)
			{
				return "Bane";
			}
			if (skill == skill.Big)
			{
				return "Carrier";
			}
			if (skill == skill.Ability1)
			{
				return "High Voltage";
			}
			if (skill == skill.Ability2)
			{
				return "Dread";
			}
			if (skill == skill.Ability3)
			{
				return "Assimilate";
			}
		}
		if (faction == ShipScript.Faction.EXILES)
		{
			if (skill == skill.Fighter)
			{
				return "Bogey";
			}
			if (skill == skill.Bomber)
			{
				return "Rocketeer";
			}
			if (skill == skill.DefensiveSupport)
			{
				return "Deceiver";
			}
			if (skill == skill.OffensiveSupport)
			{
				return "Inhibitor";
			}
			if (skill == skill.Aoe)
			{
				return "Tempest";
			}
			if (skill == skill.Big)
			{
				return "Frigate";
			}
			if (skill == skill.Ability1)
			{
				return "Maelstrom";
			}
			if (skill == skill.Ability2)
			{
				return "Last Stand";
			}
			if (skill == skill.Ability3)
			{
				return "Napalm";
			}
		}
		// Reached for NULL, for Mothership, or for an unknown faction. The skill is printed and an
		// ArgumentOutOfRangeException is thrown, so callers must pass a ship or ability skill.
		print(skill.ToString());
		throw new System.ArgumentOutOfRangeException("skill");
	}
	
	internal static string GetDescription(skill skill, ShipScript.Faction faction)
	{
		// Same shape as GetShipName: fixed text for Miner, text per faction for the rest, and an
		// exception for anything else.
		if (skill == skill.Miner)
		{
			return "Collects resources from nearby mineral fields. (Limit 10)";
		}
		
		//alliance
		if (faction == ShipScript.Faction.ALLIANCE)
		{
			if (skill == skill.Fighter)
			{
				return "Equipped with a high powered single target laser.";
			}
			if (skill == skill.Bomber)
			{
				return "Long range bomber that deals splash damage.";
			}
			if (skill == skill.DefensiveSupport)
			{
				return "Shields friendly targets, reducing incoming damage.";
			}
			if (skill == skill.OffensiveSupport)
			{
				return "Disables an enemy ship and tows it back to the mothership.";
			}
			if (skill == skill.Aoe)
			{
				return "Fires a bolt of electricity that hits multiple targets.";
			}
			if (skill == skill.Big)
			{
				return "Long range starship that deals heavy splash damage.";
			}
			if (skill == skill.Ability1)
			{
				return "Repairs all friendly ships in an area.";
			}
			if (skill == skill.Ability2)
			{
				return "Temporarily disables all enemy ships in an area.";
			}
			if (skill == skill.Ability3)
			{
				return "Large explosion that deals damage to all enemies caught in the blastwave.";
			}
		}
		if (faction == ShipScript.Faction.PIRATES)
		{
			if (skill == skill.Fighter)
			{
				return "Short range fighter that fires a heatwave capable of hitting multiple targets.";
			}
			if (skill == skill.Bomber)
			{
				return "Long range bomber that fires a targeted missile.";
			}
			if (skill == skill.DefensiveSupport)
			{
				return "Saps energy from enemy ships and distributes it to nearby friendly ships.";
			}
			if (skill == skill.OffensiveSupport)
			{
				return "Charges an enemy and denotates on impact, dealing heavy damage.";
			}
			if (skill == skill.Aoe)
			{
				return "Fires a chemical bomb, creating a hazardous puddle on impact.";
			}
			if (skill == skill.Big)
			{
				return "Deploys a set of small ships capable of shredding the enemy.";
			}
			if (skill == skill.Ability1)
			{
				return "Supplies a jolt of power, increasing attack speed of friendly ships in an area.";
			}
			if (skill == skill.Ability2)
			{
				return "Devastates enemy morale in an area, weakening their defenses.";
			}
			if (skill == skill.Ability3)
			{
				return "Shatters the will of an enemy ship's crew, coercing them to join your cause.";
			}
		}
		if (faction == ShipScript.Faction.EXILES)
		{
			if (skill == skill.Fighter)
			{
				return "Short ranged fighter equipped with a powerful minigun.";
			}
			if (skill == skill.Bomber)
			{
				return "Long-ranged railgunner capable of piercing through ships.";
			}
			if (skill == skill.DefensiveSupport)
			{
				return "Creates clones of friendly ships to serve as cannon fodder.";
			}
			if (skill == skill.OffensiveSupport)
			{
				return "Periodically fires an EMP, disabling enemy ships.";
			}
			if (skill == skill.Aoe)
			{
				return "Fires a deadly static pulse field.";
			}
			if (skill == skill.Big)
			{
				return "Starship armed with a powerful railgun that can push back enemies.";
			}
			if (skill == skill.Ability1)
			{
				return "Creates a gravity well that pulls enemies into its vortex.";
			}
			if (skill == skill.Ability2)
			{
				return "Reduces incoming damage and prevents death in an area.";
			}
			if (skill == skill.Ability3)
			{
				return "Creates a wall of flame that stretches across the battlefield.";
			}
		}
		print(skill.ToString());
		throw new System.ArgumentOutOfRangeException("skill");
	}
	
	internal static string GetWeaponUpgradeText(skill skill, ShipScript.Faction faction)
	{
		// Miner and the three abilities have no weapon text and return an empty string; ships get
		// text per faction.
		if (skill == skill.Miner)
		{
			return string.Empty;
		}
		if (skill == skill.Ability1)
		{
			return string.Empty;
		}
		if (skill == skill.Ability2)
		{
			return string.Empty;
		}
		if (skill == skill.Ability3)
		{
			return string.Empty;
		}
		
		//alliance
		if (faction == ShipScript.Faction.ALLIANCE)
		{
			if (skill == skill.Fighter)
			{
				return "Weapon upgrades increase weapon damage.";
			}
			if (skill == skill.Bomber)
			{
				return "Weapon upgrades increase bullet speed, damage, and splash radius.";
			}
			if (skill == skill.DefensiveSupport)
			{
				return "Weapon upgrades increase the damage reduction provided by the shield.";
			}
			if (skill == skill.OffensiveSupport)
			{
				return "Weapon upgrades increase the movement speed of the Tractor ship while towing.";
			}
			if (skill == skill.Aoe)
			{
				return "Weapon upgrades increases the damage dealt and the number of targets hit.";
			}
			if (skill == skill.Big)
			{
				return "Weapon upgrades increase impact and splash damage.";
			}
		}
		if (faction == ShipScript.Faction.PIRATES)
		{
			if (skill == skill.Fighter)
			{
				return "Weapon upgrades increase weapon damage.";
			}
			if (skill == skill.Bomber)
			{
				return "Weapon upgrades increase damage and splash radius.";
			}
			if (skill == skill.DefensiveSupport)
			{
				return "Weapon upgrades increase damage and amount of life drained.";
			}
			if (skill == skill.OffensiveSupport)
			{
				return "Weapon upgrades increase explosion damage.";
			}
			if (skill == skill.Aoe)
			{
				return "Weapon upgrades increase explosion and poison damage.";
			}
			if (skill == skill.Big)
			{
				return "Weapon upgrades increase weapon damage of the deployed ships.";
			}
		}
		if (faction == ShipScript.Faction.EXILES)
		{
			if (skill == skill.Fighter)
			{
				return "Weapon upgrades increase weapon damage.";
			}
			if (skill == skill.Bomber)
			{
				return "Weapon upgrades increase explosion damage.";
			}
			if (skill == skill.DefensiveSupport)
			{
				return "Weapon upgrades increase the clones' durability.";
			}
			if (skill == skill.OffensiveSupport)
			{
				return "Weapon upgrades increase the EMP's radius and duration.";
			}
			if (skill == skill.Aoe)
			{
				return "Weapon upgrades increase the radius and frequency of the static shocks.";
			}
			if (skill == skill.Big)
			{
				return "Weapon upgrades increase weapon damage and knockback distance.";
			}
		}
		// Throws for NULL, for Mothership or for an unknown faction, as GetShipName does.
		print(skill.ToString());
		throw new System.ArgumentOutOfRangeException("skill");
	}
	
	internal static string GetHullUpgradeText(skill skill, ShipScript.Faction faction)
	{
		// Never throws. Anything other than Miner or an ability gets the generic hull sentence,
		// NULL and Mothership included.
		if (skill == skill.Miner)
		{
			return string.Empty;
		}
		if (skill == skill.Ability1)
		{
			return string.Empty;
		}
		if (skill == skill.Ability2)
		{
			return string.Empty;
		}
		if (skill == skill.Ability3)
		{
			return string.Empty;
		}

		return "Hull upgrades increase the ship's durability.";
	}
	
	/// <summary>
	/// Makes the specified plan available for purchase on the starting screen. If togglePlan is false, the player's current plans are not modified.
	/// </summary>
	/// <param name="skill"></param>
	/// <param name="togglePlan"></param>
	internal void EnableSkill(skill skill, bool togglePlan = true)
	{
		// With togglePlan false only the menu flag changes. OwnsSkill then stays false until the
		// plan is unlocked some other way, such as a finished purchase.
		if(togglePlan)
		{
			plans[(int)skill] = true;
		}
		enabledPlans[(int)skill] = true;
	}
	
	
	//---------------------------------------------------------------------------------------------------------
	/// <summary>
	/// method for setting a new ship's startup health
	/// </summary>
	/// <param name="factor"></param>
	internal void OverrideHealth(float factor, skill s)
	{
		// Skills without a case, such as the abilities and Mothership, are ignored. A factor of 0
		// switches the override off, because the Create methods apply only factors above 0.
		switch (s)
		{
		case PlayerScript.skill.Miner:
			overrideMinerHealth = factor;
			break;
		case PlayerScript.skill.Fighter:
			overrideFighterHealth = factor;
			break;
		case PlayerScript.skill.Bomber:
			overrideBomberHealth = factor;
			break;
		case PlayerScript.skill.Aoe:
			overrideAOEHealth = factor;
			break;
		case PlayerScript.skill.DefensiveSupport:
			overrideDSHealth = factor;
			break;
		case PlayerScript.skill.OffensiveSupport:
			overrideOSHealth = factor;
			break;
		case PlayerScript.skill.Big:
			overrideBigHealth = factor;
			break;
		}
	}
	
	//---------------------------------------------------------------------------------------------------------
	/// <summary>
	/// method for setting a new ship's startup attack power
	/// </summary>
	/// <param name="factor"></param>
	/// <param name="s"></param>
	internal void OverridePower(float factor, skill s)
	{
		// Miner has no power override. The Create methods apply the factor to different stats by
		// faction, for example shieldBoost for the alliance defensive ship and stunTime for the
		// exile inhibitor.
		switch (s)
		{
		case PlayerScript.skill.Fighter:
			overrideFighterPower = factor;
			break;
		case PlayerScript.skill.Bomber:
			overrideBomberPower = factor;
			break;
		case PlayerScript.skill.Aoe:
			overrideAOEPower = factor;
			break;
		case PlayerScript.skill.DefensiveSupport:
			overrideDSPower = factor;
			break;
		case PlayerScript.skill.OffensiveSupport:
			overrideOSPower = factor;
			break;
		case PlayerScript.skill.Big:
			overrideBigPower = factor;
			break;
		}
	}
	
	//---------------------------------------------------------------------------------------------------------
	/// <summary>
	/// create a stationary turret for exile player
	/// </summary>
	/// <param name="position"></param>
	internal void CreateLightningTurret(Vector3 position)
	{
		// Spawns locally with no cost or cooldown. The turret uses the LaserShipScript component
		// with drift set to 0, and is kept in both ships and turrets but not in shipCount.
		GameObject go = (GameObject)Instantiate(Resources.Load("ExileLightningTurret"), position, this.transform.rotation);
		go.name = GetFactionName(PlayerScript.skill.Mothership) + "LightningTurret(Player" + playerNumber + ")";
		LaserShipScript script = (LaserShipScript)go.GetComponent("LaserShipScript");
		script.SetPlayer(this);
		script.SetMat();
		script.drift = 0;
		ships.Add(script.shipId, script);
		turrets.Add(script);
	}
	
	//---------------------------------------------------------------------------------------------------------
	/// <summary>
	/// handle for AI buff for exiles with one player destroyed
	/// </summary>
	/// <param name="healthMod"></param>
	/// <param name="dmgMod"></param>
	public void modifyTurretStats(float healthMod, float dmgMod)
	{
		// Scales every turret in the list and resets its current health to the new maximum. For
		// example, healthMod 1.5 on a 200 maximum gives 300 maximum and 300 current.
		foreach (LaserShipScript script in turrets)
		{
			script.maxHealth *= healthMod;
			script.currentHealth = script.maxHealth;
			script.weaponPower *= dmgMod;
		}
	}
	
	//---------------------------------------------------------------------------------------------------------
	/// <summary>
	/// checks if exiles have any living turrets
	/// </summary>
	/// <returns></returns>
	public bool hasTurrets()
	{
		// An empty list returns false at once. Otherwise the method returns true at the first
		// turret whose isAlive reports true.
		if (turrets.Count == 0)
		{
			return false;
		}
		foreach (LaserShipScript t in turrets)
		{
			if (t.isAlive())
			{
				return true;
			}
		}
		return false;
	}
	
	//---------------------------------------------------------------------------------------------------------
	/// <summary>
	/// returns the number of ships caught in the pirate aoe blast and burned
	/// </summary>
	/// <returns></returns>
	public int numBurned()
	{
		// Both null and empty count as zero.
		if (burnedShips == null || burnedShips.Count <= 0)
		{
			return 0;
		}
		
		return burnedShips.Count;
	}
	
	//---------------------------------------------------------------------------------------------------------
	/// <summary>
	/// sets the droprate 
	/// </summary>
	/// <param name="rate"></param>
	internal void SetDropRate(float rate)
	{
		dropRatePercent = rate;
	}
	
	internal void SetMetalDropRate(float rate)
	{
		metalRatePercent = rate;
	}
	
	//---------------------------------------------------------------------------------------------------------
	/// <summary>
	/// gets the global drop rate for players
	/// </summary>
	/// <returns></returns>
	internal float GetDropRate()
	{
		return dropRatePercent;
	}
	
	internal float GetMetalDropRate()
	{
		return metalRatePercent;
	}
	
	public int shipsKilled = 0;
	public int shipsLost = 0;
	
	public int friendlyLeft;
	public int friendlyRight;
	
	public int enemyLeft;
	/// <summary>
	/// enemyRight enables player 2's hunt bonus in addResources once it reaches 5.
	/// </summary>
	public int enemyRight;
	
	/// <summary>
	/// Load spawns the single-player mothership and both networked motherships here. This class
	/// never assigns the value.
	/// </summary>
	public Vector3 mothershipPosition;
	
	/// <summary>
	/// Grows by the base metalStack on each addResources call; difficulty bonuses are not counted.
	/// </summary>
	public float metalTotalCollected = 0.0f;
	/// <summary>
	/// Raised once per finished unlock or upgrade on the local human seat.
	/// </summary>
	public int researchCompleted = 0;
	public int totalRepaired = 0;
	
	internal int GetShipcount()
	{
		int ret = 0;
		// Adds up the seven ship-type counters. Miners from CreateMiner, destroyers and turrets
		// are not among them.
		foreach (int i in shipCount)
		{
			ret += i;
		}
		return ret;
	}

	public int numZenithMiners()
	{
		// Returns 0 while the list has not been created.
		if (zenithMiners == null)
			return 0;

		return zenithMiners.Count;
	}

	public void setAllianceNukeCooldown(float f)
	{
		// spellCooldowns is static, so this changes the alliance third-spell cooldown for every
		// PlayerScript, both seats included.
		spellCooldowns[(int)ShipScript.Faction.ALLIANCE][2] = f;
	}

	[RPC]
	void rpc_damage(int shipId, float damage)
	{
		// Id convention shared by the network handlers: 0 and below mean no ship, 1 is the
		// mothership, and anything else is looked up in ships.
		if (shipId <= 0)
			return;
		
		// mothership
		if (shipId == 1 && mothership)
		{
			mothership.damage(damage);
		} 
		else if (ships.ContainsKey(shipId))
		{
			ShipScript target = null;
			ships.TryGetValue(shipId, out target);
			
			// The Unity truthiness check also skips entries whose object has been destroyed but is
			// still in ships.
			if (target)
			{
				target.damage(damage, true /* skip rpc */);
			}
		}
	}
	
	public void RPC_StartMining(int minerId, Vector3 nodeLocation)
	{
		// Mirrors a miner's laser onto the other peer, where the receiver sets nFiringLaser and
		// the laser's end point on its copy.
		if (this.networkView && MainScript.IsNetworkedGame())
		{
			this.networkView.RPC("rpc_start_mining", RPCMode.Others, minerId, nodeLocation);
		}
	}
	
	[RPC]
	private void rpc_start_mining(int minerId, Vector3 nodeLocation)
	{
		// Unknown ids are ignored, for example ships already removed from the table.
		if (ships.ContainsKey(minerId))
		{
			ShipScript target = null;
			ships.TryGetValue(minerId, out target);
			
			if (target)
			{
				target.nFiringLaser = true;
				target.endLaserLoc = nodeLocation;
			}
		}
	}
	
	public void RPC_StopMining(int minerId)
	{
		if (this.networkView && MainScript.IsNetworkedGame())
		{
			this.networkView.RPC("rpc_stop_mining", RPCMode.Others, minerId);
		}
	}
	
	[RPC]
	private void rpc_stop_mining(int minerId)
	{
		if (ships.ContainsKey(minerId))
		{
			ShipScript target = null;
			ships.TryGetValue(minerId, out target);
			
			if (target)
			{
				target.nFiringLaser = false;
			}
		}
	}

	internal void CallRPC(string rpcName, RPCMode mode, int shipId, float amount)
	{
		// Sends any RPC whose parameters are a ship id and an amount. The name must match a method
		// marked [RPC] on this component with that signature, such as rpc_damage.
		if (this.networkView != null && MainScript.IsNetworkedGame())
		{
			this.networkView.RPC(rpcName, mode, new object[] { shipId, amount });
		}
	}

	internal ShipScript GetTargetById(int nTargetId)
	{
		// -1 and 0 both mean no target. Ids are resolved only in this player's ships, so enemy
		// ships are looked up through enemy.GetTargetById.
		if (nTargetId == -1 || nTargetId == 0)
			return null;
		if (nTargetId == 1)
		{
			return this.mothership;
		}
		if (ships.ContainsKey(nTargetId))
		{
			ShipScript target = null;
			ships.TryGetValue(nTargetId, out target);

			if (target)
			{
				return target;
			}
		}

		return null;
	}

	void OnPlayerDisconnected(NetworkPlayer player)
	{
		// Removes the RPCs the departed player had buffered, so they are not replayed.
		Network.RemoveRPCs(player);
	}

	void OnDisconnectedFromServer(NetworkDisconnection info) //dc
	{ 
	}

	internal void remote_firerocket_poison(int shipId, int targetId, Quaternion rotation)
	{
		// The connection check and IsNetworkedGame must both pass before anything is sent.
		if (!Network.isServer && !Network.isClient)
			return;
		
		if (this.networkView && MainScript.IsNetworkedGame())
		{
			this.networkView.RPC("rpc_poison_rocket", RPCMode.Others, shipId, targetId, rotation);
		}
	}

	[RPC]
	private void rpc_poison_rocket(int shipId, int targetId, Quaternion rot)
	{
		// Runs on the receiving peer's copy of the sender's seat. The firing ship is in this
		// player's ships and the target is in the enemy's.
		if (enemy == null)
			return;
		
		ShipScript target = enemy.GetTargetById(targetId);
		if (target == null)
			return;

		// The cast assumes the id belongs to a pirate AOE ship.
		PirateAoeScript firing = (PirateAoeScript)GetTargetById(shipId);
		if (firing)
		{
			// shoot a rocket
			GameObject rocket = (GameObject)Instantiate(Resources.Load("PoisonRocketPrefab"), firing.cachedTransform.position, rot);
			RocketScript rScript = (RocketScript)rocket.GetComponent("RocketScript");
			rScript.firingShip = firing;
			rScript.firingShipNumber = firing.player.playerNumber;
			rScript.target = target;
			// The mirrored rocket's damage fields are zero. Its explode radius comes from the
			// firing ship, and poisonCloud is set.
			rScript.damage = 0;
			rScript.poisonCloud = true;
			rScript.explosionDamage = 0;
			rScript.explodeRadius = firing.explodeRadius;

			// handle impacting locally for client?
			rScript.ignoreDestroy = true;
			rScript.isRemoteRocket = true;
		}
	}

	internal void remote_firerocket(int shipId, int targetId, Vector3 pos, Quaternion rotation)
	{
		if (MainScript.IsNetworkedGame() && this.networkView)
		{
			this.networkView.RPC("rpc_rocket", RPCMode.Others, shipId, targetId, pos, rotation);
		}
	}

	[RPC]
	private void rpc_rocket(int shipId, int targetId, Vector3 pos, Quaternion rot)
	{
		if (enemy == null)
			return;

		// client's target
		ShipScript target = enemy.GetTargetById(targetId);
		if (target == null)
			return;

		// Sent over shipid == 1 network rocket
		if (shipId == 1)
		{
			// Mothership rockets spawn at the sent position. Other ships' rockets spawn at the
			// firing ship's local position, and pos is not used.
			GameObject rocket = (GameObject)Instantiate(Resources.Load("MothershipRocketPrefab"), pos, rot);
			RocketScript rScript = (RocketScript)rocket.GetComponent("RocketScript");
			rScript.firingShip = mothership;
			rScript.target = target;
			rScript.damage = 0;
			rScript.isRemoteRocket = true;
		}
		else
		{
			ShipScript firing = this.GetTargetById(shipId);
			if (firing)
			{
				// shoot a rocket
				GameObject rocket = (GameObject)Instantiate(Resources.Load("RocketPrefab"), firing.transform.position, rot);
				RocketScript rScript = (RocketScript)rocket.GetComponent("RocketScript");
				rScript.firingShip = firing;
				rScript.target = target;
				rScript.damage = 0;
				rScript.isRemoteRocket = true;
			}
		}
	}

	internal void RPC_FireBullet(string type, int shipId, Quaternion rotation)
	{
		// type is a short code; the receiver uses it to pick the firing ship's script and the
		// bullet prefab.
		if (MainScript.IsNetworkedGame() && this.networkView)
		{
			this.networkView.RPC("rpc_bullet", RPCMode.Others, type, shipId, rotation);
		}
	}
	
	
	[RPC]
	private void rpc_bullet(string type, int shipId, Quaternion rot)
	{
		// ab is the alliance bomber. The mirrored bullet copies speed and damage from the firing
		// ship, is flagged remote, and the fire sound plays at the ship.
		if (type == "ab")
		{
			BomberScript firing = (BomberScript)GetTargetById(shipId);
			if (firing)
			{
				GameObject bomberBullet =
					(GameObject)Instantiate(Resources.Load("BomberBullet"),
					                        firing.cachedTransform.position,
					                        rot);
				if (bomberBullet)
				{
					BomberBulletScript bulletScript = (BomberBulletScript)bomberBullet.GetComponent("BomberBulletScript");
					bulletScript.speed = firing.bomberBulletSpeed;
					bulletScript.damage = firing.weaponPower;
					bulletScript.firingShip = firing;

					bulletScript.isRemoteBullet = true;
					
					firing.player.main.sfxScript.Play("AllianceBomberFire", firing.cachedTransform.position);
				}
			}
		}
		// as is the alliance starship: the same bullet script with the StarshipBullet prefab and
		// the same fire sound.
		if (type == "as")
		{
			StarshipScript firing = (StarshipScript)GetTargetById(shipId);
			if (firing)
			{
				GameObject bomberBullet =
					(GameObject)Instantiate(Resources.Load("StarshipBullet"),
					                        firing.cachedTransform.position,
					                        rot);
				if (bomberBullet)
				{
					BomberBulletScript bulletScript = (BomberBulletScript)bomberBullet.GetComponent("BomberBulletScript");
					bulletScript.speed = firing.bomberBulletSpeed;
					bulletScript.damage = firing.weaponPower;
					bulletScript.firingShip = firing;
					
					bulletScript.isRemoteBullet = true;
					
					firing.player.main.sfxScript.Play("AllianceBomberFire", firing.cachedTransform.position);
				}
			}
		}
		// eb is the exile bomber, which fires two railgun shots, one from loc1 and one from loc2.
		// Both have zero damage and zero knockback.
		if (type == "eb")
		{
			ExileBomberScript firing = (ExileBomberScript)GetTargetById(shipId);
			if (firing)
			{
				GameObject pierce =
					(GameObject)Instantiate(Resources.Load("ExilesRailgunPrefab"),
					                        firing.loc1.position,
					                        rot);
				
				if (pierce)
				{
					RailgunScript pierceScript = pierce.GetComponent<RailgunScript>();
					
					if (pierceScript)
					{
						pierceScript.damage = 0;
						pierceScript.target = firing.target;
						pierceScript.firingShip = firing;
						pierceScript.speed = firing.weaponSpeed;
						pierceScript.knockBackAmount = 0;
						pierceScript.knockBackDelay = 0;

						pierceScript.isRemoteBullet = true;
					}
				}
				
				pierce =
					(GameObject)Instantiate(Resources.Load("ExilesRailgunPrefab"),
					                        firing.loc2.position,
					                        rot);
				
				if (pierce)
				{
					RailgunScript pierceScript = pierce.GetComponent<RailgunScript>();
					
					if (pierceScript)
					{
						pierceScript.damage = 0;
						pierceScript.target = firing.target;
						pierceScript.firingShip = firing;
						pierceScript.speed = firing.weaponSpeed;
						pierceScript.knockBackAmount = 0;
						pierceScript.knockBackDelay = 0;
						
						pierceScript.isRemoteBullet = true;
					}
				}
			}
		}
		// es fires the frigate's single railgun shot from its position, with zero damage and
		// knockback.
		if (type == "es")
		{
			PirateFrigateScript firing = (PirateFrigateScript)GetTargetById(shipId);
			if (firing)
			{
				GameObject pierce =
					(GameObject)Instantiate(Resources.Load("RailgunPrefab"),
					                        firing.cachedTransform.position,
					                        rot);
				if (pierce)
				{
					RailgunScript pierceScript = (RailgunScript)pierce.GetComponent("RailgunScript");
					
					if (pierceScript)
					{
						pierceScript.damage = 0;
						pierceScript.target = firing.target;
						pierceScript.firingShip = firing;
						pierceScript.speed = firing.weaponSpeed;
						pierceScript.knockBackAmount = 0;
						pierceScript.knockBackDelay = 0;

						pierceScript.isRemoteBullet = true;
					}
				}
			}
		}
		// ea fires the exile AOE shock bullet. It copies speed, radius and pulse from the firing
		// ship, with damage 0 and a timer 5 s ahead.
		if (type == "ea")
		{
			ExileAoeScript firing = (ExileAoeScript)GetTargetById(shipId);
			if (firing)
			{
				GameObject shock =
					(GameObject)Instantiate(Resources.Load("ShockBullet"),
					                        firing.cachedTransform.position,
					                        rot);
				if (shock)
				{
					ShockBulletScript shockScript = (ShockBulletScript)shock.GetComponent("ShockBulletScript");
					if (shockScript)
					{
						shockScript.speed = firing.shockBulletSpeed;
						shockScript.damage = 0;
						shockScript.shockRadius = firing.shockRadius;
						shockScript.firingShip = firing;
						shockScript.timer = Time.time + 5f;
						shockScript.shockPulse = firing.shockPulse;
					}
				}
			}
		}
	}

	internal void RPC_Chain(int firingShipId, int ship1Id, int ship2Id, int ship3Id, int ship4Id, int ship5Id)
	{
		// Sends the firing ship and up to five chained targets. Slots that hold 0 or -1 resolve to
		// no ship on the receiver.
		if (MainScript.IsNetworkedGame() && this.networkView)
		{
			this.networkView.RPC("rpc_chain", RPCMode.Others, firingShipId, ship1Id, ship2Id, ship3Id, ship4Id, ship5Id);
		}
	}

	[RPC]
	private void rpc_chain(int firingShipId, int ship1Id, int ship2Id, int ship3Id, int ship4Id, int ship5Id)
	{
		if (enemy == null)
			return;

		ShipScript firingShip = null;
		
		Vector3 lastPos = Vector3.zero;
		string markerName = "LaserMarker";
		
		// Id 1 means the mothership fired: the chain starts at its laserLoc1 and uses the exile
		// marker prefab. Any other id starts at that ship and uses the standard marker.
		if (firingShipId == 1)
		{
			markerName = "ExileLaserMarker";
			if (mothership == null)
				return;
			lastPos = mothership.laserLoc1.position;
		}
		else
		{
			firingShip = GetTargetById(firingShipId);
			if (firingShip == null)
				return;

			lastPos = firingShip.transform.position;
		}

		// Each link draws a marker from the previous hop to the next: source to ship1, ship1 to
		// ship2, and so on up to ship5. The targets are looked up in the enemy's ships.
		ShipScript ship1 = enemy.GetTargetById(ship1Id);
		if (ship1)
		{
			GameObject tempMarker = (GameObject)Instantiate(Resources.Load(markerName));
			LaserMarkerScript marker = (LaserMarkerScript)tempMarker.GetComponent("LaserMarkerScript");
			if (firingShipId == 1)
				marker.SetPositions(mothership.laserLoc1, ship1);
			else
				marker.SetPositions(firingShip, ship1);

			marker.isRemote = true;

			// The electricity sound plays once, at the chain's source, and only when the first
			// link exists.
			if (main && main.sfxScript)
			{
				main.sfxScript.Play("Electricity", lastPos);
			}
		}

		ShipScript ship2 = enemy.GetTargetById(ship2Id);
		if (ship2)
		{
			GameObject tempMarker = (GameObject)Instantiate(Resources.Load(markerName));
			LaserMarkerScript marker = (LaserMarkerScript)tempMarker.GetComponent("LaserMarkerScript");
			marker.SetPositions(ship1, ship2);

			marker.isRemote = true;
		}

		ShipScript ship3 = enemy.GetTargetById(ship3Id);
		if (ship3)
		{
			GameObject tempMarker = (GameObject)Instantiate(Resources.Load(markerName));
			LaserMarkerScript marker = (LaserMarkerScript)tempMarker.GetComponent("LaserMarkerScript");
			marker.SetPositions(ship2, ship3);

			marker.isRemote = true;
		}

		ShipScript ship4 = enemy.GetTargetById(ship4Id);
		if (ship4)
		{
			GameObject tempMarker = (GameObject)Instantiate(Resources.Load(markerName));
			LaserMarkerScript marker = (LaserMarkerScript)tempMarker.GetComponent("LaserMarkerScript");
			marker.SetPositions(ship3, ship4);

			marker.isRemote = true;
		}

		ShipScript ship5 = enemy.GetTargetById(ship5Id);
		if (ship5)
		{
			GameObject tempMarker = (GameObject)Instantiate(Resources.Load(markerName));
			LaserMarkerScript marker = (LaserMarkerScript)tempMarker.GetComponent("LaserMarkerScript");
			marker.SetPositions(ship4, ship5);

			marker.isRemote = true;
		}
	}

	internal void remote_emp(int shipId, float duration)
	{
		// The receiver looks up shipId in this player's ships, so the call must go through the
		// PlayerScript that owns the affected ship.
		if (MainScript.IsNetworkedGame() && this.networkView)
		{
			this.networkView.RPC("rpc_emp", RPCMode.Others, shipId, duration);
		}
	}

	[RPC]
	private void rpc_emp(int shipId, float duration)
	{
		ShipScript target = GetTargetById(shipId);
		if (target)
		{
			// isRemote applies the effect even where local checks would refuse it, because the
			// sender has already decided the outcome.
			target.EMPEffect(duration, isRemote: true);
		}
	}

	internal void remote_laststand(int shipId, float duration)
	{
		if (MainScript.IsNetworkedGame() && this.networkView)
		{
			this.networkView.RPC("rpc_laststand", RPCMode.Others, shipId, duration);
		}
	}

	[RPC]
	private void rpc_laststand(int shipId, float duration)
	{
		ShipScript target = GetTargetById(shipId);
		if (target)
		{
			// Mirrored last stand passes 0f as the second value and isRemote true. Berserk and
			// dread below do the same.
			target.LastStandEffect(duration, 0f, isRemote: true);
		}
	}

	internal void remote_berserk(int shipId, float duration)
	{
		if (MainScript.IsNetworkedGame() && this.networkView)
		{
			this.networkView.RPC("rpc_berserk", RPCMode.Others, shipId, duration);
		}
	}

	[RPC]
	private void rpc_berserk(int shipId, float duration)
	{
		ShipScript target = GetTargetById(shipId);
		if (target)
		{
			target.BerserkEffect(duration, 0f, isRemote: true);
		}
	}

	internal void remote_dread(int shipId, float duration)
	{
		if (MainScript.IsNetworkedGame() && this.networkView)
		{
			this.networkView.RPC("rpc_dread", RPCMode.Others, shipId, duration);
		}
	}

	[RPC]
	private void rpc_dread(int shipId, float duration)
	{
		ShipScript target = GetTargetById(shipId);
		if (target)
		{
			target.DreadEffect(duration, 0f, isRemote: true);
		}
	}

	internal void remote_mutiny(int shipId)
	{
		if (MainScript.IsNetworkedGame() && this.networkView)
		{
			this.networkView.RPC("rpc_mutiny", RPCMode.Others, shipId);
		}
	}

	[RPC]
	private void rpc_mutiny(int shipId)
	{
		ShipScript target = GetTargetById(shipId);
		if (target)
		{
			// Mirrored mutiny passes true and ignoreBigCheck false.
			target.mutiny(true, ignoreBigCheck: false);
		}
	}

	internal void remote_knockback(int shipId, float amount, float delay, Vector3 direction)
	{
		if (MainScript.IsNetworkedGame() && this.networkView)
		{
			this.networkView.RPC("rpc_knockback", RPCMode.Others, shipId, amount, delay, direction);
		}
	}
	
	[RPC]
	private void rpc_knockback(int shipId, float amount, float delay, Vector3 direction)
	{
		ShipScript target = GetTargetById(shipId);
		if (target)
		{
			// Knockback is replayed with the amount, delay and direction exactly as sent.
			target.KnockBack(amount, delay, direction);
		}
	}

	internal void remote_gravity(int shipId, int amount, float delay, Vector3 pos)
	{
		// amount is an int here, unlike the float amounts of the other effect RPCs.
		if (MainScript.IsNetworkedGame() && this.networkView)
		{
			this.networkView.RPC("rpc_gravity", RPCMode.Others, shipId, amount, delay, pos);
		}
	}

	[RPC]
	private void rpc_gravity(int shipId, int amount, float delay, Vector3 pos)
	{
		ShipScript target = GetTargetById(shipId);
		if (target)
		{
			target.Gravitate(amount, delay, pos);
		}
	}

	/// <summary>
	/// Type codes: 1 unlocks the plan, 2 raises the hull rank and 3 raises the weapon rank; i is
	/// the skill index.
	/// </summary>
	private void remote_upgrade(int i, int type)
	{
		if (MainScript.IsNetworkedGame() && this.networkView)
		{
			this.networkView.RPC("rpc_upgrade", RPCMode.Others, i, type);
		}
	}

	[RPC]
	private void rpc_upgrade(int i, int type)
	{
		// Each branch checks the index against its array's length before writing.
		if (type == 1 && i < plans.Length)
		{
			plans[i] = true;
		}
		if (type == 2 && i < hullRanks.Length)
		{
			hullRanks[i]++;
			// Remote increments are clamped to RANK_CAP, so a rank already at 5 stays at 5.
			if (hullRanks[i] > PlayerScript.RANK_CAP)
			{
				hullRanks[i] = PlayerScript.RANK_CAP;
			}
		}
		if (type == 3 && i < ranks.Length)
		{
			ranks[i]++;
			if (ranks[i] > PlayerScript.RANK_CAP)
			{
				ranks[i] = PlayerScript.RANK_CAP;
			}
		}
	}
	//---------------------------------------------------------------------------------------------------------
}
