/*
 * Runs one match between two PlayerScript opponents. It wires the two players together in Awake,
 * applies the loading screen's choices, and decides which player is local (nPlayer). Each Update
 * waits for the network handshake and the loading screen, then sets Time.timeScale for pause, warp
 * or a stalled network peer. It also runs the end-of-match score tally and PlayerStats awards once
 * a mothership is gone, and acts on the key flags that OnGUI records. OnGUI draws the HUD,
 * minimap, build and ability bar, the help, menu and research windows that fade in and out, and
 * the score screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MainScript : MonoBehaviour {
    /// <summary>
    /// Takes effect only when running in the editor and not paused offline; Update then runs the
    /// game at three times normal speed.
    /// </summary>
    public bool warpSpeed;

    public Camera mainCamera;
    /// <summary>
    /// Window sizes are read from the skin's fixed style sizes at the start of every drawn OnGUI
    /// call, so ShowHelp, ShowMenu and ShowUpgradeWindow must run after that refresh.
    /// </summary>
    private float ResearchWindowWidth;
    private float ResearchWindowHeight;
    private float MenuWindowWidth;
    private float MenuWindowHeight;
    private float HelpWindowWidth;
    private float HelpWindowHeight;
    /// <summary>
    /// Fade colour for the menu window. It is lerped toward white while open and toward clear while
    /// closed, and the window keeps being drawn until this is within 1/255 of clear on every
    /// channel.
    /// </summary>
    private Color showMenuColor = Color.clear;

    /// <summary>
    /// When set, OnGUI still records key presses so hotkeys keep working, but it returns before
    /// drawing any HUD element.
    /// </summary>
    public bool hideGUI;

    public SFXScript sfxScript;

    /// <summary>
    /// Open flags for the three overlay windows. Every path in this class that opens one of them
    /// also leaves the other two closed, and the score screen clears all three.
    /// </summary>
    public bool gShowMenuWindow;
    public bool gShowHelpWindow;
    public bool gShowResearchWindow;

    public GUIText ResearchComplete;
    /// <summary>
    /// Banner alpha: the message methods set it to 1 and Update lowers it by 0.25 per scaled
    /// second, so a banner fades out over about 4 seconds and stays frozen while paused.
    /// </summary>
    public float researchCompleteAlpha;
    public Color researchCompleteColor;

    public SettingsScript loadingScreen;

    /// <summary>
    /// Zero means the end-of-match delay has not started yet; Update fills it the first frame a
    /// mothership is found missing.
    /// </summary>
    private float endTimer;
    public bool showVictoryScreen;
    public bool showDefeatScreen;

    /// <summary>
    /// Set only in Awake for offline non-scenario games; if the loading screen has both modes set,
    /// modeClose wins and DistanceMode stays false.
    /// </summary>
    public bool CloseQuarters;
    public bool DistanceMode;

    private string scoreTime;
    /// <summary>
    /// scoreCurrent is the number shown on the score screen, moved toward scoreFinal by scoreRate
    /// points per second; scoreFinal is the target built up category by category.
    /// </summary>
    public float scoreCurrent;
    public float scoreFinal;
    /// <summary>
    /// Starting speed of the score counter; each tally stage replaces it with half that stage's
    /// score change, so every stage's score change plays out in about two seconds.
    /// </summary>
    private float scoreRate = 5;
    /// <summary>
    /// Each tally category has a displayed counter, a final value captured from nPlayer, and an
    /// Added flag that makes sure its weighted points are added to scoreFinal only once.
    /// </summary>
    private float scoreShipsKilled;
    private float scoreShipsKilledFinal;
    private bool scoreShipsKilledAdded;
    private float scoreShipsLost;
    private float scoreShipsLostFinal;
    private bool scoreShipsLostAdded;
    private float scoreResearch;
    private float scoreResearchFinal;
    private bool scoreResearchAdded;
    private float scoreResources;
    private float scoreResourcesFinal;
    private bool scoreResourcesAdded;
    public bool scoreScreen;
    public bool scoreHasBeenTotaled;

    /// <summary>
    /// nPlayer is the player this machine controls: player1 offline and on the server, player2 on a
    /// client. HUD buttons, hotkeys, research and the score all read from it.
    /// </summary>
    public PlayerScript nPlayer;
    public PlayerScript player1;
    public PlayerScript player2;

    public GUISkin skin;
    public GUISkin spySkin;

    /// <summary>
    /// Minimap icons. On a client Awake swaps the friendly and enemy pairs, so player1's units,
    /// drawn with mmFriendly, show in enemy colours there.
    /// </summary>
    public Texture2D mmFriendly;
    private Texture2D mmMothershipAlly;
    private Texture2D mmMothershipCyborg;
    private Texture2D mmMothershipExile;
    private Texture2D mmMothershipCrazy;
    public Texture2D mmMiner;
    public Texture2D mmEnemy;
    public Texture2D mmMinerEnemy;
    public Texture2D mmCamera;
    public Texture2D mmDrop;

    /// <summary>
    /// Holds destroyed drop entries found while OnGUI enumerates player1.drops, because entries
    /// cannot be removed from a list during foreach; Update removes them afterwards.
    /// </summary>
    public ArrayList dropsForRemoval;

    /// <summary>
    /// Minus one means no numbered scenario; ProcessPartsAwarding only advances scenario progress
    /// when this is zero or more.
    /// </summary>
    public int scenarioNumber = -1;
    /// <summary>
    /// Seconds left before a stalled networked game is abandoned. Update drains it while the peer
    /// is silent, refills it slowly while pings arrive, and ShowLagCounter displays it rounded.
    /// </summary>
    private float deadTime = 30;
    /// <summary>
    /// Update treats Time.time below this value as the other side still being responsive; once
    /// Time.time passes it, the game is in the idle or lag state.
    /// </summary>
    public float lastPing;
    public float lastPingDelay = 5;
    /// <summary>
    /// Handshake flags, each set once the other side's faction has arrived. Update stops returning
    /// early after they are set.
    /// </summary>
    public bool player1_remoteLoaded;
    public bool player2_remoteLoaded;

    /// <summary>
    /// Help window tabs; the tab buttons in ShowHelp keep exactly one of these four true, and the
    /// hotkey tab is the one shown first.
    /// </summary>
    private bool gHelpHotkey = true;
    private bool gHelpAlliance = false;
    private bool gHelpExiles = false;
    private bool gHelpPirates = false;

    private bool showSpyPane = true;

    /// <summary>
    /// scenarioFlag marks a scenario match. scenarioRecorded must also be true before the score
    /// screen enables exit in a scenario, and scenarioFaction picks which progress track a win
    /// advances.
    /// </summary>
    public bool scenarioFlag;
    public bool scenarioRecorded;
    public ShipScript.Faction scenarioFaction;
    public ScenarioScript scenarioScript;
    /// <summary>
    /// Guards ProcessPartsAwarding so parts and progress are saved once per match, although it is
    /// called every frame of the tally.
    /// </summary>
    private bool partsRecorded;
    private int partsEarned;
    /// <summary>
    /// Runs before any Update. It links the players, applies loading screen settings, loads shared
    /// textures and effects, and must run before OnGUI draws, because OnGUI uses the textures and
    /// the sfxScript created here.
    /// </summary>
    private void Awake() {
        // Recorded once so the end-of-match logic can tell a networked game apart even after
        // Network.Disconnect has cleared Network.isServer and isClient.
        if (Network.isClient || Network.isServer) {
            wasNetworkedGame = true;
        }

        mainCamera.backgroundColor = Color.black;
        player1.SetMain(this);
        player1.SetPlayerNumber(1);
        player2.SetMain(this);
        player2.SetPlayerNumber(2);
        // Each player points at the other; DrawSpyTile reads nPlayer.enemy to show the opponent's
        // upgrade ranks.
        player1.enemy = player2;
        player2.enemy = player1;
        nPlayer = player1;

        // Unity names a spawned prefab with a "(Clone)" suffix, so this finds the loading screen
        // carried over from the menu scene; with none found, every player keeps its scene
        // defaults.
        GameObject loadingScreenGameObject = GameObject.Find("LoadingPrefab(Clone)");
        if (loadingScreenGameObject) {
            loadingScreen = loadingScreenGameObject.GetComponent<SettingsScript>();
            // Scenario loading screens skip this block entirely, leaving faction and automation
            // setup to the scenario objects.
            if (loadingScreen && !loadingScreen.scenario) {
                // Server: player1 is the local human with the chosen factions, and remote_loaded
                // is called right away; Update keeps calling it until player2's faction arrives.
                if (Network.isServer) {
                    player1.automated = false;
                    nPlayer = player1;
                    player1.alliance = loadingScreen.alliance;
                    player1.pirate = loadingScreen.pirates;
                    player1.exile = loadingScreen.exiles;
                    player1.remote_loaded();
                } else if (Network.isClient) {
                    // Client: player2 is the local human. The minimap textures are then swapped so
                    // the client's own units use the friendly icons even though they belong to
                    // player2.
                    player2.automated = false;
                    nPlayer = player2;
                    player2.alliance = loadingScreen.alliance;
                    player2.pirate = loadingScreen.pirates;
                    player2.exile = loadingScreen.exiles;
                    player2.remote_loaded();
                    Texture2D temp = mmEnemy;
                    mmEnemy = mmFriendly;
                    mmFriendly = temp;
                    temp = mmMinerEnemy;
                    mmMinerEnemy = mmMiner;
                    mmMiner = temp;
                } else {
                    // Offline: player1 is the human with the player's faction picks, and player2
                    // is automated with the computer's faction picks and the chosen difficulty,
                    // which ProcessPartsAwarding later uses to size the reward.
                    nPlayer = player1;
                    player1.alliance = loadingScreen.alliance;
                    player1.pirate = loadingScreen.pirates;
                    player1.exile = loadingScreen.exiles;
                    player1.crazy = loadingScreen.scramble;
                    player2.alliance = loadingScreen.compAlliance;
                    player2.pirate = loadingScreen.compPirates;
                    player2.exile = loadingScreen.compExiles;
                    player2.crazy = loadingScreen.compScramble;
                    player1.automated = false;
                    player2.difficulty = loadingScreen.difficulty;
                    // Only one mode flag is set. Close-quarters mode takes priority if the loading
                    // screen has both.
                    if (loadingScreen.modeClose) {
                        CloseQuarters = true;
                    } else if (loadingScreen.modeResources) {
                        DistanceMode = true;
                    }
                }
            }
        }

        // The sound object is created at runtime from Resources and given the camera; every
        // PlayGUI and PlayMusic call in this class goes through it, so it must exist before Update
        // runs.
        GameObject soundObject = (GameObject)Instantiate(Resources.Load("SFXProtocolPrefab"));
        sfxScript = soundObject.GetComponent<SFXScript>();
        sfxScript.mainCamera = mainCamera;

        // The banner starts as fully transparent white, so nothing shows until a message method
        // sets the alpha to 1.
        Color tempColor = Color.white;
        tempColor.a = 0;
        researchCompleteColor = tempColor;
        ResearchComplete.material.color = researchCompleteColor;

        dropsForRemoval = new ArrayList();

        // Health bar textures are chosen per side: green marks nPlayer's units and orange the
        // opponent's, so a client, whose local player is player2, takes the opposite pair.
        backdropTexture = (Texture2D)Resources.Load("health-red", typeof(Texture2D));
        if (Network.isClient) {
            healthBarTextureEnemy = (Texture2D)Resources.Load("health-green", typeof(Texture2D));
            healthBarTexture = (Texture2D)Resources.Load("health-orange", typeof(Texture2D));
        } else {
            healthBarTexture = (Texture2D)Resources.Load("health-green", typeof(Texture2D));
            healthBarTextureEnemy = (Texture2D)Resources.Load("health-orange", typeof(Texture2D));
        }

        // Mothership minimap icons per faction, loaded by Resources path; OnGUI draws them at half
        // size.
        mmMothershipAlly = (Texture2D)Resources.Load("fist-62", typeof(Texture2D));
        mmMothershipCyborg = (Texture2D)Resources.Load("skull-62", typeof(Texture2D));
        mmMothershipExile = (Texture2D)Resources.Load("exiles-62", typeof(Texture2D));
        mmMothershipCrazy = (Texture2D)Resources.Load("crazy-62", typeof(Texture2D));

        Instantiate(Resources.Load("SpaceDust"));

        // When a TutorialScript sits on the same object, Update no longer sets the players' idle
        // flags while pausing or resuming.
        tutorial = GetComponent<TutorialScript>();
        if (tutorial != null) {
            print("tutorial");
        }
    }

    /// <summary>
    /// The order of steps matters. The network handshake and the loading screen each return early
    /// until done; only then do time scale, end of match, drop cleanup, banner fade and the input
    /// flags recorded by OnGUI get handled.
    /// </summary>
    private void Update() {
        #region network stuff
        if (IsNetworkedGame()) {
            if (Network.isServer) {
                // The server keeps calling player1.remote_loaded every frame until player2 reports
                // any faction, then logs once and stops.
                if (!player2_remoteLoaded) {
                    player1.remote_loaded();
                    if (!player2.alliance && !player2.pirate && !player2.exile) {
                        return;
                    }
                    print("player 2 loaded");
                    player2_remoteLoaded = true;
                }
            }
            if (Network.isClient) {
                // The client waits for player1's faction to arrive, then calls
                // player2.remote_loaded once and marks the handshake done.
                if (!player1_remoteLoaded) {
                    if (!player1.alliance && !player1.pirate && !player1.exile) {
                        return;
                    }
                    print("player 1 loaded");
                    player2.remote_loaded();
                    player1_remoteLoaded = true;
                }
            }
        }
        #endregion
        // While the loading screen is up and not yet fading, the game waits for both players to
        // load; startTimeAfterLoad is rewritten each such frame, so the match clock starts at the
        // frame the fade begins.
        if (loadingScreen != null && !loadingScreen.fadeDestroy) {
            if (player1.loaded && player2.loaded) {
                startTimeAfterLoad = Time.timeSinceLevelLoad;
                // In a scenario, the fade also waits for the scenario script's initFlag.
                if (scenarioScript) {
                    if (scenarioScript.initFlag) {
                        loadingScreen.FadeDestroy();
                    }
                } else {
                    loadingScreen.FadeDestroy();
                }
            }
            return;
        } else {
            #region network stuff
            if (IsNetworkedGame()) {
                // While pings arrive, deadTime refills at a quarter of elapsed time up to 30, so
                // recovering from 0 takes 120 seconds; the game runs at normal speed and both
                // players are active.
                if (Time.time < lastPing) {
                    // not idle
                    deadTime += Time.deltaTime * .25f;
                    if (deadTime > 30) {
                        deadTime = 30;
                    }
                    Time.timeScale = 1;
                    player1.idle = false;
                    player2.idle = false;
                } else {
                    // idle
                    deadTime -= Time.deltaTime / Time.timeScale;
                    // While silent, deltaTime is divided by the time scale to undo the 0.1
                    // slowdown: a 1/60 s real frame gives 0.00167 scaled, divided by 0.1 gives
                    // 0.0167, so the 30-second countdown runs in real seconds.
                    if (deadTime <= 0) {
                        deadTime = 0;
                        // At zero, the host destroys the remote player's mothership and leaves the
                        // network and master server list; a client destroys player1's mothership
                        // and disconnects. Either way, the end-of-match check sees a missing
                        // mothership.
                        if (Network.isClient || Network.isServer) {
                            if (Network.isServer) {
                                Destroy(player2.mothership);
                                Network.Disconnect();
                                MasterServer.UnregisterHost();
                            } else {
                                Destroy(player1.mothership);
                                Network.Disconnect();
                            }
                        }
                    }
                    // A silent peer slows the game to a tenth of normal speed and marks both
                    // players idle, which also greys out the build bar through nPlayer.idle.
                    Time.timeScale = .1f;
                    player1.idle = true;
                    player2.idle = true;
                }
            } else {
            #endregion
                // Offline, the paused flag set from the menu fully freezes scaled time; players
                // are marked idle unless a tutorial is present.
                if (paused) {
                    if (!tutorial) {
                        player1.idle = true;
                        player2.idle = true;
                    }
                    Time.timeScale = 0;
                } else {
                    if (warpSpeed && Application.isEditor) {
                        if (!tutorial) {
                            player1.idle = false;
                            player2.idle = false;
                        }
                        Time.timeScale = 3;
                    } else {
                        if (!tutorial) {
                            player1.idle = false;
                            player2.idle = false;
                        }
                        Time.timeScale = 1;
                    }
                }
            }
            // Runs every frame once the game is live, as long as the sound object's music volume
            // is not negative.
            if (sfxScript.musicVolume >= 0) {
                sfxScript.PlayMusic(-1, 0);
            }
            // The match ends once either mothership is missing, but only after both players have
            // loaded, so a mothership that was never spawned during loading does not count.
            if (player1.mothership == null || player2.mothership == null) {
                if (player1.loaded && player2.loaded) {
                    Time.timeScale = .1f;
                    // Time.time is scaled, so 2 × 0.1 = 0.2 scaled seconds at the 0.1 slowdown set
                    // just above gives roughly two real seconds of slow motion before the score
                    // screen.
                    if (endTimer == 0) {
                        endTimer = Time.time + 2 * Time.timeScale;
                    }
                    if (Time.time > endTimer) {
                        scoreScreen = true;
                        // The first frame after the delay records nPlayer's final statistics and
                        // zeroes the displayed counters; the outcome flags are set below in the
                        // same frame, so the tally itself starts on the next frame.
                        if (!showVictoryScreen && !showDefeatScreen) {
                            scoreShipsKilled = 0;
                            scoreShipsKilledFinal = nPlayer.shipsKilled;
                            scoreShipsLost = 0;
                            scoreShipsLostFinal = nPlayer.shipsLost;
                            scoreResearch = 0;
                            scoreResearchFinal = nPlayer.researchCompleted;
                            scoreResources = 0;
                            scoreResourcesFinal = nPlayer.metalTotalCollected;
                        } else {
                            // Once the outcome is known, normal speed returns so the tally
                            // animates in real time, and parts are awarded; the one-shot guard
                            // makes the repeated call harmless.
                            Time.timeScale = 1;
                            ProcessPartsAwarding();
                            // The displayed score chases the target at scoreRate per second in
                            // either direction; an exact match only comes from the final stage
                            // below, which sets the two equal.
                            if (scoreCurrent < scoreFinal) {
                                scoreCurrent += scoreRate * Time.deltaTime;
                            } else if (scoreCurrent > scoreFinal) {
                                scoreCurrent -= scoreRate * Time.deltaTime;
                            } else {
                                scoreCurrent = scoreFinal;
                            }
                            // Stages run one after another, each adding its weight to scoreFinal
                            // the first frame it starts. For example, 8 kills add 200 to a target
                            // of 0, giving a rate of 100 per second, and the kill counter climbs
                            // at 4 per second, so both finish in about two seconds.
                            if (scoreShipsKilled < scoreShipsKilledFinal) {
                                scoreShipsKilled += scoreShipsKilledFinal / 2 * Time.deltaTime;
                                if (!scoreShipsKilledAdded) {
                                    scoreFinal += scoreShipsKilledFinal * 25;
                                    scoreShipsKilledAdded = true;
                                    scoreRate = scoreFinal / 2;
                                }
                            } else {
                                scoreShipsKilled = scoreShipsKilledFinal;
                                // Losses subtract 5 each. With 3 lost, the target drops by 15 and
                                // the rate becomes 7.5, half the change, so the counter moves down
                                // over about two seconds.
                                if (scoreShipsLost < scoreShipsLostFinal) {
                                    scoreShipsLost += scoreShipsLostFinal / 2 * Time.deltaTime;
                                    if (!scoreShipsLostAdded) {
                                        float temp = scoreFinal;
                                        scoreFinal -= scoreShipsLostFinal * 5;
                                        scoreShipsLostAdded = true;
                                        scoreRate = (temp - scoreFinal) / 2;
                                    }
                                } else {
                                    scoreShipsLost = scoreShipsLostFinal;
                                    // Each completed research adds 100, and the rate is again half
                                    // the added amount.
                                    if (scoreResearch < scoreResearchFinal) {
                                        scoreResearch += scoreResearchFinal / 2 * Time.deltaTime;
                                        if (!scoreResearchAdded) {
                                            float temp = scoreFinal;
                                            scoreFinal += scoreResearchFinal * 100;
                                            scoreResearchAdded = true;
                                            scoreRate = (scoreFinal - temp) / 2;
                                        }
                                    } else {
                                        scoreResearch = scoreResearchFinal;
                                        // Metal collected adds 5 per unit. For example, 400 metal
                                        // adds 2000 at 1000 per second.
                                        if (scoreResources < scoreResourcesFinal) {
                                            scoreResources += scoreResourcesFinal / 2 * Time.deltaTime;
                                            if (!scoreResourcesAdded) {
                                                float temp = scoreFinal;
                                                scoreFinal += scoreResourcesFinal * 5;
                                                scoreResourcesAdded = true;
                                                scoreRate = (scoreFinal - temp) / 2;
                                            }
                                        } else {
                                            // After the last stage, the displayed score is snapped
                                            // to the target, which makes the exact equality check
                                            // on the score screen's exit button pass.
                                            scoreResources = scoreResourcesFinal;
                                            scoreCurrent = scoreFinal;
                                            scoreHasBeenTotaled = true;
                                        }
                                    }
                                }
                            }
                        }
                        // In a networked game, each side judges only its own local player:
                        // surviving mothership means victory, a destroyed one means defeat.
                        if (wasNetworkedGame) {
                            if (player1.localPlayer) {
                                if (player1.mothership) {
                                    showVictoryScreen = true;
                                } else {
                                    showDefeatScreen = true;
                                }
                            }
                            if (player2.localPlayer) {
                                if (player2.mothership) {
                                    showVictoryScreen = true;
                                } else {
                                    showDefeatScreen = true;
                                }
                            }
                        } else {
                            // Offline, the human is always player1, so player1 surviving is a
                            // victory and player2 surviving is a defeat.
                            if (player1.mothership) {
                                showVictoryScreen = true;
                            }
                            if (player2.mothership) {
                                showDefeatScreen = true;
                            }
                        }
                    }
                }
            }
            // Removes destroyed drop entries queued by the previous OnGUI pass and empties the
            // queue for the next pass.
            foreach (DropScript dropScriptRemove in dropsForRemoval) {
                player1.drops.Remove(dropScriptRemove);
            }
            dropsForRemoval.Clear();

            // Fades the banner until its alpha drops below zero, after which it stays hidden until
            // the next message.
            if (researchCompleteAlpha > 0) {
                researchCompleteAlpha -= Time.deltaTime * .25f;
                researchCompleteColor.a = researchCompleteAlpha;
                ResearchComplete.material.color = researchCompleteColor;
            }

            // Number keys 1 to 7 call the matching create method directly; no price or cooldown
            // check is made here before the call, unlike the on-screen buttons.
            if (hotkeyNum1) {
                nPlayer.CreateMiner(false);
            }
            if (hotkeyNum2) {
                nPlayer.CreateFighter(false);
            }
            if (hotkeyNum3) {
                nPlayer.CreateBomber(false);
            }
            if (hotkeyNum4) {
                nPlayer.CreateDefensiveSupport(false);
            }
            if (hotkeyNum5) {
                nPlayer.CreateOffensiveSupport(false, -1, false, Vector3.zero);
            }
            if (hotkeyNum6) {
                nPlayer.CreateAOEShip();
            }
            if (hotkeyNum7) {
                nPlayer.CreateStarship(false);
            }
            // The ability hotkeys repeat the button logic: they work only when the ability is
            // affordable, off cooldown and owned. With nothing selected (-1) they cast, and
            // pressing again while this ability (index 0) is selected cancels it.
            if (hotkeyNum8) {
                if (nPlayer.GetSpellCost(PlayerScript.skill.Ability1) <= nPlayer.energy && !(nPlayer.OnCooldown(0)) && nPlayer.OwnsSkill(PlayerScript.skill.Ability1)) {
                    sfxScript.PlayGUI("ButtonClick1", 1);
                    if (nPlayer.selectedSpell == -1) {
                        nPlayer.UseAbility1();
                    } else if (nPlayer.selectedSpell == 0) {
                        nPlayer.selectedSpell = -1;
                    }
                }
            }
            if (hotkeyNum9) {
                if (nPlayer.GetSpellCost(PlayerScript.skill.Ability2) <= nPlayer.energy && !(nPlayer.OnCooldown(1)) && nPlayer.OwnsSkill(PlayerScript.skill.Ability2)) {
                    sfxScript.PlayGUI("ButtonClick1", 1);
                    if (nPlayer.selectedSpell == -1) {
                        nPlayer.UseAbility2();
                    } else if (nPlayer.selectedSpell == 1) {
                        nPlayer.selectedSpell = -1;
                    }
                }
            }
            if (hotkeyNum0) {
                if (nPlayer.GetSpellCost(PlayerScript.skill.Ability3) <= nPlayer.energy && !(nPlayer.OnCooldown(2)) && nPlayer.OwnsSkill(PlayerScript.skill.Ability3)) {
                    sfxScript.PlayGUI("ButtonClick1", 1);
                    if (nPlayer.selectedSpell == -1) {
                        nPlayer.UseAbility3();
                    } else if (nPlayer.selectedSpell == 2) {
                        nPlayer.selectedSpell = -1;
                    }
                }
            }
            // Escape closes the topmost open window in the order menu, research, help; research is
            // skipped when disabled. With none open, it opens the menu and hides the settings
            // screen.
            if (keyEscapePushed) {
                if (gShowMenuWindow == true) {
                    sfxScript.PlayGUI("Close", 1);
                    gShowMenuWindow = false;
                } else if (gShowResearchWindow && !nPlayer.disableResearch) {
                    sfxScript.PlayGUI("Close", 1);
                    gShowResearchWindow = false;
                } else if (gShowHelpWindow == true) {
                    sfxScript.PlayGUI("Close", 1);
                    gShowHelpWindow = false;
                } else {
                    sfxScript.PlayGUI("Open", 1);
                    gShowHelpWindow = false;
                    gShowResearchWindow = false;
                    gShowMenuWindow = true;
                    if (settingsScreen) {
                        settingsScreen.Hide();
                    }
                }
            }
            // R toggles research. Opening happens only when neither menu nor help is showing, but
            // the settings screen is hidden even when research does not open.
            if (keyResearchPushed && !nPlayer.disableResearch) {
                if (gShowResearchWindow == true) {
                    sfxScript.PlayGUI("Close", 1);
                    gShowResearchWindow = false;
                } else {
                    if (!gShowMenuWindow && !gShowHelpWindow) {
                        sfxScript.PlayGUI("Open", 1);
                        gShowResearchWindow = true;
                    }
                    if (settingsScreen) {
                        settingsScreen.Hide();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Saves parts and scenario progress once per match through PlayerStats. It runs only after the
    /// outcome flags are set, and a defeat saves nothing and leaves partsEarned at 0 for the score
    /// screen.
    /// </summary>
    private void ProcessPartsAwarding() {
        if (!partsRecorded) {
            int parts = PlayerStats.getParts();
            // A skirmish win earns 2, 3 or 5 parts for computer difficulty 0, 1 or 2; any other
            // difficulty leaves partsEarned at 0, so nothing is saved.
            if (showVictoryScreen && !scenarioFlag) {
                if (player2.difficulty == 0) {
                    partsEarned = 2;
                }
                if (player2.difficulty == 1) {
                    partsEarned = 3;
                }
                if (player2.difficulty == 2) {
                    partsEarned = 5;
                }
                parts += partsEarned;
                if (partsEarned > 0) {
                    PlayerStats.setParts(parts);
                    PlayerStats.SavePerks();
                }
            }
            // A scenario win advances the faction's progress only when the stored progress equals
            // this scenario's number, that is, the furthest unlocked scenario. The value read
            // before advancing decides the 3-part reward, so replaying an earlier scenario earns
            // nothing.
            if (showVictoryScreen && scenarioFlag && scenarioNumber > -1) {
                int scenarioProgress = 0;
                if (scenarioFaction == ShipScript.Faction.ALLIANCE) {
                    scenarioProgress = PlayerStats.getAllianceProgress();
                    if (PlayerStats.getAllianceProgress() == scenarioNumber) {
                        PlayerStats.addAllianceProgress();
                    }
                }
                if (scenarioFaction == ShipScript.Faction.EXILES) {
                    scenarioProgress = PlayerStats.getExileProgress();
                    if (PlayerStats.getExileProgress() == scenarioNumber) {
                        PlayerStats.addExileProgress();
                    }
                }
                if (scenarioFaction == ShipScript.Faction.PIRATES) {
                    scenarioProgress = PlayerStats.getCyborgProgress();
                    if (PlayerStats.getCyborgProgress() == scenarioNumber) {
                        PlayerStats.addCyborgProgress();
                    }
                }
                // If scenarioFaction matches none of the three tracks, scenarioProgress stays 0,
                // so only scenario 0 would earn parts.
                if(scenarioProgress == scenarioNumber) {
                    partsEarned = 3;
                }
                parts += partsEarned;
                if (partsEarned > 0) {
                    PlayerStats.setParts(parts);
                    PlayerStats.SavePerks();
                }
                PlayerStats.SaveProgress();
            }
            // Set even when nothing was earned, so a defeat or a replayed scenario is never
            // reconsidered on later frames.
            partsRecorded = true;
        }
    }

    /// <summary>
    /// Key flags written by OnGUI and read by Update. Each OnGUI call resets them and sets them
    /// only during a KeyUp event, so they mark a key release, not a held key.
    /// </summary>
    bool keyEscapePushed;
    bool keyResearchPushed;
    bool hotkeyNum1, hotkeyNum2, hotkeyNum3, hotkeyNum4, hotkeyNum5, hotkeyNum6, hotkeyNum7, hotkeyNum8, hotkeyNum9, hotkeyNum0;

    /// <summary>
    /// Reads key releases first, so hotkeys work even with the GUI hidden or still loading. It then
    /// draws the HUD and any open windows, restores GUI.depth, and finally advances the window fade
    /// colours, which also decide whether closed windows are still drawn.
    /// </summary>
    private void OnGUI() {
        #region events
        Event e = Event.current;
        keyEscapePushed = false;
        keyResearchPushed = false;
        hotkeyNum1 = hotkeyNum2 = hotkeyNum3 = hotkeyNum4 = hotkeyNum5 = hotkeyNum6 = hotkeyNum7 = hotkeyNum8 = hotkeyNum9 = hotkeyNum0 = false;
        // Key codes are compared by their enum names; a key counts on release, and the keypad and
        // main row digits are treated the same.
        if (e.type == EventType.KeyUp) {
            if (e.keyCode.ToString() == "Escape") {
                keyEscapePushed = true;
            }
            if (e.keyCode.ToString() == "R") {
                keyResearchPushed = true;
            }
            if (e.keyCode.ToString() == "Alpha1" || e.keyCode.ToString() == "Keypad1") {
                hotkeyNum1 = true;
            }
            if (e.keyCode.ToString() == "Alpha2" || e.keyCode.ToString() == "Keypad2") {
                hotkeyNum2 = true;
            }
            if (e.keyCode.ToString() == "Alpha3" || e.keyCode.ToString() == "Keypad3") {
                hotkeyNum3 = true;
            }
            if (e.keyCode.ToString() == "Alpha4" || e.keyCode.ToString() == "Keypad4") {
                hotkeyNum4 = true;
            }
            if (e.keyCode.ToString() == "Alpha5" || e.keyCode.ToString() == "Keypad5") {
                hotkeyNum5 = true;
            }
            if (e.keyCode.ToString() == "Alpha6" || e.keyCode.ToString() == "Keypad6") {
                hotkeyNum6 = true;
            }
            if (e.keyCode.ToString() == "Alpha7" || e.keyCode.ToString() == "Keypad7") {
                hotkeyNum7 = true;
            }
            // Q, W and E are alternate keys for the three abilities, sharing the 8, 9 and 0 flags.
            if (e.keyCode.ToString() == "Alpha8" || e.keyCode.ToString() == "Keypad8" || e.keyCode.ToString() == "Q") {
                hotkeyNum8 = true;
            }
            if (e.keyCode.ToString() == "Alpha9" || e.keyCode.ToString() == "Keypad9" || e.keyCode.ToString() == "W") {
                hotkeyNum9 = true;
            }
            if (e.keyCode.ToString() == "Alpha0" || e.keyCode.ToString() == "Keypad0" || e.keyCode.ToString() == "E") {
                hotkeyNum0 = true;
            }
            // K saves a screenshot named with the current local time to the second, so captures
            // taken within the same second share a name.
            if (e.keyCode.ToString() == "K") {
                print("screen cap");
                Application.CaptureScreenshot("screenshot_" + System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".png");
            }
        }
        #endregion

        // Returns before GUI.depth is saved, so a hidden GUI leaves the depth untouched.
        if (hideGUI) {
            return;
        }

        // GUI.depth 0 is used while the HUD and windows draw; the saved depth is restored near the
        // end of the method.
        int tempDepth = GUI.depth;
        GUI.depth = 0;

        // Nothing is drawn while the loading screen is still up and not fading, matching Update's
        // wait.
        if (loadingScreen && !loadingScreen.fadeDestroy) {
            return;
        }

        Vector3 mousePosition = Input.mousePosition;

        GUI.skin = skin;

        // The waiting overlay appears as soon as Time.time passes lastPing, the same test Update
        // uses to slow the game.
        if (IsNetworkedGame()) {
            if (Time.time >= lastPing) {
                ShowLagCounter();
            }
        }

        // Layout sizes are taken from the skin's fixed style dimensions, so resizing a window
        // means editing the skin rather than this code.
        ResearchWindowWidth = GUI.skin.GetStyle("ResearchWindow").fixedWidth;
        ResearchWindowHeight = GUI.skin.GetStyle("ResearchWindow").fixedHeight;
        MenuWindowWidth = GUI.skin.GetStyle("MenuWindow").fixedWidth;
        MenuWindowHeight = GUI.skin.GetStyle("MenuWindow").fixedHeight;
        HelpWindowWidth = GUI.skin.GetStyle("HelpWindow").fixedWidth;
        HelpWindowHeight = GUI.skin.GetStyle("HelpWindow").fixedHeight;
        float minimapWidth = GUI.skin.GetStyle("Minimap").fixedWidth;
        float minimapHeight = GUI.skin.GetStyle("Minimap").fixedHeight;

        if (showSpyPane) {
            DrawSpyPane();
        }

        // Bottom-left resource panel, 150 px square: the parts count (offline only), then metal
        // and energy floored to whole numbers.
        GUILayout.BeginArea(new Rect(10, Screen.height - 150, 150, 150));
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        if (!IsNetworkedGame()) {
            GUILayout.BeginHorizontal();
            GUILayout.Label("", "ResourcesGear");
            GUILayout.Label(PlayerStats.getParts() + "", "ResourcesText");
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.FlexibleSpace();
        }
        GUILayout.BeginHorizontal();
        GUILayout.Label("", "ResourcesMetal");
        GUILayout.Label(Mathf.FloorToInt(nPlayer.metal) + "", "ResourcesText");
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        GUILayout.Label("", "ResourcesEnergy");
        GUILayout.Label(Mathf.FloorToInt(nPlayer.energy) + "", "ResourcesText");
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.EndArea();

        // Input.mousePosition counts y from the bottom while GUI counts it from the top, so the y
        // range (Screen.height - minimapHeight - 10) to (Screen.height - 10) is the minimap drawn
        // at GUI y 10. A left click there moves the camera, except while paused or on the score
        // screen.
        if (!showVictoryScreen && !showDefeatScreen && Input.GetMouseButtonDown(0) && Time.timeScale > 0 && mousePosition.x > (Screen.width / 2) - (minimapWidth / 2) && mousePosition.x < (Screen.width / 2) + (minimapWidth / 2) && mousePosition.y > Screen.height - (minimapHeight) - 10 && mousePosition.y < Screen.height - 10) {
            // One minimap pixel equals one world unit across. The camera x is the click's offset
            // from screen centre, clamped to ±150; for example, a click 180 px right of centre
            // puts the camera at x = 150.
            float xLoc = mousePosition.x - (Screen.width / 2);
            if (xLoc > 150) {
                xLoc = 150;
            }
            if (xLoc < -150) {
                xLoc = -150;
            }
            mainCamera.transform.position = new Vector3(xLoc, mainCamera.transform.position.y, mainCamera.transform.position.z);
        }

        // The minimap background is centred horizontally and 10 px from the top; the icons below
        // use the same centre line as world x = 0.
        GUI.Label(new Rect((Screen.width / 2) - (minimapWidth / 2), 10, minimapWidth, minimapHeight), "", "Minimap");

        //camera locator
        float camXloc = mainCamera.transform.position.x;
        // Vertical centre of the minimap minus 13, half of the 26 px camera marker height. For a
        // 60 px minimap this gives 10 + 30 - 13 = 27.
        float camElevation = 10 + (minimapHeight / 2) - 13;
        if (!showVictoryScreen && !showDefeatScreen) {
            GUI.DrawTexture(new Rect((Screen.width / 2) + camXloc + 35 - mmCamera.width / 2, camElevation, mmCamera.width, 26), mmCamera);
            GUI.DrawTexture(new Rect((Screen.width / 2) + camXloc - 35 - mmCamera.width / 2, camElevation, mmCamera.width, 26), mmCamera);
        }
        float shipXloc;
        // Unit icons are centred vertically on the minimap using the friendly icon height, and
        // every unit's depth offset is added to this base.
        float elevation = 10 + minimapHeight / 2 - mmFriendly.height / 2;
        int friendlyLeft = 0;
        int friendlyRight = 0;
        // Each mothership gets a half-size faction emblem at a fixed spot 210 px left or right of
        // centre. Subtracting width/4 centres it: a 62 px icon is drawn 31 wide starting 15 px
        // left of that spot.
        if (player1.mothership) {
            Texture2D icon;
            if (player1.alliance) {
                icon = mmMothershipAlly;
            } else if (player1.pirate) {
                icon = mmMothershipCyborg;
            } else if (player1.exile) {
                icon = mmMothershipExile;
            } else if (player1.crazy) {
                icon = mmMothershipCrazy;
            } else { //default icon
                icon = mmMothershipAlly;
            }
            GUI.DrawTexture(new Rect(Screen.width / 2 - 210 - icon.width / 4, elevation - 8, icon.width / 2, icon.height / 2), icon);
        }
        if (player2.mothership) {
            Texture2D icon;
            if (player2.alliance) {
                icon = mmMothershipAlly;
            } else if (player2.pirate) {
                icon = mmMothershipCyborg;
            } else if (player2.exile) {
                icon = mmMothershipExile;
            } else if (player2.crazy) {
                icon = mmMothershipCrazy;
            } else { //default icon
                icon = mmMothershipAlly;
            }
            GUI.DrawTexture(new Rect(Screen.width / 2 + 210 - icon.width / 4, elevation - 8, icon.width / 2, icon.height / 2), icon);
        }
        // World x maps straight to pixels from the minimap centre, and negated world z is clamped
        // to ±4 px as a vertical nudge; drops beyond ±200 world units are not drawn. In networked
        // play only the server draws player1's drops.
        foreach (DropScript dropShipScript in player1.drops) {
            if (dropShipScript == null) {
                dropsForRemoval.Add(dropShipScript);
            } else {
                shipXloc = dropShipScript.transform.position.x;
                float shipYloc = -dropShipScript.transform.position.z;
                // The same ±200 cutoff is used for all drop and ship icons, so nothing draws past
                // the mothership emblems at ±210.
                if (shipXloc > 200 || shipXloc < -200) {
                    continue;
                }
                if (shipYloc > 4) {
                    shipYloc = 4;
                }
                if (shipYloc < -4) {
                    shipYloc = -4;
                }
                // Offline the single local player always sees player1's drops; over the network
                // only the host draws them, and the client draws player2's drops in the next
                // block.
                if (IsNetworkedGame()) {
                    if (Network.isServer) {
                        GUI.DrawTexture(new Rect(Screen.width / 2 + shipXloc - mmDrop.width / 2, elevation + shipYloc, mmDrop.width, mmDrop.height), mmDrop);
                    }
                } else {
                    GUI.DrawTexture(new Rect(Screen.width / 2 + shipXloc - mmDrop.width / 2, elevation + shipYloc, mmDrop.width, mmDrop.height), mmDrop);
                }
            }
        }
        // Null drops found here are also queued in dropsForRemoval.
        if (IsNetworkedGame()) {
            if (Network.isClient) {
                foreach (DropScript dropShipScript in player2.drops) {
                    if (dropShipScript == null) {
                        dropsForRemoval.Add(dropShipScript);
                    } else {
                        shipXloc = dropShipScript.transform.position.x;
                        float shipYloc = -dropShipScript.transform.position.z;
                        if (shipXloc > 200 || shipXloc < -200) {
                            continue;
                        }
                        if (shipYloc > 4) {
                            shipYloc = 4;
                        }
                        if (shipYloc < -4) {
                            shipYloc = -4;
                        }
                        GUI.DrawTexture(new Rect(Screen.width / 2 + shipXloc - mmDrop.width / 2, elevation + shipYloc, mmDrop.width, mmDrop.height), mmDrop);
                    }
                }
            }
        }
        // Mothership markers use the same mapping as ships but skip the ±4 clamp and the ±200
        // cutoff.
        if (player1.mothership) {
            float xLoc = player1.mothership.cachedTransform.position.x;
            float yLoc = -player1.mothership.cachedTransform.position.z;
            GUI.DrawTexture(new Rect((Screen.width / 2) + xLoc - mmFriendly.width / 2, elevation + yLoc, mmFriendly.width, mmFriendly.height), mmFriendly);
        }
        if (player2.mothership) {
            float xLoc = player2.mothership.cachedTransform.position.x;
            float yLoc = -player2.mothership.cachedTransform.position.z;
            GUI.DrawTexture(new Rect((Screen.width / 2) + xLoc - mmEnemy.width / 2, elevation + yLoc, mmEnemy.width, mmEnemy.height), mmEnemy);
        }
        // Besides drawing icons, this pass counts player1's non-miner ships on each side of x = 0;
        // the names are matched by substring, so any ship whose name contains "Miner" is drawn as
        // a miner and left out of the counts.
        foreach (KeyValuePair<int, ShipScript> shipsKey in player1.ships) {
            ShipScript shipScript = shipsKey.Value;
            if (shipScript != null) {
                shipXloc = shipScript.cachedTransform.position.x;
                float shipYloc = -shipScript.cachedTransform.position.z;
                if (shipXloc > 200 || shipXloc < -200) {
                    continue;
                }
                if (shipYloc > 4) {
                    shipYloc = 4;
                }
                if (shipYloc < -4) {
                    shipYloc = -4;
                }
                // The miner check depends on the GameObject name containing "Miner", so renaming a
                // miner prefab changes both its icon and whether it is counted.
                if (shipScript.name.Contains("Miner")) {
                    GUI.DrawTexture(new Rect((Screen.width / 2) + shipXloc - mmMiner.width / 2, elevation + shipYloc, mmMiner.width, mmMiner.height), mmMiner);
                } else {
                    GUI.DrawTexture(new Rect((Screen.width / 2) + shipXloc - mmFriendly.width / 2, elevation + shipYloc, mmFriendly.width, mmFriendly.height), mmFriendly);
                    if (shipXloc < 0) {
                        friendlyLeft++;
                    } else {
                        friendlyRight++;
                    }
                }
            }
        }
        int enemyLeft = 0;
        int enemyRight = 0;
        foreach (KeyValuePair<int, ShipScript> shipsKey in player2.ships) {
            ShipScript shipScript = shipsKey.Value;
            if (shipScript != null) {
                shipXloc = shipScript.cachedTransform.position.x;
                float shipYloc = -shipScript.cachedTransform.position.z;
                if (shipXloc > 200 || shipXloc < -200) {
                    continue;
                }
                if (shipYloc > 4) {
                    shipYloc = 4;
                }
                if (shipYloc < -4) {
                    shipYloc = -4;
                }
                if (shipScript.name.Contains("Miner")) {
                    GUI.DrawTexture(new Rect((Screen.width / 2) + shipXloc - mmMinerEnemy.width / 2, elevation + shipYloc, mmMinerEnemy.width, mmMinerEnemy.height), mmMinerEnemy);
                } else {
                    GUI.DrawTexture(new Rect((Screen.width / 2) + shipXloc - mmEnemy.width / 2, elevation + shipYloc, mmEnemy.width, mmEnemy.height), mmEnemy);
                    if (shipXloc < 0) {
                        enemyLeft++;
                    } else {
                        enemyRight++;
                    }
                }
            }
        }
        // The side counts are handed to both players as mirror images: player1's friendly counts
        // are player2's enemy counts and the reverse. The counts are recomputed on every drawn
        // OnGUI call.
        player1.friendlyLeft = friendlyLeft;
        player1.friendlyRight = friendlyRight;
        player1.enemyLeft = enemyLeft;
        player1.enemyRight = enemyRight;
        player2.friendlyLeft = enemyLeft;
        player2.friendlyRight = enemyRight;
        player2.enemyLeft = friendlyLeft;
        player2.enemyRight = friendlyRight;

        //show logo of players faction
        GUILayout.BeginArea(new Rect(5, 5, 90, 150));
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (nPlayer.alliance) {
            GUILayout.Label("", "Logo-Alliance");
        }
        if (nPlayer.exile) {
            GUILayout.Label("", "Logo-Exiles");
        }
        if (nPlayer.pirate) {
            GUILayout.Label("", "Logo-Pirates");
        }
        if (nPlayer.crazy) {
            GUILayout.Label("", "Logo-Crazy");
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        // The match clock counts from the moment the loading screen began fading. For example,
        // 125.7 s shows as "02 05": minutes and seconds each zero-padded to two digits and
        // separated by a space.
        float currentTime = Time.timeSinceLevelLoad - startTimeAfterLoad;
        int minutes = Mathf.FloorToInt(currentTime / 60F);
        int seconds = Mathf.FloorToInt(currentTime % 60F);
        string timeString = "";
        if (minutes < 10) {
            timeString += "0";
        }
        timeString += "" + minutes + " ";
        if (seconds < 10) {
            timeString += "0";
        }
        timeString += "" + seconds;
        GUILayout.Label(timeString, "ResourcesText");
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndArea();

        //Bottom Menu
        GUILayout.BeginArea(new Rect(0, Screen.height - 125, Screen.width, 125));
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        // Each build slot resets GUI.enabled from nPlayer.idle, because a disabled button in the
        // previous slot leaves it false.
        GUI.enabled = !nPlayer.idle;
        int cooldown = 0;
        bool greyColor;
        if (nPlayer.IsSkillEnabled(PlayerScript.skill.Miner)) {
            GUILayout.BeginVertical();
            cooldown = nPlayer.GetCooldown(PlayerScript.skill.Miner);
            if (nPlayer.OnCooldown(PlayerScript.skill.Miner)) {
                GUILayout.Label(cooldown + "");
            } else {
                GUILayout.Label("");
            }
            // The miner button is disabled when unaffordable, on cooldown, not owned, or at the
            // miner cap. The disabled button uses the faction style with a BW suffix and never
            // reacts to clicks.
            if (nPlayer.GetPrice(PlayerScript.skill.Miner) > nPlayer.metal || nPlayer.OnCooldown(PlayerScript.skill.Miner) || nPlayer.minerCount >= nPlayer.minerLimit || !nPlayer.OwnsSkill(PlayerScript.skill.Miner)) {
                GUI.enabled = false;
                GUILayout.Button("", nPlayer.GetFactionName(PlayerScript.skill.Miner) + "MinerBW");
            } else {
                if (GUILayout.Button("", nPlayer.GetFactionName(PlayerScript.skill.Miner) + "Miner")) {
                    nPlayer.CreateMiner(false);
                }
            }
            // GUI.enabled after the button tells whether the slot was usable; it selects the
            // hotkey label style, HotkeyLabel2 for usable and HotkeyLabel for greyed. GUI.enabled
            // is then turned back on so the price and labels draw normally.
            greyColor = GUI.enabled;
            GUI.enabled = true;
            GUILayout.Label(nPlayer.GetPrice(PlayerScript.skill.Miner) + "");
            GUILayout.BeginHorizontal();
            GUILayout.Label("1", "HotkeyLabelDS");
            if (greyColor) {
                GUILayout.Label("1", "HotkeyLabel2");
            } else {
                GUILayout.Label("1", "HotkeyLabel");
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }
        GUI.enabled = !nPlayer.idle;
        if (nPlayer.IsSkillEnabled(PlayerScript.skill.Fighter)) {
            GUILayout.BeginVertical();
            cooldown = nPlayer.GetCooldown(PlayerScript.skill.Fighter);
            if (nPlayer.OnCooldown(PlayerScript.skill.Fighter)) {
                GUILayout.Label(cooldown + "");
            } else {
                GUILayout.Label("");
            }
            if (nPlayer.GetPrice(PlayerScript.skill.Fighter) > nPlayer.metal || nPlayer.OnCooldown(PlayerScript.skill.Fighter) || !nPlayer.OwnsSkill(PlayerScript.skill.Fighter)) {
                GUI.enabled = false;
                GUILayout.Button("", nPlayer.GetFactionName(PlayerScript.skill.Fighter) + "FighterBW");
            } else {
                if (GUILayout.Button("", nPlayer.GetFactionName(PlayerScript.skill.Fighter) + "Fighter")) {
                    sfxScript.PlayGUI("ButtonClick1", 1);
                    nPlayer.CreateFighter(false);
                }
            }
            greyColor = GUI.enabled;
            GUI.enabled = true;
            GUILayout.Label(nPlayer.GetPrice(PlayerScript.skill.Fighter) + "");
            GUILayout.BeginHorizontal();
            GUILayout.Label("2", "HotkeyLabelDS");
            if (greyColor) {
                GUILayout.Label("2", "HotkeyLabel2");
            } else {
                GUILayout.Label("2", "HotkeyLabel");
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }
        GUI.enabled = !nPlayer.idle;
        if (nPlayer.IsSkillEnabled(PlayerScript.skill.Bomber)) {
            GUILayout.BeginVertical();
            cooldown = nPlayer.GetCooldown(PlayerScript.skill.Bomber);
            // From the bomber onward, unowned units show a lock icon in place of the cooldown
            // number and hide their price.
            if (!nPlayer.OwnsSkill(PlayerScript.skill.Bomber)) {
                GUILayout.Label("", "MiniLock");
            } else if (nPlayer.OnCooldown(PlayerScript.skill.Bomber)) {
                GUILayout.Label(cooldown + "");
            } else {
                GUILayout.Label("");
            }
            if (nPlayer.GetPrice(PlayerScript.skill.Bomber) > nPlayer.metal || nPlayer.OnCooldown(PlayerScript.skill.Bomber) || !nPlayer.OwnsSkill(PlayerScript.skill.Bomber)) {
                GUI.enabled = false;
                GUILayout.Button("", nPlayer.GetFactionName(PlayerScript.skill.Bomber) + "BomberBW");
            } else {
                if (GUILayout.Button("", nPlayer.GetFactionName(PlayerScript.skill.Bomber) + "Bomber")) {
                    nPlayer.CreateBomber(false);
                }
            }
            greyColor = GUI.enabled;
            GUI.enabled = true;
            GUI.color = Color.white;
            if (!nPlayer.OwnsSkill(PlayerScript.skill.Bomber)) {
                GUILayout.Label("");
            } else {
                GUILayout.Label(nPlayer.GetPrice(PlayerScript.skill.Bomber) + "");
            }
            GUILayout.BeginHorizontal();
            GUILayout.Label("3", "HotkeyLabelDS");
            if (greyColor) {
                GUILayout.Label("3", "HotkeyLabel2");
            } else {
                GUILayout.Label("3", "HotkeyLabel");
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }
        GUI.enabled = !nPlayer.idle;
        if (nPlayer.IsSkillEnabled(PlayerScript.skill.DefensiveSupport)) {
            GUILayout.BeginVertical();
            cooldown = nPlayer.GetCooldown(PlayerScript.skill.DefensiveSupport);
            if (!nPlayer.OwnsSkill(PlayerScript.skill.DefensiveSupport)) {
                GUILayout.Label("", "MiniLock");
            } else if (nPlayer.OnCooldown(PlayerScript.skill.DefensiveSupport)) {
                GUILayout.Label(cooldown + "");
            } else {
                GUILayout.Label("");
            }
            if (nPlayer.GetPrice(PlayerScript.skill.DefensiveSupport) > nPlayer.metal || nPlayer.OnCooldown(PlayerScript.skill.DefensiveSupport) || !nPlayer.OwnsSkill(PlayerScript.skill.DefensiveSupport)) {
                GUI.enabled = false;
                GUILayout.Button("", nPlayer.GetFactionName(PlayerScript.skill.DefensiveSupport) + "DefensiveSupportBW");
            } else {
                if (GUILayout.Button("", nPlayer.GetFactionName(PlayerScript.skill.DefensiveSupport) + "DefensiveSupport")) {
                    nPlayer.CreateDefensiveSupport(false);
                }
            }
            greyColor = GUI.enabled;
            GUI.enabled = true;
            if (!nPlayer.OwnsSkill(PlayerScript.skill.DefensiveSupport)) {
                GUILayout.Label("");
            } else {
                GUILayout.Label(nPlayer.GetPrice(PlayerScript.skill.DefensiveSupport) + "");
            }
            GUILayout.BeginHorizontal();
            GUILayout.Label("4", "HotkeyLabelDS");
            if (greyColor) {
                GUILayout.Label("4", "HotkeyLabel2");
            } else {
                GUILayout.Label("4", "HotkeyLabel");
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }
        GUI.enabled = !nPlayer.idle;
        if (nPlayer.IsSkillEnabled(PlayerScript.skill.OffensiveSupport)) {
            GUILayout.BeginVertical();
            cooldown = nPlayer.GetCooldown(PlayerScript.skill.OffensiveSupport);
            if (!nPlayer.OwnsSkill(PlayerScript.skill.OffensiveSupport)) {
                GUILayout.Label("", "MiniLock");
            } else if (nPlayer.OnCooldown(PlayerScript.skill.OffensiveSupport)) {
                GUILayout.Label(cooldown + "");
            } else {
                GUILayout.Label("");
            }
            if (nPlayer.GetPrice(PlayerScript.skill.OffensiveSupport) > nPlayer.metal || nPlayer.OnCooldown(PlayerScript.skill.OffensiveSupport) || !nPlayer.OwnsSkill(PlayerScript.skill.OffensiveSupport)) {
                GUI.enabled = false;
                GUILayout.Button("", nPlayer.GetFactionName(PlayerScript.skill.OffensiveSupport) + "OffensiveSupportBW");
            } else {
                if (GUILayout.Button("", nPlayer.GetFactionName(PlayerScript.skill.OffensiveSupport) + "OffensiveSupport")) {
                    nPlayer.CreateOffensiveSupport(false, -1, false, Vector3.zero);
                }
            }
            greyColor = GUI.enabled;
            GUI.enabled = true;
            if (!nPlayer.OwnsSkill(PlayerScript.skill.OffensiveSupport)) {
                GUILayout.Label("");
            } else {
                GUILayout.Label(nPlayer.GetPrice(PlayerScript.skill.OffensiveSupport) + "");
            }
            GUILayout.BeginHorizontal();
            GUILayout.Label("5", "HotkeyLabelDS");
            if (greyColor) {
                GUILayout.Label("5", "HotkeyLabel2");
            } else {
                GUILayout.Label("5", "HotkeyLabel");
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }
        GUI.enabled = !nPlayer.idle;
        if (nPlayer.IsSkillEnabled(PlayerScript.skill.Aoe)) {
            GUILayout.BeginVertical();
            cooldown = nPlayer.GetCooldown(PlayerScript.skill.Aoe);
            if (!nPlayer.OwnsSkill(PlayerScript.skill.Aoe)) {
                GUILayout.Label("", "MiniLock");
            } else if (nPlayer.OnCooldown(PlayerScript.skill.Aoe)) {
                GUILayout.Label(cooldown + "");
            } else {
                GUILayout.Label("");
            }
            if (nPlayer.GetPrice(PlayerScript.skill.Aoe) > nPlayer.metal || nPlayer.OnCooldown(PlayerScript.skill.Aoe) || !nPlayer.OwnsSkill(PlayerScript.skill.Aoe)) {
                GUI.enabled = false;
                GUILayout.Button("", nPlayer.GetFactionName(PlayerScript.skill.Aoe) + "AoeBW");
            } else {
                if (GUILayout.Button("", nPlayer.GetFactionName(PlayerScript.skill.Aoe) + "Aoe")) {
                    nPlayer.CreateAOEShip();
                }
            }
            greyColor = GUI.enabled;
            GUI.enabled = true;
            if (!nPlayer.OwnsSkill(PlayerScript.skill.Aoe)) {
                GUILayout.Label("");
            } else {
                GUILayout.Label(nPlayer.GetPrice(PlayerScript.skill.Aoe) + "");
            }
            GUILayout.BeginHorizontal();
            GUILayout.Label("6", "HotkeyLabelDS");
            if (greyColor) {
                GUILayout.Label("6", "HotkeyLabel2");
            } else {
                GUILayout.Label("6", "HotkeyLabel");
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }
        GUI.enabled = !nPlayer.idle;
        if (nPlayer.IsSkillEnabled(PlayerScript.skill.Big)) {
            GUILayout.BeginVertical();
            cooldown = nPlayer.GetCooldown(PlayerScript.skill.Big);
            if (!nPlayer.OwnsSkill(PlayerScript.skill.Big)) {
                GUILayout.Label("", "MiniLock");
            } else if (nPlayer.OnCooldown(PlayerScript.skill.Big)) {
                GUILayout.Label(cooldown + "");
            } else {
                GUILayout.Label("");
            }
            if (nPlayer.GetPrice(PlayerScript.skill.Big) > nPlayer.metal || nPlayer.OnCooldown(PlayerScript.skill.Big) || !nPlayer.OwnsSkill(PlayerScript.skill.Big)) {
                GUI.enabled = false;
                GUILayout.Button("", nPlayer.GetFactionName(PlayerScript.skill.Big) + "BigBW");
            } else {
                if (GUILayout.Button("", nPlayer.GetFactionName(PlayerScript.skill.Big) + "Big")) {
                    nPlayer.CreateStarship(false);
                }
            }
            greyColor = GUI.enabled;
            GUI.enabled = true;
            if (!nPlayer.OwnsSkill(PlayerScript.skill.Big)) {
                GUILayout.Label("");
            } else {
                GUILayout.Label(nPlayer.GetPrice(PlayerScript.skill.Big) + "");
            }
            GUILayout.BeginHorizontal();
            GUILayout.Label("7", "HotkeyLabelDS");
            if (greyColor) {
                GUILayout.Label("7", "HotkeyLabel2");
            } else {
                GUILayout.Label("7", "HotkeyLabel");
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }
        GUILayout.BeginVertical();
        GUILayout.Label("", "5pxSpacer");
        GUILayout.EndVertical();
        GUI.enabled = !nPlayer.idle;

        string styleName = "";
        // Ability slots use cooldown index 0, 1 and 2 instead of a skill. The style name is the
        // faction name plus the enum name, with an Active suffix when this ability is selected
        // (shown even if unaffordable) or BW when unusable.
        if (nPlayer.IsSkillEnabled(PlayerScript.skill.Ability1)) {
            GUILayout.BeginVertical();
            cooldown = nPlayer.GetCooldown(0);
            if (nPlayer.OnCooldown(0)) {
                GUILayout.Label(cooldown + "");
            } else {
                GUILayout.Label("");
            }
            styleName = "";
            styleName = nPlayer.GetFactionName(PlayerScript.skill.Ability1) + PlayerScript.skill.Ability1.ToString();
            if (nPlayer.selectedSpell == 0) {
                styleName += "Active";
            } else if (nPlayer.GetSpellCost(PlayerScript.skill.Ability1) > nPlayer.energy || nPlayer.OnCooldown(0) || !nPlayer.OwnsSkill(PlayerScript.skill.Ability1)) {
                GUI.enabled = false;
                styleName += "BW";
            }
            if (GUILayout.Button("", styleName)) {
                sfxScript.PlayGUI("ButtonClick1", 1);
                // Same toggle as the hotkey: cast when no ability is selected, cancel when this
                // one is selected; clicking while another ability is selected only plays the
                // sound.
                if (nPlayer.selectedSpell == -1) {
                    nPlayer.UseAbility1();
                } else if (nPlayer.selectedSpell == 0) {
                    nPlayer.selectedSpell = -1;
                }
            }
            greyColor = GUI.enabled;
            GUI.enabled = true;
            GUI.color = Color.white;
            GUILayout.Label(nPlayer.GetSpellCost(PlayerScript.skill.Ability1) + "", "EnergyCost");
            GUILayout.BeginHorizontal();
            GUILayout.Label("Q", "HotkeyLabelDS");
            if (greyColor) {
                GUILayout.Label("Q", "HotkeyLabel2");
            } else {
                GUILayout.Label("Q", "HotkeyLabel");
            }
            GUILayout.EndHorizontal();

            GUILayout.EndVertical();
        }
        GUI.enabled = !nPlayer.idle;

        if (nPlayer.IsSkillEnabled(PlayerScript.skill.Ability2)) {
            GUILayout.BeginVertical();
            cooldown = nPlayer.GetCooldown(1);
            if (nPlayer.OnCooldown(1)) {
                GUILayout.Label(cooldown + "");
            } else {
                GUILayout.Label("");
            }
            styleName = "";
            styleName = nPlayer.GetFactionName(PlayerScript.skill.Ability2) + PlayerScript.skill.Ability2.ToString();
            if (nPlayer.selectedSpell == 1) {
                styleName += "Active";
            } else if (nPlayer.GetSpellCost(PlayerScript.skill.Ability2) > nPlayer.energy || nPlayer.OnCooldown(1) || !nPlayer.OwnsSkill(PlayerScript.skill.Ability2)) {
                GUI.enabled = false;
                styleName += "BW";
            }
            if (GUILayout.Button("", styleName)) {
                sfxScript.PlayGUI("ButtonClick1", 1);
                if (nPlayer.selectedSpell == -1) {
                    nPlayer.UseAbility2();
                } else if (nPlayer.selectedSpell == 1) {
                    nPlayer.selectedSpell = -1;
                }
            }
            greyColor = GUI.enabled;
            GUI.enabled = true;
            GUI.color = Color.white;
            GUILayout.Label(nPlayer.GetSpellCost(PlayerScript.skill.Ability2) + "", "EnergyCost");
            GUILayout.BeginHorizontal();
            GUILayout.Label("W", "HotkeyLabelDS");
            if (greyColor) {
                GUILayout.Label("W", "HotkeyLabel2");
            } else {
                GUILayout.Label("W", "HotkeyLabel");
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }
        GUI.enabled = !nPlayer.idle;

        if (nPlayer.IsSkillEnabled(PlayerScript.skill.Ability3)) {
            GUILayout.BeginVertical();
            cooldown = nPlayer.GetCooldown(2);
            if (nPlayer.OnCooldown(2)) {
                GUILayout.Label(cooldown + "");
            } else {
                GUILayout.Label("");
            }
            styleName = "";
            styleName = nPlayer.GetFactionName(PlayerScript.skill.Ability3) + PlayerScript.skill.Ability3.ToString();
            if (nPlayer.selectedSpell == 2) {
                styleName += "Active";
            } else if (nPlayer.GetSpellCost(PlayerScript.skill.Ability3) > nPlayer.energy || nPlayer.OnCooldown(2) || !nPlayer.OwnsSkill(PlayerScript.skill.Ability3)) {
                GUI.enabled = false;
                styleName += "BW";
            }
            if (GUILayout.Button("", styleName)) {
                sfxScript.PlayGUI("ButtonClick1", 1);
                if (nPlayer.selectedSpell == -1) {
                    nPlayer.UseAbility3();
                } else if (nPlayer.selectedSpell == 2) {
                    nPlayer.selectedSpell = -1;
                }
            }
            greyColor = GUI.enabled;
            GUI.enabled = true;
            GUI.color = Color.white;
            GUILayout.Label(nPlayer.GetSpellCost(PlayerScript.skill.Ability3) + "", "EnergyCost");
            GUILayout.BeginHorizontal();
            GUILayout.Label("E", "HotkeyLabelDS");
            if (greyColor) {
                GUILayout.Label("E", "HotkeyLabel2");
            } else {
                GUILayout.Label("E", "HotkeyLabel");
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }
        GUI.enabled = true;
        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();
        GUILayout.EndArea();

        //Upgrade Button
        minimapWidth = GUI.skin.GetStyle("ResearchButton").fixedWidth;
        minimapHeight = GUI.skin.GetStyle("ResearchButton").fixedHeight;
        GUI.enabled = true;

        // The research and menu buttons share an area 2.2 button-heights tall in the bottom-right
        // corner, using the button style sizes just read into the reused minimap variables.
        GUILayout.BeginArea(new Rect(Screen.width - minimapWidth - 6, Screen.height - minimapHeight * 2.2f - 6, minimapWidth, minimapHeight * 2.2f));

        if (!nPlayer.disableResearch) {
            if (GUILayout.Button("RESEARCH", "ResearchButton")) {
                if (!gShowResearchWindow) {
                    sfxScript.PlayGUI("Open", 1);
                    gShowMenuWindow = false;
                    gShowHelpWindow = false;
                    gShowResearchWindow = true;
                    if (settingsScreen) {
                        settingsScreen.Hide();
                    }
                } else {
                    sfxScript.PlayGUI("Close", 1);
                    gShowResearchWindow = false;
                }
            }
        } else {
            GUILayout.FlexibleSpace();
        }

        GUI.enabled = true;
        // The menu button stays disabled for the first five seconds after the level loads.
        if (Time.timeSinceLevelLoad < 5) {
            GUI.enabled = false;
        }
        if (GUILayout.Button("MENU", "ResearchButton")) {
            if (!gShowMenuWindow) {
                sfxScript.PlayGUI("Open", 1);
                gShowHelpWindow = false;
                gShowResearchWindow = false;
                gShowMenuWindow = true;
                if (settingsScreen) {
                    settingsScreen.Hide();
                }
            } else {
                sfxScript.PlayGUI("Close", 1);
                gShowMenuWindow = false;
            }
        }
        GUI.enabled = true;

        GUILayout.EndArea();

        GUI.enabled = gShowHelpWindow;
        // A window is drawn while open or while its fade colour is still visibly above clear.
        // GUI.enabled follows the open flag, so a window fading out cannot be clicked.
        if (gShowHelpWindow || (!gShowHelpWindow && !ColorRange(showHelpColor,Color.clear,1))) {
            ShowHelp();
        }
        GUI.enabled = true;

        GUI.enabled = gShowMenuWindow;
        if (gShowMenuWindow || (!gShowMenuWindow && !ColorRange(showMenuColor, Color.clear, 1))) {
            ShowMenu();
        }
        GUI.enabled = true;

        GUI.enabled = gShowResearchWindow;
        if (gShowResearchWindow || (!gShowResearchWindow && !ColorRange(showResearchColor, Color.clear, 1))) {
            ShowUpgradeWindow();
        }
        GUI.enabled = true;

        // The score screen takes over: all windows are closed and the settings screen hidden on
        // every call while it shows.
        if (showDefeatScreen || showVictoryScreen) {
            gShowHelpWindow = false;
            gShowMenuWindow = false;
            gShowResearchWindow = false;
            if (settingsScreen != null) {
                settingsScreen.Hide();
            }
            ShowScoreScreen();
        }

        // Depth is restored before the fades are updated; the fades only change colours used on
        // the next call.
        GUI.depth = tempDepth;

        // Each OnGUI call moves the window colours 10% closer to their target, so the speed
        // depends on how often OnGUI runs. Alpha falls as 0.9^n and reaches 1/255 after about 53
        // calls.
        float windowFadeRate = .1f;
        if (gShowHelpWindow) {
            showHelpColor = Color.Lerp(showHelpColor, Color.white, windowFadeRate);
        } else {
            showHelpColor = Color.Lerp(showHelpColor, Color.clear, windowFadeRate);
        }
        if (gShowMenuWindow) {
            showMenuColor = Color.Lerp(showMenuColor, Color.white, windowFadeRate);
        } else {
            showMenuColor = Color.Lerp(showMenuColor, Color.clear, windowFadeRate);
        }
        if (gShowResearchWindow) {
            showResearchColor = Color.Lerp(showResearchColor, Color.white, windowFadeRate);
        } else {
            showResearchColor = Color.Lerp(showResearchColor, Color.clear, windowFadeRate);
        }
    }

    /// <summary>
    /// Full-screen grey overlay showing the seconds left before the stalled game is abandoned.
    /// </summary>
    private void ShowLagCounter() {
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height), "", "LagGray");
        GUILayout.Label("WAITING  FOR  PLAYER\n\n" + Mathf.RoundToInt(deadTime), "LagCounter");
        GUILayout.EndArea();
    }

    /// <summary>
    /// True while this instance is hosting or connected; Network clears both states after a
    /// disconnect, which is why Awake keeps wasNetworkedGame.
    /// </summary>
    public static bool IsNetworkedGame() {
        return Network.isServer || Network.isClient;
    }

    /// <summary>
    /// Draws the opponent's owned unit types down the right edge in a separate skin and restores
    /// the HUD skin afterwards, so later HUD styles still resolve.
    /// </summary>
    private void DrawSpyPane() {
        GUISkin temp = GUI.skin;
        GUI.skin = spySkin;
        float spyWindowWidth = GUI.skin.GetStyle("SpyWindow").fixedWidth;
        GUILayout.BeginArea(new Rect(Screen.width - spyWindowWidth, 0, spyWindowWidth, Screen.height));
        GUILayout.BeginVertical();

        DrawSpyTile(PlayerScript.skill.Fighter);
        DrawSpyTile(PlayerScript.skill.Bomber);
        DrawSpyTile(PlayerScript.skill.DefensiveSupport);
        DrawSpyTile(PlayerScript.skill.OffensiveSupport);
        DrawSpyTile(PlayerScript.skill.Aoe);
        DrawSpyTile(PlayerScript.skill.Big);

        GUILayout.EndVertical();
        GUILayout.EndArea();
        GUI.skin = temp;
    }

    /// <summary>
    /// Shows one opponent unit only when nPlayer and its enemy exist and the enemy owns it; weapon
    /// rank is drawn as a row of ticks above hull rank.
    /// </summary>
    private void DrawSpyTile(PlayerScript.skill skill) {
        if (nPlayer && nPlayer.enemy && nPlayer.enemy.OwnsSkill(skill)) {
            int weapon = nPlayer.enemy.GetRank(skill);
            int hull = nPlayer.enemy.GetRank(skill, true);
            GUILayout.BeginHorizontal();
            GUILayout.Label("", nPlayer.enemy.GetFactionName(skill) + skill.ToString());
            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();
            // One tick is drawn per rank point up to RANK_CAP, so a rank above the cap still shows
            // only RANK_CAP ticks.
            for (int i = 0; i < PlayerScript.RANK_CAP; i++) {
                if (weapon > i) {
                    GUILayout.Label("", "UpgradeTick");
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            for (int i = 0; i < PlayerScript.RANK_CAP; i++) {
                if (hull > i) {
                    GUILayout.Label("", "UpgradeTick");
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
        }
    }

    private Color showHelpColor;
    /// <summary>
    /// Full-screen clicks on either side of the window close it. Those side strips are invisible
    /// buttons, so only the centred panel keeps clicks.
    /// </summary>
    private void ShowHelp() {
        GUI.color = showHelpColor;
        // Screen.width / 2 is integer division. With width 1280 and a 600 px window, each side
        // strip is 340 px wide, and the window spans 340 to 940.
        float sideWidth = (Screen.width / 2) - HelpWindowWidth / 2;
        GUILayout.BeginArea(new Rect(0, 0, sideWidth, Screen.height));
        if (GUILayout.Button("", "OutterButton")) {
            gShowHelpWindow = false;
        }
        GUILayout.EndArea();
        GUILayout.BeginArea(new Rect(sideWidth + HelpWindowWidth, 0, sideWidth, Screen.height));
        if (GUILayout.Button("", "OutterButton")) {
            gShowHelpWindow = false;
        }
        GUILayout.EndArea();
        GUILayout.BeginArea(new Rect(sideWidth, (Screen.height / 2) - HelpWindowHeight / 2, HelpWindowWidth, HelpWindowHeight));
        GUILayout.BeginVertical("HelpWindow");

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        // Each tab button gets the Active style when it is the current tab; clicking one sets its
        // flag and clears the other three.
        string buttonStyle = "HelpButton";
        if (gHelpHotkey) {
            buttonStyle += "Active";
        }
        if (GUILayout.Button("HOTKEYS", buttonStyle)) {
            gHelpHotkey = true;
            gHelpAlliance = false;
            gHelpExiles = false;
            gHelpPirates = false;
        }
        buttonStyle = "HelpButton";
        if (gHelpAlliance) {
            buttonStyle += "Active";
        }
        if (GUILayout.Button("ALLIANCE", buttonStyle)) {
            gHelpHotkey = false;
            gHelpAlliance = true;
            gHelpExiles = false;
            gHelpPirates = false;
        }
        buttonStyle = "HelpButton";
        if (gHelpPirates) {
            buttonStyle += "Active";
        }
        if (GUILayout.Button("CYBORGS", buttonStyle)) {
            gHelpHotkey = false;
            gHelpAlliance = false;
            gHelpExiles = false;
            gHelpPirates = true;
        }
        buttonStyle = "HelpButton";
        if (gHelpExiles) {
            buttonStyle += "Active";
        }
        if (GUILayout.Button("EXILES", buttonStyle)) {
            gHelpHotkey = false;
            gHelpAlliance = false;
            gHelpExiles = true;
            gHelpPirates = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        // The hotkey tab is a static two-column table; it must be edited by hand to stay in step
        // with the keys handled in the event block at the top of OnGUI.
        if (gHelpHotkey) {
            GUILayout.BeginHorizontal();
            GUILayout.BeginVertical();
            GUILayout.Label("Ships:", "HelpText2");
            GUILayout.Label("Ability 1:", "HelpText2");
            GUILayout.Label("Ability 2:", "HelpText2");
            GUILayout.Label("Ability 3:", "HelpText2");
            GUILayout.Label("Move camera left:", "HelpText2");
            GUILayout.Label("Move camera right:", "HelpText2");
            GUILayout.Label("Research:", "HelpText2");
            GUILayout.Label("Menu or close window:", "HelpText2");
            GUILayout.EndVertical();
            GUILayout.BeginVertical();
            GUILayout.Label("1-7", "HelpText2");
            GUILayout.Label("8 or Q", "HelpText2");
            GUILayout.Label("9 or W", "HelpText2");
            GUILayout.Label("0 or E", "HelpText2");
            GUILayout.Label("A", "HelpText2");
            GUILayout.Label("D", "HelpText2");
            GUILayout.Label("R", "HelpText2");
            GUILayout.Label("ESC", "HelpText2");
            GUILayout.EndVertical();
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }

        if (gHelpAlliance) {
            ShowHelpShipsAbilities(ShipScript.Faction.ALLIANCE);
        }
        if (gHelpExiles) {
            ShowHelpShipsAbilities(ShipScript.Faction.EXILES);
        }
        if (gHelpPirates) {
            ShowHelpShipsAbilities(ShipScript.Faction.PIRATES);
        }

        GUILayout.EndVertical();
        GUILayout.EndArea();
        GUI.color = Color.white;
    }
    /// <summary>
    /// Help topic shown in the faction tabs; it starts at the enum's zero value and is shared by
    /// all three faction tabs, so switching factions keeps the selected unit.
    /// </summary>
    private PlayerScript.skill activeHelpSkillTopic;
    /// <summary>
    /// The selected topic gets the plain faction style and every other button the BW style.
    /// </summary>
    private void ShowHelpSkillButton(string faction, string name, PlayerScript.skill skill) {
        string unavailable = "BW";
        if (activeHelpSkillTopic == skill) {
            unavailable = "";
        }
        if (GUILayout.Button("", faction + name + unavailable)) {
            activeHelpSkillTopic = skill;
        }
    }
    /// <summary>
    /// Builds style names from the faction name plus the unit or ability name, then shows the
    /// title, description and any weapon or hull upgrade text for the current topic. Rows whose
    /// text is empty are left out.
    /// </summary>
    private void ShowHelpShipsAbilities(ShipScript.Faction faction) {
        string factionString = PlayerScript.GetFactionName(faction);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        ShowHelpSkillButton(factionString, "Miner", PlayerScript.skill.Miner);
        ShowHelpSkillButton(factionString, "Fighter", PlayerScript.skill.Fighter);
        ShowHelpSkillButton(factionString, "Bomber", PlayerScript.skill.Bomber);
        ShowHelpSkillButton(factionString, "OffensiveSupport", PlayerScript.skill.OffensiveSupport);
        ShowHelpSkillButton(factionString, "DefensiveSupport", PlayerScript.skill.DefensiveSupport);
        ShowHelpSkillButton(factionString, "Aoe", PlayerScript.skill.Aoe);
        ShowHelpSkillButton(factionString, "Big", PlayerScript.skill.Big);
        ShowHelpSkillButton(factionString, "Ability1", PlayerScript.skill.Ability1);
        ShowHelpSkillButton(factionString, "Ability2", PlayerScript.skill.Ability2);
        ShowHelpSkillButton(factionString, "Ability3", PlayerScript.skill.Ability3);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(PlayerScript.GetShipName(activeHelpSkillTopic, faction).ToUpper(), "HelpTitle");
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal("HelpRow");
        GUILayout.FlexibleSpace();
        GUILayout.Label("", "HelpInfo");
        GUILayout.Label(PlayerScript.GetDescription(activeHelpSkillTopic, faction), "HelpText");
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        string upgradeText = PlayerScript.GetWeaponUpgradeText(activeHelpSkillTopic, faction);
        if (upgradeText != "") {
            GUILayout.BeginHorizontal("HelpRow");
            GUILayout.FlexibleSpace();
            GUILayout.Label("", "HelpGreen");
            GUILayout.Label(PlayerScript.GetWeaponUpgradeText(activeHelpSkillTopic, faction), "HelpUpgrade");
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }
        
        upgradeText = PlayerScript.GetHullUpgradeText(activeHelpSkillTopic, faction);
        if (upgradeText != "") {
            GUILayout.BeginHorizontal("HelpRow");
            GUILayout.FlexibleSpace();
            GUILayout.Label("", "HelpBlue");
            GUILayout.Label(PlayerScript.GetHullUpgradeText(activeHelpSkillTopic, faction), "HelpUpgrade");
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }
    }

    /// <summary>
    /// Opened by the menu button or Escape. It is laid out like the help window, with side strips
    /// that close it.
    /// </summary>
    private void ShowMenu() {
        GUI.color = showMenuColor;
        float sideWidth = (Screen.width / 2) - MenuWindowWidth / 2;
        GUILayout.BeginArea(new Rect(0, 0, sideWidth, Screen.height));
        if (GUILayout.Button("", "OutterButton")) {
            gShowMenuWindow = false;
        }
        GUILayout.EndArea();
        GUILayout.BeginArea(new Rect(sideWidth + MenuWindowWidth, 0, sideWidth, Screen.height));
        if (GUILayout.Button("", "OutterButton")) {
            gShowMenuWindow = false;
        }
        GUILayout.EndArea();
        GUILayout.BeginArea(new Rect(sideWidth, (Screen.height / 2) - MenuWindowHeight / 2, MenuWindowWidth, MenuWindowHeight));
        GUILayout.BeginVertical("MenuWindow");

        GUILayout.Label("MENU", "MenuTitle");

        // Pause exists only offline. PAUSE saves the current time scale into timeScale and sets
        // paused, and Update then drives Time.timeScale to 0; UNPAUSE shows whenever the scale is
        // already 0.
        if (!IsNetworkedGame()) {
            if (Time.timeScale > 0) {
                if (GUILayout.Button("PAUSE", "MenuButton")) {
                    if (Time.timeScale > 0) {
                        timeScale = Time.timeScale;
                    }
                    paused = true;
                }
            } else {
                if (GUILayout.Button("UNPAUSE", "MenuButton")) {
                    paused = false;
                }
            }
        }
        if (GUILayout.Button("HELP", "MenuButton")) {
            sfxScript.PlayGUI("Open", 1);
            gShowMenuWindow = false;
            gShowHelpWindow = true;
        }

        // The settings screen is created from Resources on first use and kept afterwards, so later
        // calls only show it again.
        if (GUILayout.Button("SETTINGS", "MenuButton")) {
            sfxScript.PlayGUI("Open",1);
            if (settingsScreen == null) {
                GameObject g = (GameObject)Instantiate(Resources.Load("SettingsScreenPrefab"));
                settingsScreen = g.GetComponent<SettingsScreenScript>();
                settingsScreen.sfx = sfxScript;
            }
            settingsScreen.Show();
            gShowMenuWindow = false;
        }
        GUI.enabled = true;
        // In a networked game, quitting sets the local player's mothership health to zero, so the
        // match ends through the normal defeat path; offline it loads the menu scene at once.
        if (GUILayout.Button("QUIT", "MenuButton")) {
            isShuttingDown = true;
            if (Network.isClient || Network.isServer) {
                if (Network.isClient) {
                    player2.mothership.currentHealth = 0;
                } else if (Network.isServer) {
                    player1.mothership.currentHealth = 0;
                }
            } else {
                Application.LoadLevel("testMenu");
            }
        }

        GUILayout.EndVertical();
        GUILayout.EndArea();
        GUI.color = Color.white;
    }

    /// <summary>
    /// Raised on every exit path (quit, exit to menu, next scenario, application quit) before the
    /// scene is left or the game ends.
    /// </summary>
    public bool isShuttingDown = false;
    private bool wasNetworkedGame = false;
    /// <summary>
    /// Fixed 640x480 panel centred on screen. The rows show the animated counters from Update next
    /// to the weights Update applies: 25 per kill, -5 per loss, 100 per research and 5 per metal.
    /// </summary>
    private void ShowScoreScreen() {
        float windowWidth = 640;
        float windowHeight = 480;
        GUILayout.BeginArea(new Rect(Screen.width / 2 - windowWidth / 2, Screen.height / 2 - windowHeight / 2, windowWidth, windowHeight));
        GUILayout.BeginVertical("ScoreScreenBG");
        GUILayout.BeginHorizontal();

        if (showVictoryScreen) {
            GUILayout.Label("VICTORY", "scoreVictory");
        } else {
            GUILayout.Label("DEFEAT", "scoreDefeat");
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();

        GUILayout.BeginVertical();
        GUILayout.Label("SHIPS KILLED", "scoreText");
        GUILayout.Label("SHIPS LOST", "scoreText");
        GUILayout.Label("RESEARCH", "scoreText");
        GUILayout.Label("RESOURCES COLLECTED", "scoreText");
        GUILayout.Label("");
        GUILayout.Label("SCORE", "scoreText");
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        GUILayout.Label(Mathf.RoundToInt(scoreShipsKilled) + "", "scoreTextCentered");
        GUILayout.Label(Mathf.RoundToInt(scoreShipsLost) + "", "scoreTextCentered");
        GUILayout.Label(Mathf.RoundToInt(scoreResearch) + "", "scoreTextCentered");
        GUILayout.Label(Mathf.RoundToInt(scoreResources) + "", "scoreTextCentered");
        GUILayout.Label("");
        if (scoreCurrent < 0) {
            scoreCurrent = 0;
        }
        GUILayout.Label(Mathf.RoundToInt(scoreCurrent) + "", "scoreTextCentered");
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        GUILayout.Label(" * ", "scoreTextMult");
        GUILayout.Label(" * ", "scoreTextMult");
        GUILayout.Label(" * ", "scoreTextMult");
        GUILayout.Label(" * ", "scoreTextMult");
        GUILayout.Label("");
        GUILayout.Label("", "scoreTextMult");
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        GUILayout.Label("25", "scoreTextMult");
        GUILayout.Label("-5", "scoreTextMult");
        GUILayout.Label("100", "scoreTextMult");
        GUILayout.Label("5", "scoreTextMult");
        GUILayout.Label("");
        GUILayout.Label("", "scoreTextMult");
        GUILayout.EndVertical();

        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("PARTS EARNED", "scoreText");
        GUILayout.FlexibleSpace();
        // Parts are drawn as one icon each, clamped to between 0 and 5 icons.
        if (partsEarned > 5) {
            partsEarned = 5;
        }
        if (partsEarned < 0) {
            partsEarned = 0;
        }
        for (int x = 0; x < partsEarned; x++) {
            GUILayout.Label("", "scoreParts");
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // Exit unlocks offline once the tally has finished; in a scenario, scenarioRecorded must
        // also be set, and networked games may always exit. The CONTINUE button shares the same
        // enabled state.
        GUI.enabled = false;
        if (scoreCurrent == scoreFinal && !scenarioFlag) {
            GUI.enabled = true;
        }
        if (scenarioFlag && scenarioRecorded && scoreCurrent == scoreFinal) {
            GUI.enabled = true;
        }
        if (IsNetworkedGame()) {
            GUI.enabled = true;
        }
        // A host also removes its listing from the master server before disconnecting; then the
        // menu scene loads.
        if (GUILayout.Button("EXIT TO MENU", "scoreButton")) {
            isShuttingDown = true;
            if (Network.isClient || Network.isServer) {
                if (Network.isServer) {
                    MasterServer.UnregisterHost();
                }
                Network.Disconnect();
            }
            Application.LoadLevel("testMenu");
        }
        if (scenarioFlag) {
            if (GUILayout.Button("CONTINUE", "scoreButton")) {
                LoadNextScenario();
            }
        }
        GUI.enabled = true;
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }
    /// <summary>
    /// Leaves a marker object named ScenarioCompleted that survives the scene change, then returns
    /// to the menu scene.
    /// </summary>
    private void LoadNextScenario() {
        GameObject completedScenario = new GameObject("ScenarioCompleted");
        DontDestroyOnLoad(completedScenario);
        isShuttingDown = true;
        Application.LoadLevel("testMenu");
    }

    private Color showResearchColor;
    /// <summary>
    /// Research window: side strips close it, and the centre lists one tile per combat unit type;
    /// miners get no tile.
    /// </summary>
    private void ShowUpgradeWindow() {
        GUI.color = showResearchColor;
        float sideWidth = (Screen.width / 2) - ResearchWindowWidth / 2;
        GUILayout.BeginArea(new Rect(0, 0, sideWidth, Screen.height));
        if (GUILayout.Button("", "OutterButton")) {
            gShowResearchWindow = false;
        }
        GUILayout.EndArea();
        GUILayout.BeginArea(new Rect(sideWidth + ResearchWindowWidth, 0, sideWidth, Screen.height));
        if (GUILayout.Button("", "OutterButton")) {
            gShowResearchWindow = false;
        }
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(sideWidth, (Screen.height / 2) - ResearchWindowHeight / 2, ResearchWindowWidth, ResearchWindowHeight));
        GUILayout.BeginHorizontal("ResearchWindow");
        GUILayout.FlexibleSpace();
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        ShowResearchTile(PlayerScript.skill.Fighter);
        ShowResearchTile(PlayerScript.skill.Bomber);
        ShowResearchTile(PlayerScript.skill.DefensiveSupport);
        ShowResearchTile(PlayerScript.skill.OffensiveSupport);
        ShowResearchTile(PlayerScript.skill.Aoe);
        ShowResearchTile(PlayerScript.skill.Big);
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndArea();

        GUI.color = Color.white;
    }
    /// <summary>
    /// Unit types that are not enabled get no tile. A type that is not owned shows its price and a
    /// PURCHASE button; an owned type shows weapon and hull ranks with upgrade controls.
    /// </summary>
    private void ShowResearchTile(PlayerScript.skill skill) {
        if (!nPlayer.IsSkillEnabled(skill)) {
            return;
        }
        string factionAndSkill = nPlayer.GetFactionName(skill) + skill.ToString();
        int curWeaponRank = nPlayer.GetRank(skill);
        int curHullRank = nPlayer.GetRank(skill, true);
        // Zero or less means enough other ships are unlocked to research this one; a positive
        // value is shown as the number still needed, and the tile uses the BW background.
        int unlocksLeft = nPlayer.GetRequiredUnlocks(skill) - nPlayer.GetNumUnlockedShips();

        if (unlocksLeft <= 0) {
            GUILayout.BeginHorizontal("ResearchTile");
        } else {
            GUILayout.BeginHorizontal("ResearchTileBW");
        }

        // Not owned yet: icon, name, then either the purchase price or the unlock requirement,
        // then the purchase control.
        if (!nPlayer.OwnsSkill(skill)) {

            GUILayout.Label("", factionAndSkill + "BW");

            GUILayout.BeginVertical();
            GUILayout.Label(PlayerScript.GetShipName(skill, nPlayer.GetFaction(skill)), "ResearchTitle");
            GUILayout.EndVertical();

            GUILayout.FlexibleSpace();

            GUILayout.BeginVertical(GUILayout.Width(150));
            GUILayout.FlexibleSpace();
            if (unlocksLeft <= 0) {
                GUILayout.BeginHorizontal();
                GUILayout.Label("", "ResearchGem");
                GUILayout.Label(String.Concat(nPlayer.PurchasePrice(skill), ""), "ResearchCost");
                GUILayout.EndHorizontal();

            } else {
                GUILayout.Button("Requires " + unlocksLeft + "  Unlocks", "ResearchLocked");
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();

            GUILayout.FlexibleSpace();
            GUILayout.BeginVertical(GUILayout.Width(150));
            GUILayout.FlexibleSpace();
            if (unlocksLeft <= 0) {
                // A timer of -1 means nothing is being researched for this skill; otherwise the
                // purchase in progress is shown as a percentage.
                if (nPlayer.GetUpgradeTimer(skill) == -1) {
                    if (!nPlayer.CanPurchase(skill)) {
                        GUI.enabled = false;
                    }
                    if (paused) {
                        GUI.enabled = false;
                    }
                    if (GUILayout.Button("PURCHASE", "ResearchButton")) {
                        nPlayer.PurchaseSkill(skill);
                        sfxScript.PlayGUI("ButtonClick3", 1);
                    }
                    GUI.enabled = true;
                } else {
                    // Delays are treated as milliseconds while the timer is in seconds. For a
                    // 20000 ms purchase ending 5 s from now, elapsed = 20000 - 5000 = 15000, shown
                    // as 75%.
                    int totalTime = nPlayer.GetPurchaseDelay(skill);
                    float timeRemaining = nPlayer.GetUpgradeTimer(skill) - Time.time;
                    int elapsedTime = totalTime - Mathf.RoundToInt(timeRemaining * 1000);
                    float percent = (elapsedTime / (float)totalTime) * 100;
                    GUILayout.Label(Mathf.RoundToInt(percent) + "%", "ResearchCost");
                }
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();

            GUILayout.FlexibleSpace();
        }
        // Owned: name, current weapon and hull ranks, costs or progress, one pip column per rank
        // up to RANK_CAP, and two upgrade buttons.
        if (nPlayer.OwnsSkill(skill)) {
            if (GUILayout.Button("", factionAndSkill)) {
                nPlayer.PurchaseSkill(skill);
            }

            GUILayout.BeginVertical();
            GUILayout.Label(PlayerScript.GetShipName(skill, nPlayer.GetFaction(skill)), "ResearchTitle");
            GUILayout.EndVertical();

            GUILayout.FlexibleSpace();

            GUILayout.BeginVertical();
            GUILayout.Label("Weapon:", "ResearchTitle");
            GUILayout.Label("Hull:", "ResearchTitle");
            GUILayout.EndVertical();

            GUILayout.BeginVertical();
            GUILayout.Label(curWeaponRank + "", "ResearchCost");
            GUILayout.Label(curHullRank + "", "ResearchCost");
            GUILayout.EndVertical();

            GUILayout.FlexibleSpace();

            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal(GUILayout.Width(120));
            // At the cap the slot shows Max; otherwise it shows the next rank's cost, or a
            // progress percentage worked out the same way as the purchase timer.
            if (curWeaponRank >= PlayerScript.RANK_CAP) {
                GUILayout.Label("Max", "ResearchCost");
            } else {
                if (nPlayer.GetUpgradeTimer(skill) == -1) {
                    GUILayout.Label("", "ResearchGem");
                    GUILayout.Label(String.Concat(nPlayer.GetUpgradeCost(skill, curWeaponRank), ""), "ResearchCost");
                } else {
                    int totalTime = nPlayer.GetUpgradeDelay(skill, curWeaponRank);
                    float timeRemaining = nPlayer.GetUpgradeTimer(skill) - Time.time;
                    int elapsedTime = totalTime - Mathf.RoundToInt(timeRemaining * 1000);
                    float percent = (elapsedTime / (float)totalTime) * 100;
                    GUILayout.Label(Mathf.RoundToInt(percent) + "%", "ResearchCost");
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal(GUILayout.Width(120));
            if (curHullRank >= PlayerScript.RANK_CAP) {
                GUILayout.Label("Max", "ResearchCost");
            } else {
                if (nPlayer.GetUpgradeTimer(skill, true) == -1) {
                    GUILayout.Label("", "ResearchGem");
                    GUILayout.Label(String.Concat(nPlayer.GetUpgradeCost(skill, curHullRank), ""), "ResearchCost");
                } else {
                    int totalTime = nPlayer.GetUpgradeDelay(skill, curHullRank);
                    float timeRemaining = nPlayer.GetUpgradeTimer(skill, true) - Time.time;
                    int elapsedTime = totalTime - Mathf.RoundToInt(timeRemaining * 1000);
                    float percent = (elapsedTime / (float)totalTime) * 100;
                    GUILayout.Label(Mathf.RoundToInt(percent) + "%", "ResearchCost", GUILayout.Width(100));
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();

            GUILayout.FlexibleSpace();

            // Column x lights the weapon pip when weapon rank is at least x and the hull pip when
            // hull rank is at least x, so rank 2 of cap 4 lights the first two columns.
            for (int x = 1; x <= PlayerScript.RANK_CAP; x++) {
                GUILayout.BeginVertical();
                if (curWeaponRank >= x) {
                    GUILayout.Label("", "ResearchTier1");
                } else {
                    GUI.enabled = false;
                    GUILayout.Label("", "ResearchTierOff");
                    GUI.enabled = true;
                }
                if (curHullRank >= x) {
                    GUILayout.Label("", "ResearchTier2");
                } else {
                    GUI.enabled = false;
                    GUILayout.Label("", "ResearchTierOff");
                    GUI.enabled = true;
                }
                GUILayout.EndVertical();
            }
            GUILayout.BeginVertical();
            // The weapon button is disabled at the cap or when nPlayer refuses the upgrade, and
            // also while paused; the hull button follows the same rules with the hull flag.
            if (curWeaponRank >= PlayerScript.RANK_CAP || !nPlayer.CanUpgrade(skill)) {
                GUI.enabled = false;
                GUILayout.Button("", "ResearchTierButtonOff");
                GUI.enabled = true;
            } else {
                if (paused) {
                    GUI.enabled = false;
                }
                if (GUILayout.Button("", "ResearchTierButton")) {
                    nPlayer.StartUpgrade(skill);
                    sfxScript.PlayGUI("ButtonClick3", 1);
                }
                GUI.enabled = true;
            }
            if (curHullRank >= PlayerScript.RANK_CAP || !nPlayer.CanUpgrade(skill, true)) {
                GUI.enabled = false;
                GUILayout.Button("", "ResearchTierButtonOff");
                GUI.enabled = true;
            } else {
                if (paused) {
                    GUI.enabled = false;
                }
                if (GUILayout.Button("", "ResearchTierButtonBlue")) {
                    nPlayer.StartUpgrade(skill, true);
                    sfxScript.PlayGUI("ButtonClick3", 1);
                }
                GUI.enabled = true;
            }
            GUILayout.EndVertical();
        }

        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Shows the upgrade banner for the ship type with index i at full opacity, using nPlayer's
    /// faction ship name; Update then fades it.
    /// </summary>
    internal void UpgradeCompleteMessage(int i) {
        researchCompleteAlpha = 1;
        ResearchComplete.material.color = new Color(researchCompleteColor.r, researchCompleteColor.g, researchCompleteColor.b, researchCompleteAlpha);
        PlayerScript.skill skill = nPlayer.GetShipSkillByInt(i);
        ResearchComplete.text = (PlayerScript.GetShipName(skill, nPlayer.GetFaction(skill)) + " upgrade complete.");
        sfxScript.PlayGUI("UpgradeComplete", 1);
    }

    internal void ResearchCompleteMessage(int i) {
        researchCompleteAlpha = 1;
        ResearchComplete.material.color = new Color(researchCompleteColor.r, researchCompleteColor.g, researchCompleteColor.b, researchCompleteAlpha);
        PlayerScript.skill skill = nPlayer.GetShipSkillByInt(i);
        ResearchComplete.text = (PlayerScript.GetShipName(skill, nPlayer.GetFaction(skill)) + " research complete.");
        sfxScript.PlayGUI("ResearchComplete", 1);
    }

    /// <summary>
    /// Shows free text in the same banner at full alpha, with the research-complete sound.
    /// </summary>
    internal void BannerMessage(string s) {
        researchCompleteAlpha = 1;
        ResearchComplete.material.color = new Color(researchCompleteColor.r, researchCompleteColor.g, researchCompleteColor.b, researchCompleteAlpha);
        ResearchComplete.text = s;
        sfxScript.PlayGUI("ResearchComplete", 1);
    }

    private float fadeRate = 5;
    /// <summary>
    /// True when every channel, alpha included, differs by no more than range/255. With range 1, a
    /// window counts as faded out once each channel is within about 0.0039 of clear.
    /// </summary>
    private bool ColorRange(Color color1, Color color2, float range) {
        bool redClose = false;
        bool greenClose = false;
        bool blueClose = false;
        bool alphaClose = false;
        // Converts the tolerance from 0–255 steps to Unity's 0–1 colour scale.
        range = range / 255;
        if (Mathf.Abs(color1.r - color2.r) <= range) {
            redClose = true;
        }
        if (Mathf.Abs(color1.g - color2.g) <= range) {
            greenClose = true;
        }
        if (Mathf.Abs(color1.b - color2.b) <= range) {
            blueClose = true;
        }
        if (Mathf.Abs(color1.a - color2.a) <= range) {
            alphaClose = true;
        }
        if (redClose && greenClose && blueClose && alphaClose) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Health bar textures chosen in Awake for the local side's point of view, read through the
    /// three getters below.
    /// </summary>
    private Texture2D backdropTexture;
    private Texture2D healthBarTexture;
    private Texture2D healthBarTextureEnemy;

    public bool enableSct;
    internal Texture GetBackdropTexture() {
        return backdropTexture;
    }

    internal Texture GetHealthbarTexture() {
        return healthBarTexture;
    }

    internal Texture GetHealthbarEnemyTexture() {
        return healthBarTextureEnemy;
    }

    /// <summary>
    /// Host-side callback when the client leaves: resets the time scale, drops buffered RPCs in
    /// group 0, removes player2's mothership so the match ends for the host, then closes the server
    /// and its master server listing.
    /// </summary>
    void OnPlayerDisconnected(NetworkPlayer player) {
        Time.timeScale = 1;
        Debug.Log("Clean up after player " + player);
        Network.RemoveRPCsInGroup(0);
        if (Network.isServer) {
            if (player2.mothership) {
                Destroy(player2.mothership);
            }
            Network.Disconnect();
            MasterServer.UnregisterHost();
        }
    }

    /// <summary>
    /// Client side: whatever the cause, player1's mothership is removed, so the end-of-match check
    /// concludes the game.
    /// </summary>
    void OnDisconnectedFromServer(NetworkDisconnection info) {
        Time.timeScale = 1;
        if (Network.isServer) {
            Debug.Log("Local server connection disconnected");
        } else {
            if (info == NetworkDisconnection.LostConnection) {
                Debug.Log("Lost connection to the server");
            } else {
                Debug.Log("Successfully diconnected from the server");
            }
            if (player1.mothership) {
                Destroy(player1.mothership);
            }
        }
    }
    /// <summary>
    /// Restores normal time and leaves the network on quit; a host also unregisters from the master
    /// server.
    /// </summary>
    void OnApplicationQuit() {
        Time.timeScale = 1;
        isShuttingDown = true;
        if (IsNetworkedGame()) {
            if (Network.isServer) {
                MasterServer.UnregisterHost();
            }
            Network.Disconnect();
        }
    }
    private TutorialScript tutorial;
    public bool testCamForceLoc;
    public bool testCamForceObj;
    /// <summary>
    /// Level time at which the loading screen began fading; the HUD clock subtracts it.
    /// </summary>
    private float startTimeAfterLoad;
    /// <summary>
    /// Time scale saved when pausing from the menu; Update sets Time.timeScale from paused without
    /// reading it.
    /// </summary>
    private float timeScale;
    /// <summary>
    /// Offline pause state: Update turns it into a time scale of 0, and the research purchase and
    /// upgrade buttons are disabled while it is set.
    /// </summary>
    private bool paused;
    public SettingsScreenScript settingsScreen;
}
