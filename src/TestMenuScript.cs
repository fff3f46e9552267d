/*
 * Runs the game's main menu screen with Unity's immediate-mode GUI. It draws a main menu plus
 * skirmish, campaign, credits, upgrades and multiplayer panels, a settings toggle and a startup
 * fade. Update owns the per-frame state: it polls the connection test, drifts the menu object side
 * to side, runs the master-server probe and host-list polling, and eases each panel's tint toward
 * white or clear to match that panel's show switch. OnGUI then draws each panel whose switch is on
 * or whose tint has not yet faded out, and buttons change what is shown mostly by calling
 * HideEverything and then setting one switch. Starting a match or mission copies the chosen
 * factions, modes and difficulty onto the SettingsScript created in Awake and asks it to load a
 * scene, after which hideGUI stops all drawing; Unity's network callbacks feed the same flags that
 * the multiplayer panel reads.
 */
using UnityEngine;
using System;

public class TestMenuScript : MonoBehaviour
{
    /// <summary>
    /// Appended to "Build " or, in demo builds, "Demo " in the bottom-left label.
    /// </summary>
    private string buildText = "1.0.1";

    public GUISkin skin;
    public BackgroundScript background;

    //SKIRMISH MENU
    private bool alliance = true;
    /// <summary>
    /// pirates holds the player's CYBORGS choice. Together with alliance (on by default), exiles,
    /// random and scramble it forms the player's faction selection. Each selection button in the
    /// skirmish and multiplayer panels sets its own flag and clears the other four, and LoadMock1
    /// resolves random into one of the three factions before handing them to the loader.
    /// </summary>
    private bool pirates;
    private bool exiles;
    private bool random;
    private bool scramble;
    /// <summary>
    /// The computer's faction choice for skirmish, one flag per button. compRandom is on by
    /// default, so a fresh skirmish pits the player against a random faction. LoadMock1 resolves
    /// compRandom into one of the three faction flags but still passes compRandom itself to the
    /// loader.
    /// </summary>
    private bool compAlliance;
    private bool compPirates;
    private bool compExiles;
    private bool compRandom = true;
    private bool compScramble;
    public SFXScript sfxScript;
    private Color alpha0;

    // TOP LEVEL GUI SWITCHES
    public bool showSkirmishMenu;
    /// <summary>
    /// Panel switches read by OnGUI and Update. Most buttons call HideEverything before setting the
    /// one they want, so usually only one is on. Update turns showMainMenu back on whenever the
    /// settings screen exists and is hidden while all five other switches are off.
    /// </summary>
    public bool showCampaignMenu;
    public bool showCredits;
    public bool showUpgrades;
    public bool showMultiplayerMenu;

    // MENU COLORS
    public Color showSkirmishColor = Color.clear;
    /// <summary>
    /// Tint colors, one per panel. Update moves each toward white while its switch is on and toward
    /// clear while it is off. OnGUI keeps drawing a switched-off panel, disabled, until its color
    /// is within 1/255 of clear, and that is what produces the cross-fade between panels.
    /// </summary>
    public Color showCampaignColor = Color.clear;
    public bool showMainMenu = true;
    public Color showMainMenuColor = Color.white;
    public Color showCreditsColor = Color.clear;
    public Color showUpgradesColor = Color.clear;
    public Color showMultiplayerColor = Color.clear;
   
    //Levels
    private SettingsScript loading;
    /// <summary>
    /// Set just before a scene load (tutorial, skirmish, multiplayer match or campaign mission).
    /// While it is true, OnGUI returns at once, so no button can be pressed during the load.
    /// </summary>
    private bool hideGUI;

    //Campaign
    private int missionIndex;
    /// <summary>
    /// Current horizontal position of the mission card strip in the campaign panel. Update eases it
    /// toward MissionLerpX each frame and snaps once the gap is under 2 pixels. GoToCampaign sets
    /// both values together, so the strip opens already on the chosen card without sliding.
    /// </summary>
    private float MissionX;
    /// <summary>
    /// Target x of the card strip, always computed as Screen.width / 2 - 320 - missionIndex * 700
    /// and held as an int. With a 1280-pixel screen and missionIndex 3 that is 640 - 320 - 2100 =
    /// -1780.
    /// </summary>
    private int MissionLerpX;
    public bool ignoreProgress = true;

    /// <summary>
    /// Campaign progress per faction, read once in Awake from PlayerStats. These values pick the
    /// campaign's starting faction, mark cards complete, unlocked or locked, and enable the faction
    /// and start buttons. A value of i means the missions below index i are done. GoToCampaign caps
    /// exileProgress at 7, and the values are not re-read while this component lives.
    /// </summary>
    private int allianceProgress;
    private int cyborgProgress;
    private int exileProgress;

    /// <summary>
    /// Mission names per faction, set in the Inspector. ShowCampaignMenu draws one card per entry
    /// and loads scenes named by faction and card index, so the entry order must match the scene
    /// numbering.
    /// </summary>
    public string[] allianceMissions;
    public string[] pirateMissions;
    public string[] exileMissions;

    /// <summary>
    /// Guards the check in Update for a ScenarioCompleted object. Once that marker has been found
    /// and consumed this stays true, so the campaign panel is opened automatically only once per
    /// menu load.
    /// </summary>
    private bool checkedForCompletedMission = false;

    // Settings Menu
    private SettingsScreenScript settingsScreen;

    // Color scheme for each faction
    public Color allianceColor0;
    /// <summary>
    /// Each faction has three colors. The main menu and the alliance campaign panel copy them into
    /// the background's three start/end pairs as (0,0), (1,2) and (2,1). The cyborg and exile
    /// campaign panels use the same pattern with their own colors.
    /// </summary>
    public Color allianceColor1;
    public Color allianceColor2;

    public Color cyborgColor0;
    public Color cyborgColor1;
    public Color cyborgColor2;

    public Color exileColor0;
    public Color exileColor1;
    public Color exileColor2;

    // Upgrades Menu
    private bool upgradesMain = true;
    /// <summary>
    /// Upgrade sub-page switches. upgradesMain shows the summary of all four groups, and each of
    /// the other four shows that group's perk cards. HideEverything clears all five, so every
    /// caller sets showUpgrades and one of these afterwards.
    /// </summary>
    private bool upgradesGeneral;
    private bool upgradesAlliance;
    private bool upgradesCyborgs;
    private bool upgradesExiles;

    //misc
    public float fadeRate = 5f;

    private float fadeOutTimer;
    /// <summary>
    /// Tint of the full-screen startup overlay. It starts opaque white and OnGUI eases it toward
    /// clear; its alpha decides how much of the menu the overlay still hides.
    /// </summary>
    private Color current = Color.white;
    /// <summary>
    /// Stays true until the overlay tint is within 1/255 of clear. After that, OnGUI skips the
    /// overlay entirely.
    /// </summary>
    private bool initialFadeOut = true;
    private float fadeOutDelay = 5f;
    /// <summary>
    /// Set in Awake when a GameObject named FromDORVANEX exists, and that object is then destroyed.
    /// It makes the startup fade run at 0.4 times the normal speed and adds the MainLogo label to
    /// the overlay.
    /// </summary>
    private bool fromDORVANEX;
    /// <summary>
    /// Direction of the menu object's side-to-side drift in Update. The object moves left until its
    /// x passes -150, then right until x passes 150, at moveRate units per second.
    /// </summary>
    private bool moveLeft = true;
    public float moveRate;
    /// <summary>
    /// Skirmish game modes; all false means CLASSIC. The CLOSE and RESOURCES buttons each set one
    /// and clear the other two, and LoadMock1 copies all three to the loader.
    /// </summary>
    private bool modeClose;
    private bool modeResources;
    private bool modePush;

    //MULTIPLAYER
    public float hostRefreshTimer;
    /// <summary>
    /// Multiplayer match-making state. mpSearchForGame scans host lists for an open game and
    /// mpWaitForPlayer hosts and waits. mpJoiningGame marks a connect in progress.
    /// mpPlayerConnected is set by the connect callbacks and makes the multiplayer panel start the
    /// match on its next draw.
    /// </summary>
    public bool mpSearchForGame;
    public bool mpWaitForPlayer;
    public bool mpJoiningGame;
    /// <summary>
    /// Game type name for MasterServer. MultiplayerWaitForPlayer registers under it and
    /// RefreshHostList requests hosts under it, so two players only see each other when both use
    /// the same value.
    /// </summary>
    private static string gameName = "AeonMinLort2";
    /// <summary>
    /// Time.time when FIND GAME was pressed. After 5 seconds of searching, the panel turns the
    /// search into hosting.
    /// </summary>
    public float mpSearchTimer;
    public int mpCurrentGamesCount;
    public float hostRefreshDisplayTimer;
    /// <summary>
    /// Earliest Time.time for the next client connect attempt. MultiplayerFindGame pushes it
    /// clientConnectTimerDelay (10) seconds ahead after each attempt.
    /// </summary>
    public float clientConnectTimer;
    public float clientConnectTimerDelay = 10f;
    /// <summary>
    /// Seconds between RefreshHostList calls while the multiplayer panel is shown; refreshCooldown
    /// holds the Time.time of the next call.
    /// </summary>
    private float refreshDelay = 3f;
    public int playerCount = 0;
    public bool mpPlayerConnected;
    private float refreshCooldown;
    /// <summary>
    /// Set by RefreshHostList once the DNS lookup of the master server host returns an address.
    /// While it is false, the panel reports no internet connection and Update skips the
    /// master-server probe.
    /// </summary>
    private bool userOnline;
    /// <summary>
    /// True while a probe registration is pending. It stops Update from starting a second probe
    /// server and makes the panel show "Establishing connection..." while retryCount is below 5.
    /// </summary>
    private bool establishingConnection;
    /// <summary>
    /// True once a probe registration with the master server has succeeded. It gates host-list
    /// requests and the FIND GAME button. Failures, disconnects, RETRY and BACK reset it, so the
    /// probe runs again.
    /// </summary>
    private bool masterServerOnline;
    private string ipAddress;
    /// <summary>
    /// Count of failed master-server contacts, raised in OnFailedToConnectToMasterServer. At 5,
    /// Update stops probing and the panel shows "Match making offline." with a RETRY button. RETRY
    /// sets it back to 0, as does opening the panel from the main menu.
    /// </summary>
    private int retryCount = 0;
    private string testStatus = "Testing network connection capabilities.";
    private bool doneTesting = false;
    /// <summary>
    /// True while the NAT test started for a blocked public port is running; timer holds its
    /// 10-second deadline.
    /// </summary>
    private bool probingPublicIP = false;
    /// <summary>
    /// Outcome of the connection test, passed to Network.InitializeServer both for the
    /// master-server probe and for hosting a game.
    /// </summary>
    private bool useNat = false;
    private float timer;
    private string testMessage = "Test in progress";
    private string shouldEnableNatMessage = string.Empty;
    private bool printOnce;
    /// <summary>
    /// Quoted only in the blocked-port test message. The servers started here listen on 25126 for
    /// the probe and 25125 for hosting.
    /// </summary>
    private int serverPort = 23466;

    /// <summary>
    /// Last status returned by the connection test; Undetermined until a result arrives.
    /// </summary>
    private ConnectionTesterStatus connectionTestResult = ConnectionTesterStatus.Undetermined;

    /// <summary>
    /// Polls Unity's connection test once and turns the status into testMessage, useNat and
    /// doneTesting. Update calls this every frame until doneTesting is true. Statuses that leave
    /// doneTesting false (Undetermined, PublicIPNoServerStarted, unknown values, and a blocked port
    /// before its deadline) are simply asked for again on the next frame. Once a final state is
    /// reached, a summary line is set and Update prints the three strings a single time.
    /// </summary>
    private void TestConnection()
    {
        // Network.TestConnection reports Undetermined while its test is still running, so the
        // first calls normally land in that case.
        connectionTestResult = Network.TestConnection();

        switch (connectionTestResult)
        {
            case ConnectionTesterStatus.Error:
                testMessage = "Problem determining NAT capabilities";
                doneTesting = true;
                break;

            case ConnectionTesterStatus.Undetermined:
                testMessage = "Undetermined NAT capabilities";
                // Keeps polling, because no decision about NAT can be made yet.
                doneTesting = false;
                break;

            case ConnectionTesterStatus.PublicIPIsConnectable:
                testMessage = "Directly connectable public IP address.";
                useNat = false;
                doneTesting = true;
                break;

            case ConnectionTesterStatus.PublicIPPortBlocked:
                testMessage = "Non-connectable public IP address (port " +
                    serverPort + " blocked), running a server is impossible.";
                useNat = false;
                // If no NAT is available, test for public IP access protocol reveals blocked port
                if (!probingPublicIP)
                {
                    // A blocked public port triggers one NAT test and starts a 10-second deadline.
                    // Later frames call Network.TestConnection again at the top of this method.
                    // While the result stays PublicIPPortBlocked nothing changes until the
                    // deadline passes, and then the test ends with useNat true; any other result
                    // on those frames is handled by its own case.
                    connectionTestResult = Network.TestConnectionNAT();
                    probingPublicIP = true;
                    testStatus = "Testing if blocked public IP can be circumvented";
                    timer = Time.time + 10;
                }
                else if (Time.time > timer)
                {
                    // The deadline has passed without a better result, so probing stops and the
                    // test falls back to NAT punchthrough.
                    probingPublicIP = false;    // Timeout
                    useNat = true;
                    doneTesting = true;
                }
                break;

            case ConnectionTesterStatus.PublicIPNoServerStarted:
                testMessage = "Public IP address but server not initialized, " +
                    "it must be started to check server accessibility. Restart " +
                    "connection test when ready.";
                // doneTesting is left untouched, so with its initial false value the test repeats
                // every frame.
                break;

            case ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted:
                testMessage = "Limited NAT punchthrough capabilities. Cannot " +
                    "connect to all types of NAT servers. Running a server " +
                    "is ill advised as not everyone can connect.";
                useNat = true;
                doneTesting = true;
                break;

            case ConnectionTesterStatus.LimitedNATPunchthroughSymmetric:
                testMessage = "Limited NAT punchthrough capabilities. Cannot " +
                    "connect to all types of NAT servers. Running a server " +
                    "is ill advised as not everyone can connect.";
                useNat = true;
                doneTesting = true;
                break;

            case ConnectionTesterStatus.NATpunchthroughAddressRestrictedCone:
            // Both cone NAT types share this case body and end the test with NAT enabled.
            case ConnectionTesterStatus.NATpunchthroughFullCone:
                testMessage = "NAT punchthrough capable. Can connect to all " +
                    "servers and receive connections from all clients. Enabling " +
                    "NAT punchthrough functionality.";
                useNat = true;
                doneTesting = true;
                break;

            default:
                // doneTesting keeps its value, so an unknown status keeps the polling going.
                testMessage = "Error in test routine, got " + connectionTestResult;
                break;
        }
        // The summary is written only once a final state is reached; shouldEnableNatMessage stays
        // empty until then.
        if (doneTesting)
        {
            if (useNat)
                shouldEnableNatMessage = "When starting a server the NAT " +
                    "punchthrough feature should be enabled (useNat parameter)";
            else
                shouldEnableNatMessage = "NAT punchthrough not needed";

            testStatus = "Done testing";
        }
    }

	// Use this for initialization
	void Awake ()
    {
        // Awake reads the saved campaign progress, creates the loader object and checks for a
        // marker left by the previous scene. The progress values are not read again while this
        // component lives, so progress earned elsewhere appears only after the scene loads again.
        allianceProgress = PlayerStats.getAllianceProgress();
        cyborgProgress = PlayerStats.getCyborgProgress();
        exileProgress = PlayerStats.getExileProgress();
        
        alpha0 = Color.grey;
        alpha0.a = 0;
        GameObject Controller = null;
     

        // loading is private with no initializer, so on a fresh component it is null and
        // LoadingPrefab is instantiated here. Every scene load from this menu goes through that
        // SettingsScript, and the skirmish difficulty buttons read and write it directly, so it
        // must exist before the first OnGUI.
        if(loading == null)
        {
            Controller = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("LoadingPrefab"));
            loading = Controller.GetComponent<SettingsScript>();
        }

        checkedForCompletedMission = false;

        // Fade in from nothing
        GameObject fromDORVANEXObject = GameObject.Find("FromDORVANEX");

        // The marker is destroyed once it has been noticed, so it cannot trigger the slow fade
        // again.
        if (fromDORVANEXObject != null)
        {
            fromDORVANEX = true;
            Destroy(fromDORVANEXObject);
        }
	}

	// Update is called once per frame
    private void Update()
    {
        // Outside the editor, the time scale is forced to 1 every frame. Any other value set
        // before this scene therefore does not slow or freeze the deltaTime-based fades and drift
        // below.
        if (!Application.isEditor)
        {
            Time.timeScale = 1;
        }

        // The connection test runs from the moment the menu loads, not only when the multiplayer
        // panel opens; its result feeds useNat for both kinds of server.
        if (!doneTesting)
        {
            TestConnection();
        }
        
        // printOnce makes the test results reach the log a single time.
        if(doneTesting && !printOnce)
        {
            print("Current Status: " + testStatus);
            print("Test result : " + testMessage);
            print(shouldEnableNatMessage);
            printOnce = true;
        }

        // Direction flips at ±150. The second check runs after the first, but a flip to moving
        // right at x < -150 is not undone in the same frame, because x is not above 150. Translate
        // moves in the object's local space at moveRate units per second; for example, moveRate 10
        // at 60 fps is about 0.17 units per frame.
        if (moveLeft)
        {
            Vector3 pos = this.transform.position;
            if (pos.x < -150)
            {
                moveLeft = false;
            }
        }
        if (!moveLeft)
        {
            Vector3 pos = this.transform.position;

            if (pos.x > 150)
            {
                moveLeft = true;
            }
        }

        if (moveLeft)
        {
            this.transform.Translate(Vector3.left * Time.deltaTime * moveRate);
        }
        else
        {
            this.transform.Translate(Vector3.right * Time.deltaTime * moveRate);
        }

        // The bool test on a Unity object turns false once sfxScript has been destroyed by
        // GoToTutorial or LoadMock1. Music requests then stop for the rest of this scene without
        // an exception.
        if (sfxScript)
        {
            sfxScript.PlayMusic(1, 0);
        }

        // Multiplayer work runs only while the panel's switch is on, not while the panel fades
        // out.
        if (showMultiplayerMenu)
        {
            // Searching for hosts
            if (Time.time > refreshCooldown)
            {
                // At most one refresh every refreshDelay seconds (3). While offline, a refresh is
                // a DNS check; once the master server is known to be reachable, it is a host-list
                // request.
                RefreshHostList();

                refreshCooldown = Time.time + refreshDelay;
            }

            // Two phases. With the master server confirmed, Update polls the host list. Without
            // it, Update starts a throwaway one-connection server on port 25126 and registers it
            // under a separate game type, just to learn whether registration succeeds.
            // OnMasterServerEvent and OnFailedToConnectToMasterServer report the outcome.
            if (userOnline)
            {
                if (masterServerOnline)
                {
                    // PollHostList returns the last list received for the requested game type; an
                    // empty list leaves mpCurrentGamesCount unchanged.
                    if (MasterServer.PollHostList().Length != 0)
                    {
                        HostData[] data = MasterServer.PollHostList();

                        //get available games
                        mpCurrentGamesCount = data.Length;

                        // Only a player who pressed FIND GAME tries to join one of the listed
                        // games.
                        if (mpSearchForGame)
                        {
                            MultiplayerFindGame(data);
                        }

                        // Clearing after each read means a later poll only shows hosts from a
                        // newer RequestHostList reply.
                        MasterServer.ClearHostList();
                    }
                }
                else
                {
                    // Up to 5 probe attempts. establishingConnection blocks a second attempt while
                    // one is pending, and an already running server, such as while hosting, blocks
                    // it too.
                    if (!establishingConnection && !masterServerOnline && retryCount < 5 && !Network.isServer)
                    {
                        Network.InitializeServer(1, 25126, useNat);
                        MasterServer.ipAddress = ipAddress;
                        Network.natFacilitatorIP = ipAddress;
                        // Players are never meant to find this registration. As soon as it
                        // succeeds, OnMasterServerEvent shuts the server down, unregisters it and
                        // sets masterServerOnline.
                        MasterServer.RegisterHost("MatchMakingTest", "Username", "Description");
                        establishingConnection = true;
                    }
                }
            }



        }
        // Runs every frame while hosting is wanted. MultiplayerWaitForPlayer does nothing while a
        // server or client is running, so these repeated calls start the host only when no
        // connection exists.
        if (mpWaitForPlayer)
        {
            MultiplayerWaitForPlayer();
        }

        // A ScenarioCompleted object in the scene means the player arrived from a finished
        // mission, so the campaign panel opens directly. Destroying the marker and setting the
        // flag keep this from repeating.
        if (!checkedForCompletedMission)
        {
            GameObject scenarioCompleted = GameObject.Find("ScenarioCompleted");
            if (scenarioCompleted)
            {
                GoToCampaign();
                Destroy(scenarioCompleted);
                checkedForCompletedMission = true;
            }
        }

        // The settings button below restores the main menu itself. This check covers the settings
        // screen becoming hidden any other way, because HideEverything left every switch off when
        // the screen opened. It needs settingsScreen to exist, so it does nothing before the first
        // settings click.
        if (settingsScreen != null && !settingsScreen.IsShowing() && !showCampaignMenu && !showMultiplayerMenu && !showSkirmishMenu && !showUpgrades && !showCredits)
        {
            showMainMenu = true;
        }

        // Color.Lerp clamps its t to 0..1, so each frame closes a fixed share of the gap. With
        // fadeRate 5 at 60 fps, t is about 0.083 and about 92% of the remaining difference
        // survives each frame. A full change therefore gets within 1/255 in roughly ln(255) / 5 ≈
        // 1.1 seconds.
        if (showMainMenu)
        {
            showMainMenuColor = Color.Lerp(showMainMenuColor, Color.white, Time.deltaTime * fadeRate);

            // While the main menu is on, the background always gets the alliance colors,
            // overriding whichever faction the campaign panel set last.
            background.start1 = allianceColor0;
            background.end1 = allianceColor0;
            background.start2 = allianceColor1;
            background.end2 = allianceColor2;
            background.start3 = allianceColor2;
            background.end3 = allianceColor1;

        }
        else
        {
            showMainMenuColor = Color.Lerp(showMainMenuColor, Color.clear, Time.deltaTime * fadeRate);
        }

        if (showSkirmishMenu)
        {
            showSkirmishColor = Color.Lerp(showSkirmishColor, Color.white, Time.deltaTime * fadeRate);
        }
        else
        {
            showSkirmishColor = Color.Lerp(showSkirmishColor, Color.clear, Time.deltaTime * fadeRate);
        }

        if (showCampaignMenu)
        {
            showCampaignColor = Color.Lerp(showCampaignColor, Color.white, Time.deltaTime * fadeRate);
        }
        else
        {
            showCampaignColor = Color.Lerp(showCampaignColor, Color.clear, Time.deltaTime * fadeRate);
        }

        if (showCredits)
        {
            showCreditsColor = Color.Lerp(showCreditsColor, Color.white, Time.deltaTime * fadeRate);
        }
        else
        {
            showCreditsColor = Color.Lerp(showCreditsColor, Color.clear, Time.deltaTime * fadeRate);
        }

        if (showUpgrades)
        {
            showUpgradesColor = Color.Lerp(showUpgradesColor, Color.white, Time.deltaTime * fadeRate);
        }
        else
        {
            showUpgradesColor = Color.Lerp(showUpgradesColor, Color.clear, Time.deltaTime * fadeRate);
        }

        if (showMultiplayerMenu)
        {
            showMultiplayerColor = Color.Lerp(showMultiplayerColor, Color.white, Time.deltaTime * fadeRate);
        }
        else
        {
            showMultiplayerColor = Color.Lerp(showMultiplayerColor, Color.clear, Time.deltaTime * fadeRate);
        }

        // Snaps once closer than 2 pixels, so the strip does not creep forever; otherwise each
        // frame closes a share of the gap.
        if (Mathf.Abs(MissionX - MissionLerpX) < 2)
        {
            MissionX = MissionLerpX;
        }
        else
        {
            // Time.deltaTime is already multiplied by Time.timeScale, so dividing by the scale
            // keeps the slide speed the same under any non-zero time scale. With scale 1 at 60
            // fps, t is about 0.1.
            MissionX = Mathf.Lerp(MissionX, MissionLerpX, Time.deltaTime * 6 / Time.timeScale);
        }
    }

    /// <summary>
    /// Called every refreshDelay seconds while the multiplayer panel is shown, and once when its
    /// button is pressed. It first proves internet access by resolving the master server host name.
    /// Only if a probe registration has already succeeded does it then request the current host
    /// list, whose reply Update reads with PollHostList.
    /// </summary>
    void RefreshHostList()
    {
        // test internet
        if (!userOnline)
        {
            try
            {
                String strHostName = "masterserver.example";
                // Dns.GetHostAddresses is synchronous, so this call holds up the frame until the
                // lookup returns or throws. Any exception is printed and leaves userOnline false,
                // so the next refresh tries again.
                System.Net.IPAddress[] ipAddresses = System.Net.Dns.GetHostAddresses(strHostName);

                // Only the first resolved address is used, as both the master server and the NAT
                // facilitator address. An empty result leaves userOnline false.
                foreach (System.Net.IPAddress ipadd in ipAddresses)
                {
                    ipAddress = ipadd.ToString();
                    MasterServer.ipAddress = ipAddress;
                    Network.natFacilitatorIP = ipAddress;
                    print(MasterServer.ipAddress);
                    userOnline = true;
                    break;
                }
            }
            catch (System.Exception e)
            {
                print(e);
            }
        }

        // test master server
        if (userOnline && masterServerOnline)
        {
            try
            {
                // Clearing first makes sure a later PollHostList result comes from this request
                // and not from an earlier one.
                MasterServer.ClearHostList();
                MasterServer.RequestHostList(gameName);
                print("refresh");
            }
            catch (System.Exception e)
            {
                print(e);
            }
        }
    }


    //USER INTERFACE
    void OnGUI()
    {
        // Once a scene load has started, nothing is drawn any more, including the settings button
        // and the startup overlay.
        if (hideGUI)
        {
            return;
        }

        GUI.skin = skin;

        // DRAW THE TITLE
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height / 3));
        {
            // The title is an empty label in the "Title" style, centred across the top third of
            // the screen by flexible space on both sides.
            GUILayout.BeginHorizontal();
            {
                GUILayout.FlexibleSpace();
                GUILayout.Label("", "Title");
                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndArea();

        // Each panel is drawn while its switch is on, or while its tint has not yet faded to
        // within 1/255 of clear. In the second case GUI.enabled is false, so the fading panel
        // cannot be clicked. GUI.enabled is set back to true before the next panel.
        if (!showMainMenu)
        {
            GUI.enabled = false;
        }
        // Example: BACK from skirmish turns showMainMenu on while showSkirmishColor is still
        // white. The skirmish panel keeps drawing, disabled and fading, for about a second at
        // fadeRate 5, until ColorRange reports its tint as clear.
        if (showMainMenu || (!showMainMenu && !ColorRange(showMainMenuColor, Color.clear, 1)))
        {
            GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
            {
                ShowMainMenu();
            }
            GUILayout.EndArea();
        }
        GUI.enabled = true;
        if (!showSkirmishMenu)
        {
            GUI.enabled = false;
        }
        if (showSkirmishMenu || (!showSkirmishMenu && !ColorRange(showSkirmishColor, Color.clear, 1)))
        {
            GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
            {
                ShowSkirmishMenu();
            }
            GUILayout.EndArea();
        }
        GUI.enabled = true;
        if (!showCampaignMenu)
        {
            GUI.enabled = false;
        }
        if (showCampaignMenu || (!showCampaignMenu && !ColorRange(showCampaignColor, Color.clear, 1)))
        {
            GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
            {
                 
                ShowCampaignMenu();
            }
            GUILayout.EndArea();
        }
        GUI.enabled = true;
        if (!showCredits)
        {
            GUI.enabled = false;
        }
        if (showCredits || (!showCredits && !ColorRange(showCreditsColor, Color.clear, 1)))
        {
            GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
            {
                ShowCredits();
            }
            GUILayout.EndArea();
        }

        GUI.enabled = true;
        if (!showUpgrades)
        {
            GUI.enabled = false;
        }
        if (showUpgrades || (!showUpgrades && !ColorRange(showUpgradesColor, Color.clear, 1)))
        {
            GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
            {
                ShowUpgrades();
            }
            GUILayout.EndArea();
        }
        GUI.enabled = true;

        if (!showMultiplayerMenu)
        {
            GUI.enabled = false;
        }
        if (showMultiplayerMenu || (!showMultiplayerMenu && !ColorRange(showMultiplayerColor, Color.clear, 1)))
        {
            GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
            {

                ShowMultiplayerMenu();
            }
            GUILayout.EndArea();
        }
        GUI.enabled = true;

        // Draw SETTINGS Button
        GUILayout.BeginArea(new Rect(Screen.width - 37, 5, 32, 32));
        {
            // The settings screen is created from its prefab on the first click and kept in
            // settingsScreen afterwards. Opening it clears every panel; closing it brings the main
            // menu back.
            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("", "Settings"))
                {
                    sfxScript.PlayGUI("Open", 1.0f);
                    if (settingsScreen == null)
                    {
                        // The settings screen is given the same sound component that this menu
                        // uses.
                        GameObject obj = (GameObject)Instantiate(Resources.Load("SettingsScreenPrefab"));
                        settingsScreen = obj.GetComponent<SettingsScreenScript>();
                        settingsScreen.sfx = sfxScript;
                    }
                    if (!settingsScreen.IsShowing())
                    {
                        // HideEverything also hides the settings screen when it is showing, so it
                        // must run before Show and not after.
                        HideEverything();
                        settingsScreen.Show();
                    }
                    else
                    {
                        // showMainMenu must be set after HideEverything, or HideEverything would
                        // clear it again.
                        settingsScreen.Hide();
                        HideEverything();
                        showMainMenu = true;
                    }
                }
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndArea();

        // Draw Version Text
        GUILayout.BeginArea(new Rect(0, Screen.height - 100, 250, 100));
        {
            // Bottom-left block: the spare parts count, the UPGRADES button with the overall
            // upgrade percentage, and the build label. Flexible space pushes the block to the
            // bottom of its 100-pixel area.
            GUILayout.FlexibleSpace();

            //Resources
            GUILayout.BeginHorizontal();
            {
                GUILayout.Label("", "ResourcesGear");
                GUILayout.Label(PlayerStats.getParts() + "", "ResourcesText");
                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();

            GUILayout.Space(10);
            
            GUILayout.BeginHorizontal();
            {

                GUILayout.Space(10);

                // Forces the upgrades button on even if an earlier panel left GUI.enabled false.
                GUI.enabled = true;

                if (GUILayout.Button("UPGRADES", "ResourcesUpgradeButton"))
                {
                    if (!showUpgrades)
                    {
                        sfxScript.PlayGUI("Open", 1.0f);
                    }
                    HideEverything();
                    showUpgrades = true;
                    upgradesMain = true;
                }

                // 108 is the sum of the group maximums used in ShowUpgrades: 18 general plus 30
                // for each of the three factions. FloorToInt rounds down, so 54 perks show 50%,
                // 107 show 99%, and only a full set shows 100%.
                int totalPerks = PlayerStats.getNumPerksGeneral() + PlayerStats.getNumPerksAlliance() + PlayerStats.getNumPerksCyborgs() + PlayerStats.getNumPerksExiles();
                int total = Mathf.FloorToInt(((float)totalPerks / 108) * 100);
                GUILayout.Label(total + "%", "ResourcesUpgradePercent");
                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            // Demo builds show "Demo" instead of "Build" before buildText.
            if (DemoMode.isDemoMode)
            {
                GUILayout.Label("Demo " + buildText, "BuildText");
            }
            else
            {
                GUILayout.Label("Build " + buildText, "BuildText");
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }
        GUILayout.EndArea();

        // Draw link buttons
        GUILayout.BeginArea(new Rect(Screen.width - 330, Screen.height - 64, 330, 64));
        {
            // Four icon buttons in the bottom-right corner; each opens an external web page
            // through Application.OpenURL.
            GUILayout.BeginHorizontal();
            {
                GUILayout.FlexibleSpace();
                if (GUILayout.Button("", "Greenlight"))
                {
                    Application.OpenURL("http://steamcommunity.com/sharedfiles/filedetails/?id=92926640");
                }
                if (GUILayout.Button("", "Facebook"))
                {
                    Application.OpenURL("http://www.facebook.com/examplestudio");
                }
                if (GUILayout.Button("", "Twitter"))
                {
                    Application.OpenURL("http://twitter.com/#!/examplestudio");
                }
                if (GUILayout.Button("", "Bat"))
                {
                    Application.OpenURL("http://www.studio-site.example");
                }
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndArea();

        // Plays the opening fade once, after fadeOutTimer. Arriving from DORVANEX uses a slower
        // fade at 0.4× speed and shows the logo over black.
        if (initialFadeOut && Time.time > fadeOutTimer)
        {
            // The overlay fades by Lerp with t = deltaTime, or 0.4 times that when fromDORVANEX is
            // set, so its alpha shrinks roughly exponentially. Reaching 1/255 takes about ln(255)
            // ≈ 5.5 seconds normally and about 13.9 seconds in the slow case.
            if (fromDORVANEX)
            {
                current = Color.Lerp(current, Color.clear, Time.deltaTime * 0.40f);
            }
            else
            {
                current = Color.Lerp(current, Color.clear, Time.deltaTime);
            }
            // GUI.color tints everything drawn after it in this call. The overlay is drawn last so
            // that it sits above all panels and buttons.
            GUI.color = current;

            GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
            {
                // The overlay is a horizontal group styled "FadeOutBlack" covering the whole
                // screen. When shown, the logo is centred inside it in both directions by flexible
                // space.
                GUILayout.BeginHorizontal("FadeOutBlack");
                if (fromDORVANEX)
                {
                    GUILayout.FlexibleSpace();

                    GUILayout.BeginVertical();
                    GUILayout.FlexibleSpace();
                    GUILayout.Label("", "MainLogo");
                    GUILayout.FlexibleSpace();
                    GUILayout.EndVertical();

                    GUILayout.FlexibleSpace();
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndArea();

            // Restores the tint, so the next OnGUI call does not start with the overlay color.
            GUI.color = Color.white;
            // Once this is true, the overlay is skipped from the next call on; current keeps its
            // nearly clear value.
            if (ColorRange(current, Color.clear, 1.0f))
            {
                initialFadeOut = false;
            }
        }
    }

    /// <summary>
    /// Turns off every panel and upgrade sub-page switch, and hides the settings screen if it is
    /// up. Callers set the one switch they want afterwards. Multiplayer and faction state are not
    /// touched here, so the BACK handlers reset those themselves.
    /// </summary>
    private void HideEverything()
    {
        if (settingsScreen && settingsScreen.IsShowing())
        {
            settingsScreen.Hide();
        }

        showMainMenu = false;
        showMultiplayerMenu = false;
        showCampaignMenu = false;
        showCredits = false;
        showSkirmishMenu = false;
        showUpgrades = false;
        upgradesMain = false;
        upgradesGeneral = false;
        upgradesAlliance = false;
        upgradesCyborgs = false;
        upgradesExiles = false;
    }

    void ShowMultiplayerMenu()
    {
        // The whole panel, text and buttons alike, is tinted with its fade color, which also
        // scales alpha while fading.
        GUI.color = showMultiplayerColor;


        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height / 3));
        {
            GUILayout.BeginVertical();
            {
                GUILayout.Label("", "Title2");
                GUILayout.Label("", "Title2");
                GUILayout.Label("MULTIPLAYER", "Title2");
            }
            GUILayout.EndVertical();
        }
        GUILayout.EndArea();

        float centerWidth = 640;
        float centerHeight = 480;
        GUILayout.BeginArea(new Rect(Screen.width / 2 - centerWidth / 2, Screen.height / 2 - centerHeight / 2, centerWidth, centerHeight));
        {
            GUILayout.BeginVertical();
            {
                //status messages

                GUILayout.FlexibleSpace();
                mpCurrentGamesCount = Mathf.RoundToInt(Mathf.Lerp(mpCurrentGamesCount, MasterServer.PollHostList().Length, Time.deltaTime));

                // Status line, first match wins: a pending probe; no internet; master server not
                // reached (still retrying below 5 attempts, or offline at 5); otherwise the game
                // count.
                if (establishingConnection && retryCount < 5)
                {
                    GUILayout.Label("Establishing connection...", "mpText");
                }
                else if (!userOnline)
                {
                    GUILayout.Label("No internet connection.", "mpText");
                }
                else if (!masterServerOnline)
                {
                    if (retryCount < 5)
                    {
                        GUILayout.Label("Establishing connection...", "mpText");
                    }
                    else
                    {
                        GUILayout.Label("Match making offline.", "mpText");
                    }
                }
                else
                {
                    GUILayout.Label("Current Games: " + mpCurrentGamesCount, "mpText");
                }
                GUILayout.FlexibleSpace();

                //faction selection
                GUILayout.BeginHorizontal();
                {
                    GUILayout.FlexibleSpace();

                    GUILayout.BeginVertical();
                    {
                        //alliance
                        if (alliance)
                        {
                            // The chosen faction is drawn as a button in the "Active" style whose
                            // click result is ignored, so it shows the choice and does nothing
                            // when pressed. These are the same flags the skirmish panel uses, so
                            // the choice carries over between the two panels.
                            GUILayout.Button("ALLIANCE", "Active");
                        }
                        else if (GUILayout.Button("ALLIANCE"))
                        {
                            sfxScript.PlayGUI("Open", 1.0f);
                            alliance = true;
                            pirates = false;
                            exiles = false;
                            random = false;
                            scramble = false;
                        }
                        //cyborg
                        if (pirates)
                        {
                            GUILayout.Button("CYBORGS", "Active");
                        }
                        else if (GUILayout.Button("CYBORGS"))
                        {
                            sfxScript.PlayGUI("Open", 1.0f);
                            alliance = false;
                            pirates = true;
                            exiles = false;
                            random = false;
                            scramble = false;
                        }
                        //exiles
                        if (exiles)
                        {
                            GUILayout.Button("EXILES", "Active");
                        }
                        else if (GUILayout.Button("EXILES"))
                        {
                            sfxScript.PlayGUI("Open", 1.0f);
                            alliance = false;
                            pirates = false;
                            exiles = true;
                            random = false;
                            scramble = false;
                        }
                        //random
                        if (random)
                        {
                            GUILayout.Button("RANDOM", "Active");
                        }
                        else if (GUILayout.Button("RANDOM"))
                        {
                            sfxScript.PlayGUI("Open", 1.0f);
                            alliance = false;
                            pirates = false;
                            exiles = false;
                            random = true;
                            scramble = false;
                        }

                        GUILayout.Space(20);


                        // Built up below from the base text for the current state plus 0 to 4
                        // trailing dots.
                        string searchingText = string.Empty;

                        // Either a player has connected to this host or this client has connected
                        // to a host. The search flags are cleared and the match starts from inside
                        // this draw call, with a disabled CANCEL shown for that frame.
                        if (mpPlayerConnected)
                        {
                            searchingText += "Establishing connection";

                            GUILayout.Label(searchingText, "mpText");
                            GUILayout.Space(5);
                            GUI.enabled = false;
                            if (GUILayout.Button("CANCEL"))
                            {

                            }
                            GUI.enabled = true;

                            mpSearchForGame = false;
                            mpWaitForPlayer = false;
                            // LoadMock1 sets hideGUI and starts the scene load, so this branch
                            // runs in a single draw call.
                            LoadMock1();
                            mpPlayerConnected = false;
                        }
                        else if (!mpSearchForGame && !mpWaitForPlayer)
                        {
                            GUILayout.Label(string.Empty, "mpText");
                            GUILayout.Space(5);

                            // Idle state. After 5 failed master-server attempts the button becomes
                            // RETRY, which clears the failure state so Update starts probing
                            // again. While a join is under way, a disabled CONNECTING button is
                            // shown. Otherwise FIND GAME is enabled only when there is internet
                            // and a reachable master server.
                            if (!masterServerOnline && retryCount >= 5)
                            {
                                if (GUILayout.Button("RETRY"))
                                {
                                    establishingConnection = false;
                                    masterServerOnline = false;
                                    retryCount = 0;
                                }
                            }
                            else if (mpJoiningGame)
                            {
                                GUI.enabled = false;
                                GUILayout.Button("CONNECTING");
                                GUI.enabled = true;
                            }
                            else
                            {
                                GUI.enabled = userOnline && masterServerOnline;
                                if (GUILayout.Button("FIND GAME"))
                                {
                                    // Starts a 5-second search window measured from now.
                                    mpSearchTimer = Time.time;
                                    mpSearchForGame = true;
                                    mpWaitForPlayer = false;
                                }
                            }
                            GUI.enabled = true;
                        }
                        else if (mpSearchForGame)
                        {
                            // Within the 5-second window the search continues. Once the window
                            // passes without a join, the player becomes the host and waits, and
                            // Update then calls MultiplayerWaitForPlayer each frame.
                            if (Time.time - mpSearchTimer < 5)
                            {
                                searchingText += "Searching";
                            }
                            else
                            {
                                mpSearchForGame = false;
                                mpWaitForPlayer = true;
                            }
                        }
                        else if (mpWaitForPlayer)
                        {
                            searchingText += "Waiting for 1 player";
                        }

                        if (mpWaitForPlayer || mpSearchForGame)
                        {
                            // RoundToInt(Time.time) % 5 gives a dot count that steps through 0 to
                            // 4, once a second. At Time.time 12.6 it rounds to 13, and 13 % 5 = 3,
                            // so the label reads "Searching...".
                            for (int i = 0; i < Mathf.RoundToInt(Time.time) % 5; i++)
                            {
                                searchingText += ".";
                            }

                            GUILayout.Label(searchingText, "mpText");
                            GUILayout.Space(5);


                            // CANCEL stops both searching and hosting, drops any connection and
                            // host registration, and lowers the displayed game count by one,
                            // floored at 0.
                            if (GUILayout.Button("CANCEL"))
                            {
                                mpSearchForGame = false;
                                mpWaitForPlayer = false;
                                mpPlayerConnected = false;
                                Network.Disconnect();
                                MasterServer.UnregisterHost();
                                establishingConnection = false;
                                mpCurrentGamesCount--;
                                if (mpCurrentGamesCount < 0)
                                {
                                    mpCurrentGamesCount = 0;
                                }
                            }
                        }
                    }
                    GUILayout.EndVertical();

                    GUILayout.FlexibleSpace();
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();

            GUILayout.FlexibleSpace();
        }
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0, Screen.height - 60, Screen.width, 150));
        {
            GUILayout.BeginHorizontal();
            {
                GUILayout.FlexibleSpace();
                // BACK is disabled only while a connection has just been made and the match is
                // about to load.
                if (mpPlayerConnected)
                {
                    GUI.enabled = false;
                }

                // Leaving the panel tears down all multiplayer state, including
                // masterServerOnline, so the reachability probe runs again the next time the panel
                // opens.
                if (GUILayout.Button("BACK"))
                {
                    sfxScript.PlayGUI("Open", 1.0f);
                    HideEverything();
                    showMainMenu = true;
                    mpSearchForGame = false;
                    mpWaitForPlayer = false;
                    mpPlayerConnected = false;
                    Network.Disconnect();
                    MasterServer.UnregisterHost();
                    masterServerOnline = false;
                    establishingConnection = false;
                }
                GUI.enabled = true;
                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndArea();

        // Change Back to white
        GUI.color = Color.white;
    }

    /// <summary>
    /// Called from Update with each non-empty host list while searching, and acts only when this
    /// instance is neither server nor client. At most one host is tried per attempt. The connect
    /// pushes clientConnectTimer 10 seconds ahead, so the remaining hosts in the same loop fail the
    /// timer test.
    /// </summary>
    void MultiplayerFindGame(HostData[] hostData)
    {
        if (!Network.isServer && !Network.isClient)
        {
            foreach (HostData element in hostData)
            {
                // Example: a host with 1 of 2 players connected qualifies, while a full host with
                // 2 of 2 is skipped.
                if (element.connectedPlayers < element.playerLimit && Time.time > clientConnectTimer)
                {
                    //connect
                    Network.Connect(element);
                    clientConnectTimer = Time.time + clientConnectTimerDelay;
                    // The search ends once a connect is under way; OnConnectedToServer or
                    // OnFailedToConnect decides what happens next.
                    mpSearchForGame = false;
                    mpWaitForPlayer = false;
                    mpJoiningGame = true;
                }
            }
        }
    }

    /// <summary>
    /// Starts a one-connection server on port 25125 and registers it with the master server under
    /// gameName. It acts only while no server or client is running, so the per-frame calls from
    /// Update start it once per disconnected state. A failed InitializeServer is printed and
    /// nothing is registered; the next frame tries again.
    /// </summary>
    void MultiplayerWaitForPlayer()
    {
        //host game
        if (!Network.isServer && !Network.isClient)
        {

            NetworkConnectionError error = Network.InitializeServer(1, 25125, useNat);

            print(error);

            if (error == NetworkConnectionError.NoError)
            {
                MasterServer.RegisterHost(gameName, "HostPlayer", "Description");
            }
        }
    }

    /// <summary>
    /// Host side: a client joined, and the multiplayer panel will start the match on its next draw.
    /// playerCount is read before it is incremented, so the first player logs as 0.
    /// </summary>
    void OnPlayerConnected(NetworkPlayer player)
    {
        Debug.Log("Player " + playerCount++ + " connected from " + player.ipAddress + ":" + player.port);
        mpPlayerConnected = true;
    }

    /// <summary>
    /// Host side: the other player left. The state goes back to waiting, the server and its
    /// registration are dropped, and masterServerOnline is cleared. Update then runs the
    /// master-server probe again, and MultiplayerWaitForPlayer starts hosting whenever no server or
    /// client is running.
    /// </summary>
    void OnPlayerDisconnected(NetworkPlayer player)
    {
        Debug.Log("Player " + playerCount++ + " disconnected from " + player.ipAddress + ":" + player.port);
        mpPlayerConnected = false;
        mpSearchForGame = false;
        mpWaitForPlayer = true;
        Network.Disconnect();
        MasterServer.UnregisterHost();
        masterServerOnline = false;
        establishingConnection = false;
    }

    /// <summary>
    /// Handles only a successful registration, and only while masterServerOnline is false, which is
    /// the case for the probe registration from Update. The master server is then marked reachable,
    /// and the probe server is shut down and unregistered. A registration that succeeds while
    /// masterServerOnline is already true, such as hosting after a confirmed probe, is left alone.
    /// </summary>
    void OnMasterServerEvent(MasterServerEvent msEvent)
    {
        if (msEvent == MasterServerEvent.RegistrationSucceeded)
        {
            Debug.Log("Server registered");
            if (!masterServerOnline)
            {
                masterServerOnline = true;
                establishingConnection = false;
                // The probe server is no longer needed once registration has proven the master
                // server reachable.
                if (Network.isServer)
                {
                    Network.Disconnect();
                }
                MasterServer.UnregisterHost();
            }
        }
    }

    /// <summary>
    /// Counts a failed master-server contact toward the limit of 5, and drops the probe server if
    /// this instance is running one, so Update may start a new probe on a later frame.
    /// </summary>
    void OnFailedToConnectToMasterServer(NetworkConnectionError info)
    {
        Debug.Log("Could not connect to master server: " + info);
        masterServerOnline = false;
        establishingConnection = false;
        retryCount++;
        if (Network.isServer)
        {
            Network.Disconnect();
        }
    }

    /// <summary>
    /// A client connect attempt failed. The join marker is cleared so the idle FIND GAME button
    /// returns, and masterServerOnline is reset so reachability is checked again.
    /// </summary>
    void OnFailedToConnect(NetworkConnectionError error)
    {
        masterServerOnline = false;
        establishingConnection = false;
        mpJoiningGame = false;
        Debug.Log("Could not connect to server: " + error);
    }

    /// <summary>
    /// Client side: the join succeeded, and the multiplayer panel will start the match on its next
    /// draw.
    /// </summary>
    void OnConnectedToServer()
    {
        mpPlayerConnected = true;
        Debug.Log("Connected to server");
    }

    /// <summary>
    /// Clears the connection, hosting and joining flags; mpSearchForGame keeps its value.
    /// </summary>
    void OnDisconnectedFromServer()
    {
        mpPlayerConnected = false;
        mpWaitForPlayer = false;
        mpJoiningGame = false;
        Debug.Log("Disconnected from server");
    }

    /// <summary>
    /// Shuts down any server or client connection and removes any host registration when the
    /// application exits.
    /// </summary>
    void OnApplicationQuit()
    {
        Network.Disconnect();
        MasterServer.UnregisterHost();
    }

    /// <summary>
    /// Draws the upgrades panel. On the summary page, each of the four groups gets a row with
    /// filled and empty perk markers, a completion percentage and a button that opens its page. The
    /// group pages list their perks two per line through UpgradesRow.
    /// </summary>
    void ShowUpgrades()
    {
        GUI.color = showUpgradesColor;


        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height / 3));
        {
            GUILayout.BeginVertical();
            {
                GUILayout.Label("", "Title2");
                GUILayout.Label("", "Title2");
                // With one sub-page switch on, exactly one title line shows. During a fade-out
                // after HideEverything none is on, so the title is blank.
                if (upgradesMain)
                {
                    GUILayout.Label("UPGRADES", "Title2");
                }
                if (upgradesGeneral)
                {
                    GUILayout.Label("GENERAL  UPGRADES", "Title2");
                }
                if (upgradesAlliance)
                {
                    GUILayout.Label("ALLIANCE  UPGRADES", "Title2");
                }
                if (upgradesCyborgs)
                {
                    GUILayout.Label("CYBORGS  UPGRADES", "Title2");
                }
                if (upgradesExiles)
                {
                    GUILayout.Label("EXILES  UPGRADES", "Title2");
                }
            }
            GUILayout.EndVertical();
        }
        GUILayout.EndArea();

        
        GUILayout.BeginArea(new Rect(0, Screen.height / 5, Screen.width, Screen.height));
        {
            GUILayout.BeginHorizontal();
            {
                GUILayout.FlexibleSpace();

                GUILayout.BeginVertical("UpgradesWindow");
                {
                    if (upgradesMain)
                    {
                        GUILayout.BeginHorizontal();
                        {
                            GUILayout.FlexibleSpace();
                            // 18 is the general group's maximum: its page lists six perks with
                            // three ranks each. At the maximum the row switches to the "Complete"
                            // styles and the button reads VIEW instead of UPGRADE; both lead to
                            // the same page.
                            if (PlayerStats.getNumPerksGeneral() < 18)
                            {
                                 GUILayout.BeginVertical("Upgrades2Row");
                            }
                            else
                            {
                                GUILayout.BeginVertical("Upgrades2RowComplete");
                            }
                           {
                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.Label("GENERAL", "Upgrades2Name");
                                    GUILayout.FlexibleSpace();
                                    if (PlayerStats.getNumPerksGeneral() < 18)
                                    {
                                        if (GUILayout.Button("UPGRADE", "Upgrades2Button"))
                                        {
                                            HideEverything();
                                            showUpgrades = true;
                                            upgradesGeneral = true;
                                            sfxScript.PlayGUI("Open", 1.0f);
                                        }
                                    }
                                    else
                                    {
                                        if (GUILayout.Button("VIEW", "Upgrades2ButtonComplete"))
                                        {
                                            HideEverything();
                                            showUpgrades = true;
                                            upgradesGeneral = true;
                                            sfxScript.PlayGUI("Open", 1.0f);
                                        }
                                    }
                                }
                                GUILayout.EndHorizontal();

                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.FlexibleSpace();
                                    // One filled marker per owned general rank, then disabled
                                    // empty markers up to 18, so the row shows 18 markers whenever
                                    // the count is within 0 to 18.
                                    for (int i = 0; i < PlayerStats.getNumPerksGeneral(); i++)
                                    {
                                        GUILayout.Label("", "PerkOn");
                                    }
                                    for (int i = PlayerStats.getNumPerksGeneral(); i < 18; i++)
                                    {
                                        GUI.enabled = false;
                                        GUILayout.Label("", "PerkOff");
                                        GUI.enabled = true;
                                    }
                                    GUILayout.FlexibleSpace();
                                }
                                GUILayout.EndHorizontal();

                                // FloorToInt truncates: 10 of 18 is 55.5 and shows 55%. The result
                                // is stored in a float but is always a whole number.
                                float percent = Mathf.FloorToInt(((float)PlayerStats.getNumPerksGeneral() / 18) * 100);

                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.FlexibleSpace();
                                    // The same text is laid out twice on consecutive lines, first
                                    // with the "UpgradesDescriptionDS" style and then with
                                    // "UpgradesDescription"; the skin's styles decide how the pair
                                    // looks.
                                    GUILayout.Label("Upgrade options that apply to all factions. " + percent + "% Complete", "UpgradesDescriptionDS");
                                    GUILayout.FlexibleSpace();
                                }
                                GUILayout.EndHorizontal();

                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.FlexibleSpace();
                                    GUILayout.Label("Upgrade options that apply to all factions. " + percent + "% Complete", "UpgradesDescription");
                                    GUILayout.FlexibleSpace();
                                }
                                GUILayout.EndHorizontal();
                            }
                            GUILayout.EndVertical();

                            GUILayout.FlexibleSpace();
                        }
                        GUILayout.EndHorizontal();

                        GUILayout.BeginHorizontal();
                        {
                            GUILayout.FlexibleSpace();
                            // 30 is each faction group's maximum: a faction page lists ten perks
                            // with three ranks each. The cyborg and exile rows below repeat this
                            // pattern with their own counts.
                            if (PlayerStats.getNumPerksAlliance() < 30)
                            {
                                GUILayout.BeginVertical("Upgrades2Row");
                            }
                            else
                            {
                                GUILayout.BeginVertical("Upgrades2RowComplete");
                            }
                            {
                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.Label("ALLIANCE", "Upgrades2Name");
                                    GUILayout.FlexibleSpace();
                                    if (PlayerStats.getNumPerksAlliance() < 30)
                                    {
                                        if (GUILayout.Button("UPGRADE", "Upgrades2Button"))
                                         {
                                              HideEverything();
                                              showUpgrades = true;
                                              upgradesAlliance = true;
                                              sfxScript.PlayGUI("Open", 1.0f);
                                          }
                                    }
                                    else
                                    {
                                        if (GUILayout.Button("VIEW", "Upgrades2ButtonComplete"))
                                        {
                                            HideEverything();
                                            showUpgrades = true;
                                            upgradesAlliance = true;
                                            sfxScript.PlayGUI("Open", 1.0f);
                                        }
                                    }
                                }
                                GUILayout.EndHorizontal();

                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.FlexibleSpace();
                                    for (int i = 0; i < PlayerStats.getNumPerksAlliance(); i++)
                                    {
                                        GUILayout.Label("", "PerkOn");
                                    }
                                    for (int i = PlayerStats.getNumPerksAlliance(); i < 30; i++)
                                    {
                                        GUI.enabled = false;
                                        GUILayout.Label("", "PerkOff");
                                        GUI.enabled = true;
                                    }
                                    GUILayout.FlexibleSpace();
                                }
                                GUILayout.EndHorizontal();

                                // Example: 12 of 30 gives 40%.
                                float percent = Mathf.FloorToInt(((float)PlayerStats.getNumPerksAlliance() / 30) * 100);

                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.FlexibleSpace();
                                    GUILayout.Label("Upgrade options for the Alliance faction. " + percent + "% Complete", "UpgradesDescriptionDS");
                                    GUILayout.FlexibleSpace();
                                }
                                GUILayout.EndHorizontal();

                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.FlexibleSpace();
                                    GUILayout.Label("Upgrade options for the Alliance faction. " + percent + "% Complete", "UpgradesDescription");
                                    GUILayout.FlexibleSpace();
                                }
                                GUILayout.EndHorizontal();
                            }
                            GUILayout.EndVertical();

                            GUILayout.FlexibleSpace();
                        }
                        GUILayout.EndHorizontal();

                        GUILayout.BeginHorizontal();
                        {
                            GUILayout.FlexibleSpace();
                            if (PlayerStats.getNumPerksCyborgs() < 30)
                            {
                                GUILayout.BeginVertical("Upgrades2Row");
                            }
                            else
                            {
                                GUILayout.BeginVertical("Upgrades2RowComplete");
                            }
                           {
                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.Label("CYBORGS", "Upgrades2Name");
                                    GUILayout.FlexibleSpace();
                                    if (PlayerStats.getNumPerksCyborgs() < 30)
                                    {
                                        if (GUILayout.Button("UPGRADE", "Upgrades2Button"))
                                        {
                                            HideEverything();
                                            showUpgrades = true;
                                            upgradesCyborgs = true;
                                            sfxScript.PlayGUI("Open", 1.0f);
                                         }
                                    }
                                    else
                                    {
                                        if (GUILayout.Button("VIEW", "Upgrades2ButtonComplete"))
                                        {
                                            HideEverything();
                                            showUpgrades = true;
                                            upgradesCyborgs = true;
                                            sfxScript.PlayGUI("Open", 1.0f);
                                        }
                                    }
                                }
                                GUILayout.EndHorizontal();

                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.FlexibleSpace();
                                    for (int i = 0; i < PlayerStats.getNumPerksCyborgs(); i++)
                                    {
                                        GUILayout.Label("", "PerkOn");
                                    }
                                    for (int i = PlayerStats.getNumPerksCyborgs(); i < 30; i++)
                                    {
                                        GUI.enabled = false;
                                        GUILayout.Label("", "PerkOff");
                                        GUI.enabled = true;
                                    }
                                    GUILayout.FlexibleSpace();
                                }
                                GUILayout.EndHorizontal();

                                float percent = Mathf.FloorToInt(((float)PlayerStats.getNumPerksCyborgs() / 30) * 100);

                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.FlexibleSpace();
                                    GUILayout.Label("Upgrade options for the Cyborgs faction. " + percent + "% Complete", "UpgradesDescriptionDS");
                                    GUILayout.FlexibleSpace();
                                }
                                GUILayout.EndHorizontal();

                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.FlexibleSpace();
                                    GUILayout.Label("Upgrade options for the Cyborgs faction. " + percent + "% Complete", "UpgradesDescription");
                                    GUILayout.FlexibleSpace();
                                }
                                GUILayout.EndHorizontal();
                            }
                            GUILayout.EndVertical();

                            GUILayout.FlexibleSpace();
                        }
                        GUILayout.EndHorizontal();

                        GUILayout.BeginHorizontal();
                        {
                            GUILayout.FlexibleSpace();
                            if (PlayerStats.getNumPerksExiles() < 30)
                            {
                                GUILayout.BeginVertical("Upgrades2Row");
                            }
                            else
                            {
                                GUILayout.BeginVertical("Upgrades2RowComplete");
                            }
                          {
                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.Label("EXILES", "Upgrades2Name");
                                    GUILayout.FlexibleSpace();
                                    if (PlayerStats.getNumPerksExiles() < 30)
                                    {
                                        if (GUILayout.Button("UPGRADE", "Upgrades2Button"))
                                        {
                                            HideEverything();
                                            showUpgrades = true;
                                            upgradesExiles = true;
                                            sfxScript.PlayGUI("Open", 1.0f);

                                        }

                                    }
                                    else
                                    {
                                        if (GUILayout.Button("VIEW", "Upgrades2ButtonComplete"))
                                        {
                                            HideEverything();
                                            showUpgrades = true;
                                            upgradesExiles = true;
                                            sfxScript.PlayGUI("Open", 1.0f);
                                        }
                                    }
                                }
                                GUILayout.EndHorizontal();

                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.FlexibleSpace();
                                    for (int i = 0; i < PlayerStats.getNumPerksExiles(); i++)
                                    {
                                        GUILayout.Label("", "PerkOn");
                                    }
                                    for (int i = PlayerStats.getNumPerksExiles(); i < 30; i++)
                                    {
                                        GUI.enabled = false;
                                        GUILayout.Label("", "PerkOff");
                                        GUI.enabled = true;
                                    }
                                    GUILayout.FlexibleSpace();
                                }
                                GUILayout.EndHorizontal();


                                float percent = Mathf.FloorToInt(((float)PlayerStats.getNumPerksExiles() / 30) * 100);

                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.FlexibleSpace();
                                    GUILayout.Label("Upgrade options for the Exiles faction. " + percent + "% Complete", "UpgradesDescriptionDS");
                                    GUILayout.FlexibleSpace();
                                }
                                GUILayout.EndHorizontal();

                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.FlexibleSpace();
                                    GUILayout.Label("Upgrade options for the Exiles faction. " + percent + "% Complete", "UpgradesDescription");
                                    GUILayout.FlexibleSpace();
                                }
                                GUILayout.EndHorizontal();
                            }
                            GUILayout.EndVertical();

                            GUILayout.FlexibleSpace();
                        }
                        GUILayout.EndHorizontal();


                        // The same overall figure as the bottom-left label: perks owned out of
                        // 108, rounded down.
                        int totalPerks = PlayerStats.getNumPerksGeneral() + PlayerStats.getNumPerksAlliance() + PlayerStats.getNumPerksCyborgs() + PlayerStats.getNumPerksExiles();
                        float total = Mathf.FloorToInt(((float)totalPerks / 108) * 100);

                        GUILayout.BeginHorizontal();
                        {
                            GUILayout.FlexibleSpace();
                            GUILayout.Label(total + "% Complete", "UpgradesDescription2DS");
                            GUILayout.FlexibleSpace();
                        }
                        GUILayout.EndHorizontal();
                        GUILayout.BeginHorizontal();
                        {
                            GUILayout.FlexibleSpace();
                            GUILayout.Label(total + "% Complete", "UpgradesDescription2");
                            GUILayout.FlexibleSpace();
                        }
                        GUILayout.EndHorizontal();


                    }
                    else if (upgradesGeneral)
                    {
                        // Each line holds two perk cards; the general page has three lines and
                        // each faction page five.
                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.MINING_TIME);
                        UpgradesRow(PlayerStats.perk.UPGRADE_COST);
                        GUILayout.EndHorizontal();

                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.AUTOMETAL);
                        UpgradesRow(PlayerStats.perk.AUTOENERGY);
                        GUILayout.EndHorizontal();

                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.BONUS_METAL);
                        UpgradesRow(PlayerStats.perk.BONUS_ENERGY);
                        GUILayout.EndHorizontal();
                    }
                    else if (upgradesAlliance)
                    {
                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.ALLIANCE_MOTHERSHIP);
                        UpgradesRow(PlayerStats.perk.ALLIANCE_ABILITY_1);
                        GUILayout.EndHorizontal();

                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.ALLIANCE_ABILITY_2);
                        UpgradesRow(PlayerStats.perk.ALLIANCE_ABILITY_3);
                        GUILayout.EndHorizontal();

                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.ALLIANCE_FIGHTER);
                        UpgradesRow(PlayerStats.perk.ALLIANCE_BOMBER);
                        GUILayout.EndHorizontal();

                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.ALLIANCE_DEF);
                        UpgradesRow(PlayerStats.perk.ALLIANCE_OFF);
                        GUILayout.EndHorizontal();

                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.ALLIANCE_AOE);
                        UpgradesRow(PlayerStats.perk.ALLIANCE_BIG);
                        GUILayout.EndHorizontal();
                    }
                    else if (upgradesCyborgs)
                    {
                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.CYBORG_MOTHERSHIP);
                        UpgradesRow(PlayerStats.perk.CYBORG_ABILITY_1);
                        GUILayout.EndHorizontal();

                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.CYBORG_ABILITY_2);
                        UpgradesRow(PlayerStats.perk.CYBORG_ABILITY_3);
                        GUILayout.EndHorizontal();

                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.CYBORG_FIGHTER);
                        UpgradesRow(PlayerStats.perk.CYBORG_BOMBER);
                        GUILayout.EndHorizontal();

                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.CYBORG_DEF);
                        UpgradesRow(PlayerStats.perk.CYBORG_OFF);
                        GUILayout.EndHorizontal();

                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.CYBORG_AOE);
                        UpgradesRow(PlayerStats.perk.CYBORG_BIG);
                        GUILayout.EndHorizontal();
                    }
                    else if (upgradesExiles)
                    {
                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.EXILE_MOTHERSHIP);
                        UpgradesRow(PlayerStats.perk.EXILE_ABILITY_1);
                        GUILayout.EndHorizontal();

                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.EXILE_ABILITY_2);
                        UpgradesRow(PlayerStats.perk.EXILE_ABILITY_3);
                        GUILayout.EndHorizontal();

                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.EXILE_FIGHTER);
                        UpgradesRow(PlayerStats.perk.EXILE_BOMBER);
                        GUILayout.EndHorizontal();

                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.EXILE_DEF);
                        UpgradesRow(PlayerStats.perk.EXILE_OFF);
                        GUILayout.EndHorizontal();

                        GUILayout.BeginHorizontal();
                        UpgradesRow(PlayerStats.perk.EXILE_AOE);
                        UpgradesRow(PlayerStats.perk.EXILE_BIG);
                        GUILayout.EndHorizontal();
                    }
                }
                GUILayout.EndVertical();

                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0, Screen.height - 60, Screen.width, 150));
        {
            GUILayout.BeginHorizontal();
            {
                GUILayout.FlexibleSpace();

                if (GUILayout.Button("BACK"))
                {
                    sfxScript.PlayGUI("Open", 1.0f);
                    // From a group page, BACK returns to the summary; from the summary, it returns
                    // to the main menu. HideEverything runs first in both cases, because it clears
                    // upgradesMain.
                    if (!upgradesMain)
                    {
                        HideEverything();
                        upgradesMain = true;
                        showUpgrades = true;
                    }
                    else
                    {
                        HideEverything();
                        showMainMenu = true;
                    }
                }

                GUILayout.FlexibleSpace();

            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndArea();

        // Change Back to white
        GUI.color = Color.white;

    }

    /// <summary>
    /// Draws one perk card and handles buying its next rank. A perk has ranks 0 to 3. The next rank
    /// costs 2 parts from rank 0, 3 from rank 1 and 5 from rank 2, so maxing a perk costs 10 parts
    /// in all. Buying deducts the cost from the player's parts, raises the rank by one and calls
    /// SavePerks straight away.
    /// </summary>
    void UpgradesRow(PlayerStats.perk perk)
    {
        int amount = PlayerStats.getPerk(perk);

        // Rank 3 is the maximum and switches the card to its complete style.
        if (amount == 3)
        {
            GUILayout.BeginVertical("UpgradesRowComplete");
        }
        else
        {
            GUILayout.BeginVertical("UpgradesRow");
        }

        int cost;
        GUILayout.BeginHorizontal();
        {
            GUILayout.BeginVertical();
            {
                GUILayout.Label(PlayerStats.getPerkGUIName(perk).ToUpper(), "PerkTitle");
                GUILayout.BeginHorizontal();
                // Any rank other than 1 or 2 keeps the cost at 2; at rank 3 the cost is neither
                // shown nor charged.
                cost = 2;
                if (amount == 1)
                {
                    cost = 3;
                }
                else if (amount == 2)
                {
                    cost = 5;
                }
                if (amount != 3)
                {
                    GUILayout.Label("COST", "PerkCost");
                    for (int i = 0; i < cost; i++)
                    {
                        GUILayout.Label("", "PerkGear");
                    }
                }
                else
                {
                    GUILayout.Label("MAX", "PerkCost");
                }
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();

            // Three rank markers: filled for owned ranks and disabled empty markers for the rest.
            // A rank outside 0 to 3 draws no markers.
            if (PlayerStats.getPerk(perk) == 0)
            {
                GUI.enabled = false;
                GUILayout.Label("", "PerkOff");
                GUILayout.Label("", "PerkOff");
                GUILayout.Label("", "PerkOff");
                GUI.enabled = true;
            }
            else if (PlayerStats.getPerk(perk) == 1)
            {
                GUILayout.Label("", "PerkOn");
                GUI.enabled = false;
                GUILayout.Label("", "PerkOff");
                GUILayout.Label("", "PerkOff");
                GUI.enabled = true;
            }
            else if (PlayerStats.getPerk(perk) == 2)
            {
                GUILayout.Label("", "PerkOn");
                GUILayout.Label("", "PerkOn");
                GUI.enabled = false;
                GUILayout.Label("", "PerkOff");
                GUI.enabled = true;
            }
            else if (PlayerStats.getPerk(perk) == 3)
            {
                GUILayout.Label("", "PerkOn");
                GUILayout.Label("", "PerkOn");
                GUILayout.Label("", "PerkOn");
            }



            // At the maximum rank the buy button is replaced by an empty label; with fewer parts
            // than the cost it is drawn disabled. Example: at rank 1 with 4 parts the cost is 3,
            // so the rank can be bought, leaving 1 part. The next rank then costs 5, and the
            // button turns disabled.
            if (PlayerStats.getPerk(perk) == 3 || cost > PlayerStats.getParts())
            {
                if (PlayerStats.getPerk(perk) != 3)
                {
                    GUI.enabled = false;
                    GUILayout.Button("", "PerkButtonDisable");
                    GUI.enabled = true;
                }
                else
                {
                    GUILayout.Label("");
                }
            }
            else if (GUILayout.Button("", "PerkButton"))
            {
                //Purchase upgrade
                int parts = PlayerStats.getParts();
                // The markers above were already drawn with the old rank, so the card shows the
                // new rank from the next OnGUI call.
                PlayerStats.setParts(parts - cost);

                PlayerStats.setPerk(perk, PlayerStats.getPerk(perk) + 1);
                PlayerStats.SavePerks();
                sfxScript.PlayGUI("UpgradePurchased", 1.0f);
            }
        }
        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        GUILayout.Label(PlayerStats.getPerkGUIDescription(perk), "PerkDescription");
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Draws the credits panel: a title, fixed text lines, and a BACK button that returns to the
    /// main menu.
    /// </summary>
    void ShowCredits()
    {
        GUI.color = showCreditsColor;


        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height/3));
        {
            GUILayout.BeginVertical();
            {
                GUILayout.Label("", "Title2");
                GUILayout.Label("", "Title2");
                GUILayout.Label("CREDITS", "Title2");
            }
            GUILayout.EndVertical();
        }
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0, Screen.height/5, Screen.width, Screen.height));
        {
            GUILayout.BeginVertical();
            {
                GUILayout.Label("Example Studio, LLC is...", "Credits");
                GUILayout.Label("Alex Sample and Jordan Demo", "Credits");

                GUILayout.Label("", "Credits");
                GUILayout.Label("Gameplay by Jordan Demo and Alex Sample", "Credits");
                GUILayout.Label("Campaign Design by Jordan Demo", "Credits");
                GUILayout.Label("Art and Music by Alex Sample", "Credits");


                GUILayout.Label("", "Credits");
                GUILayout.Label("Special thanks to our family and friends.", "Credits");
            }
            GUILayout.EndVertical();
        }
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0, Screen.height - 60, Screen.width, 150));
        {
            GUILayout.BeginHorizontal();
            {
                GUILayout.FlexibleSpace();

                if (GUILayout.Button("BACK"))
                {
                    HideEverything();
                    showMainMenu = true;
                    sfxScript.PlayGUI("Open", 1.0f);
                }

                GUILayout.FlexibleSpace();

            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndArea();

        // Change Back to white
        GUI.color = Color.white;

    }

    /// <summary>
    /// Draws the main menu. Each button either opens a panel through HideEverything plus one
    /// switch, goes straight to the tutorial or the campaign, or quits. Editor runs also get admin
    /// buttons for parts and perks.
    /// </summary>
    void ShowMainMenu()
    {
        GUI.color = showMainMenuColor;

        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height / 3));
        {
            GUILayout.BeginVertical();
            {
                GUILayout.Label("", "Title2");
                GUILayout.Label("", "Title2");
                GUILayout.Label("", "Title2");
            }
            GUILayout.EndVertical();
        }
        GUILayout.EndArea();

        // Editor only: buttons that set the player's parts to 0 or 500, and that wipe perk ranks
        // or set them to tier 1, 2 or 3.
        if(Application.isEditor)
        {
            GUILayout.BeginArea(new Rect(5, 200, 250, Screen.height - 200));
            {
                GUILayout.BeginVertical();
                {
                    
                    if(GUILayout.Button("Parts to 0", "AdminButton"))
                    {
                        PlayerStats.setParts(0);
                        PlayerStats.SavePerks();
                    }
                    if (GUILayout.Button("Parts to 500", "AdminButton"))
                    {
                        PlayerStats.setParts(500);
                        PlayerStats.SavePerks();
                    }
                    if (GUILayout.Button("Wipe Perks", "AdminButton"))
                    {
                        PlayerStats.wipePerks();
                    }
                    if (GUILayout.Button("Tier 1 Perks", "AdminButton"))
                    {
                        PlayerStats.rank1Perks();
                    }
                    if (GUILayout.Button("Tier 2 Perks", "AdminButton"))
                    {
                        PlayerStats.rank2Perks();
                    }
                    if (GUILayout.Button("Tier 3 Perks", "AdminButton"))
                    {
                        PlayerStats.rank3Perks();
                    }
                    
                }
                GUILayout.EndVertical();
            }
            GUILayout.EndArea();
        }


        GUILayout.BeginArea(new Rect(0, Screen.height / 4, Screen.width, Screen.height / 2));
        {
            GUILayout.FlexibleSpace();

            GUILayout.BeginHorizontal();
            {
                GUILayout.FlexibleSpace();
                
                GUILayout.BeginVertical();
                {

                    // Demo builds get a highlighted PURCHASE button at the top that opens a store
                    // page, chosen by DemoMode.isIndieCity.
                    if(DemoMode.isDemoMode)
                    {
                        if (GUILayout.Button("PURCHASE", "HighlightButton"))
                        {
                            if (!showSkirmishMenu)
                            {
                                sfxScript.PlayGUI("Open", 1.0f);
                            }
                            if (DemoMode.isIndieCity)
                            {
                                Application.OpenURL("http://store.indiecity.com/projects/aeoncommand");
                            }
                            else
                            {
                                Application.OpenURL("http://www.studio-site.example");
                            }
                        }
                        GUILayout.Label("", "SmallVertSpacer");

                    }

                    
                    if (GUILayout.Button("TUTORIAL"))
                    {
                        GoToTutorial();
                    }
                    
                    // GoToCampaign picks the faction and card from saved progress and opens the
                    // panel without calling HideEverything.
                    if (GUILayout.Button("CAMPAIGN"))
                    {
                        GoToCampaign();
                    }

                    if (GUILayout.Button("SKIRMISH"))
                    {
                        
                        if (!showSkirmishMenu)
                        {
                            sfxScript.PlayGUI("Open", 1.0f);
                        }
                        HideEverything();
                        showSkirmishMenu = true;
                    }

                    // MULTIPLAYER is disabled in demo builds; GUI.enabled is set back to true
                    // right after it.
                    if (DemoMode.isDemoMode)
                    {
                        GUI.enabled = false;
                    }

                    // retryCount is reset so every visit gets a fresh 5 probe attempts.
                    // RefreshHostList runs now so the DNS check does not wait for the first
                    // refresh in Update.
                    if (GUILayout.Button("MULTIPLAYER"))
                    {
                        retryCount = 0;
                        RefreshHostList();
                        HideEverything();
                        showMultiplayerMenu = true;
                    }


                    GUI.enabled = true;

                    if (GUILayout.Button("CREDITS"))
                    {
                        if (!showSkirmishMenu)
                        {
                            sfxScript.PlayGUI("Open", 1.0f);
                        }
                        HideEverything();
                        showCredits = true;
                    }

                    if (GUILayout.Button("EXIT"))
                    {
                        sfxScript.PlayGUI("Open", 1.0f);
                        // Application.Quit is ignored in the editor, so EXIT only closes a built
                        // player.
                        Application.Quit();
                    }
                }
                GUILayout.EndVertical();

                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();

        }
        GUILayout.EndArea();

        // Change Back to white
        GUI.color = Color.white;
    }

    /// <summary>
    /// Starts the tutorial with the player as alliance against exiles. hideGUI stops drawing, the
    /// click sound plays, and the sound component is destroyed before the loader is asked for the
    /// "tutorial" scene.
    /// </summary>
    private void GoToTutorial()
    {
        hideGUI = true;
        loading.alliance = true;
        loading.pirates = false;
        loading.exiles = false;
        loading.compAlliance = false;
        loading.compPirates = false;
        loading.compExiles = true;
        sfxScript.PlayGUI("Open", 1.0f);
        // Destroy is deferred to the end of the frame, so the sound requested just above still
        // goes through; Update's check on sfxScript then stops music requests.
        Destroy(sfxScript);
        loading.LoadScene("tutorial");
    }

    /// <summary>
    /// Opens the campaign panel on a faction chosen from progress: cyborgProgress above 7 selects
    /// exiles, otherwise allianceProgress above 7 selects cyborgs, otherwise alliance. The card
    /// index starts at that faction's progress, which is the next mission to play. Demo builds
    /// always open on alliance with the index capped at 4.
    /// </summary>
    private void GoToCampaign()
    {
        // Capping keeps the index within the eight cards (0 to 7) after the exile campaign is
        // finished. With progress at 7, the campaign panel shows every exile card as complete.
        if (exileProgress > 7)
        {
            exileProgress = 7;
        }

        // Example: allianceProgress 8 and cyborgProgress 3 select cyborgs at card 3. On a
        // 1280-pixel screen the strip is placed at 640 - 320 - 3 * 700 = -1780.
        if (cyborgProgress > 7)
        {
            alliance = false;
            pirates = false;
            exiles = true;
            missionIndex = exileProgress;
        }
        else if (allianceProgress > 7)
        {
            alliance = false;
            pirates = true;
            exiles = false;
            missionIndex = cyborgProgress;
        }
        else
        {
            alliance = true;
            pirates = false;
            exiles = false;
            missionIndex = allianceProgress;
        }

        if (DemoMode.isDemoMode)
        {
            alliance = true;
            pirates = false;
            exiles = false;
            missionIndex = allianceProgress;
            if(missionIndex > 4)
            {
                missionIndex = 4;
            }
        }


        // Setting both values puts the strip straight on the card, with no slide.
        MissionX = Screen.width / 2 - 320 - missionIndex * 700;
        MissionLerpX = Screen.width / 2 - 320 - missionIndex * 700;

        // Unlike the other panel openers, this does not call HideEverything; it only clears
        // showMainMenu. That is enough when coming from the main menu or from a fresh load after a
        // mission.
        if (!showCampaignMenu)
        {
            sfxScript.PlayGUI("Open", 1.0f);
        }
        showCampaignMenu = true;
        showMainMenu = false;
    }

    /// <summary>
    /// Draws the skirmish setup: player faction on the left, a shield-versus-shield preview in the
    /// middle and the computer faction on the right, then game mode, difficulty, START GAME and
    /// BACK. Demo builds disable SCRAMBLE, CLOSE, RESOURCES, MEDIUM and HARD, and limit how many
    /// games can be started.
    /// </summary>
    private void ShowSkirmishMenu()
    {
        GUI.color = showSkirmishColor;

        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height / 3));
        {
            GUILayout.BeginVertical();
            {
                GUILayout.Label("", "Title2");
                GUILayout.Label("", "Title2");
                GUILayout.Label("SKIRMISH", "Title2");
            }
            GUILayout.EndVertical();
        }
        GUILayout.EndArea();



        GUILayout.BeginArea(new Rect((Screen.width / 2) - 512, 140, 1024, 420));
        {
            GUILayout.BeginHorizontal();
            {
                GUILayout.FlexibleSpace();

                GUILayout.BeginVertical();
                {
                    GUILayout.Label("SELECT FACTION");

                    //alliance
                    if (alliance)
                    {
                        // The selected option is drawn as an inert button in the "Active" style.
                        // Each other button sets its own flag and clears the other four, so only
                        // one choice is lit at a time.
                        GUILayout.Button("ALLIANCE", "Active");
                    }
                    else if (GUILayout.Button("ALLIANCE"))
                    {
                        sfxScript.PlayGUI("Open", 1.0f);
                        alliance = true;
                        pirates = false;
                        exiles = false;
                        random = false;
                        scramble = false;
                    }
                    //cyborg
                    if (pirates)
                    {
                        GUILayout.Button("CYBORGS", "Active");
                    }
                    else if (GUILayout.Button("CYBORGS"))
                    {
                        sfxScript.PlayGUI("Open", 1.0f);
                        alliance = false;
                        pirates = true;
                        exiles = false;
                        random = false;
                        scramble = false;
                    }
                    //exiles
                    if (exiles)
                    {
                        GUILayout.Button("EXILES", "Active");
                    }
                    else if (GUILayout.Button("EXILES"))
                    {
                        sfxScript.PlayGUI("Open", 1.0f);
                        alliance = false;
                        pirates = false;
                        exiles = true;
                        random = false;
                        scramble = false;
                    }
                    //random
                    if (random)
                    {
                        GUILayout.Button("RANDOM", "Active");
                    }
                    else if (GUILayout.Button("RANDOM"))
                    {
                        sfxScript.PlayGUI("Open", 1.0f);
                        alliance = false;
                        pirates = false;
                        exiles = false;
                        random = true;
                        scramble = false;
                    }

                    // SCRAMBLE sits between a GUI.enabled false and the reset to true below, so in
                    // demo builds it is the only disabled faction option.
                    if (DemoMode.isDemoMode)
                    {
                        GUI.enabled = false;
                    }
                    //scramble
                    if (scramble)
                    {
                        GUILayout.Button("SCRAMBLE", "Active");
                    }
                    else if (GUILayout.Button("SCRAMBLE"))
                    {
                        sfxScript.PlayGUI("Open", 1.0f);
                        alliance = false;
                        pirates = false;
                        exiles = false;
                        random = false;
                        scramble = true;
                    }

                    GUI.enabled = true;
                }
                GUILayout.EndVertical();

                GUILayout.FlexibleSpace();

                //VS
                GUILayout.BeginVertical();
                {
                    GUILayout.FlexibleSpace();
                    GUILayout.BeginHorizontal();
                    {
                        GUILayout.FlexibleSpace();

                        // With one flag set per side, exactly one shield appears on each side;
                        // RANDOM and SCRAMBLE have their own shield styles.
                        if (alliance)
                        {
                            GUILayout.Label("", "AllianceShield");
                        }
                        if (pirates)
                        {
                            GUILayout.Label("", "PirateShield");
                        }
                        if (exiles)
                        {
                            GUILayout.Label("", "ExileShield");
                        }
                        if (random)
                        {
                            GUILayout.Label("", "RandomShield");
                        }
                        if (scramble)
                        {
                            GUILayout.Label("", "ScrambleShield");
                        }

                        GUILayout.FlexibleSpace();

                        GUILayout.Label("\nVS");

                        GUILayout.FlexibleSpace();
                    
                        if (compAlliance)
                        {
                            GUILayout.Label("", "AllianceShield");
                        }
                        if (compPirates)
                        {
                            GUILayout.Label("", "PirateShield");
                        }
                        if (compExiles)
                        {
                            GUILayout.Label("", "ExileShield");
                        }
                        if (compRandom)
                        {
                            GUILayout.Label("", "RandomShield");
                        }
                        if (compScramble)
                        {
                            GUILayout.Label("", "ScrambleShield");
                        }

                        GUILayout.FlexibleSpace();
                    }
                    GUILayout.EndHorizontal();
                        
                    GUILayout.FlexibleSpace();
                }
                GUILayout.EndVertical();

                GUILayout.FlexibleSpace();

                //computer             
                GUILayout.BeginVertical();
                {
                    // Same pattern as the player column, writing the comp flags instead.
                    GUILayout.Label("COMPUTER FACTION");

                    //alliance
                    if (compAlliance)
                    {
                        GUILayout.Button("ALLIANCE", "Active");
                    }
                    else if (GUILayout.Button("ALLIANCE"))
                    {
                        sfxScript.PlayGUI("Open", 1.0f);
                        compAlliance = true;
                        compPirates = false;
                        compExiles = false;
                        compRandom = false;
                        compScramble = false;
                    }
                    //cyborg
                    if (compPirates)
                    {
                        GUILayout.Button("CYBORGS", "Active");
                    }
                    else if (GUILayout.Button("CYBORGS"))
                    {
                        sfxScript.PlayGUI("Open", 1.0f);
                        compAlliance = false;
                        compPirates = true;
                        compExiles = false;
                        compRandom = false;
                        compScramble = false;
                    }
                    //exiles
                    if (compExiles)
                    {
                        GUILayout.Button("EXILES", "Active");
                    }
                    else if (GUILayout.Button("EXILES"))
                    {
                        sfxScript.PlayGUI("Open", 1.0f);
                        compAlliance = false;
                        compPirates = false;
                        compExiles = true;
                        compRandom = false;
                        compScramble = false;
                    }
                    //random
                    if (compRandom)
                    {
                        GUILayout.Button("RANDOM", "Active");
                    }
                    else if (GUILayout.Button("RANDOM"))
                    {
                        sfxScript.PlayGUI("Open", 1.0f);
                        compAlliance = false;
                        compPirates = false;
                        compExiles = false;
                        compRandom = true;
                        compScramble = false;
                    }

                    if (DemoMode.isDemoMode)
                    {
                        GUI.enabled = false;
                    }
                    //scramble
                    if (compScramble)
                    {
                        GUILayout.Button("SCRAMBLE", "Active");
                    }
                    else if (GUILayout.Button("SCRAMBLE"))
                    {
                        sfxScript.PlayGUI("Open", 1.0f);
                        compAlliance = false;
                        compPirates = false;
                        compExiles = false;
                        compRandom = false;
                        compScramble = true;
                    }

                    GUI.enabled = true;
                }
                GUILayout.EndVertical();

                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();

        }
        GUILayout.EndArea();
        
        GUILayout.BeginArea(new Rect(0, Screen.height - 300, Screen.width, 300));
        {
            GUILayout.BeginHorizontal();
            {
                GUILayout.FlexibleSpace();
                GUILayout.Label("GAME MODES");
                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();

            GUILayout.BeginHorizontal();
            {
                GUILayout.FlexibleSpace();
                // CLASSIC counts as active when no other mode is set; pressing it clears all three
                // mode flags.
                if (modeClose || modeResources || modePush)
                {
                    if (GUILayout.Button("CLASSIC", "Mode"))
                    {
                        sfxScript.PlayGUI("Open", 1.0f);
                        modeClose = false;
                        modeResources = false;
                        modePush = false;
                    }
                }
                else
                {
                    GUILayout.Button("CLASSIC", "ModeActive");
                }
                GUI.enabled = true;

                
                // CLOSE and RESOURCES are disabled in demo builds. Each pick clears the other
                // mode, and both clear modePush.
                if (DemoMode.isDemoMode)
                {
                    GUI.enabled = false;
                }
                if (modeClose)
                {
                    GUILayout.Button("CLOSE", "ModeActive");
                }
                else if (GUILayout.Button("CLOSE", "Mode"))
                {
                    sfxScript.PlayGUI("Open", 1.0f);
                    modeClose = true;
                    modeResources = false;
                    modePush = false;
                }
                GUI.enabled = true;

                if (DemoMode.isDemoMode)
                {
                    GUI.enabled = false;
                }
                if (modeResources)
                {
                    GUILayout.Button("RESOURCES", "ModeActive");
                }
                else if (GUILayout.Button("RESOURCES", "Mode"))
                {
                    sfxScript.PlayGUI("Open", 1.0f);
                    modeClose = false;
                    modeResources = true;
                    modePush = false;
                }
                GUI.enabled = true;

                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();

            // Demo builds show how many starts remain; the full version shows a DIFFICULTY heading
            // instead.
            if (DemoMode.isDemoMode)
            {
                GUILayout.Label("Demo plays remaining: " + PlayerStats.GetRemainingDemoPlays() + "\n" +
                                "Purchase the full version to unlock the full 24 mission campaign, game modes, difficulties and multiplayer!", "Credits");
            }

            if (!DemoMode.isDemoMode)
            {
                GUILayout.BeginHorizontal();
                {
                    GUILayout.FlexibleSpace();
                    GUILayout.Label("DIFFICULTY");
                    GUILayout.FlexibleSpace();
                }
                GUILayout.EndHorizontal();

                GUILayout.FlexibleSpace();
            }

            GUILayout.BeginHorizontal();
            {
                GUILayout.FlexibleSpace();
                // Difficulty is stored on the loader itself (0 easy, 1 medium, 2 hard), so the
                // choice lasts as long as that object does rather than this component.
                if (loading.difficulty == 0)
                {
                    GUILayout.Button("EASY", "ModeActive");
                }
                else if(GUILayout.Button("EASY", "Mode"))
                {
                    sfxScript.PlayGUI("Open", 1.0f);
                    loading.difficulty = 0;
                }

                // In demo builds MEDIUM and HARD are disabled, which leaves EASY; GUI.enabled is
                // restored after HARD.
                if (DemoMode.isDemoMode)
                {
                    GUI.enabled = false;
                }

                if (loading.difficulty == 1)
                {
                    GUILayout.Button("MEDIUM", "ModeActive");
                }
                else if (GUILayout.Button("MEDIUM", "Mode"))
                {
                    sfxScript.PlayGUI("Open", 1.0f);
                    loading.difficulty = 1;
                }

                if (loading.difficulty == 2)
                {
                    GUILayout.Button("HARD", "ModeActive");
                }
                else if (GUILayout.Button("HARD", "Mode"))
                {
                    sfxScript.PlayGUI("Open", 1.0f);
                    loading.difficulty = 2;
                }

                GUI.enabled = true;

                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();

            GUILayout.BeginHorizontal();
            {
                GUILayout.FlexibleSpace();

                // With no demo plays left, START GAME is replaced by a PURCHASE button. Otherwise
                // a demo start uses up one play before the match loads.
                if (DemoMode.isDemoMode && PlayerStats.GetRemainingDemoPlays() <= 0)
                {
                    if (GUILayout.Button("PURCHASE", "HighlightButton"))
                    {
                        if (DemoMode.isIndieCity)
                        {
                            Application.OpenURL("http://store.indiecity.com/projects/aeoncommand");
                        }
                        else
                        {
                            Application.OpenURL("http://www.studio-site.example");
                        }
                    }
                }
                else if (GUILayout.Button("START GAME"))
                {
                    if (DemoMode.isDemoMode)
                    {
                        PlayerStats.DecrementDemoPlays();
                    }
                    LoadMock1();
                }

                GUI.enabled = true;
                // GUI.enabled is forced on so that BACK stays usable.
                if (GUILayout.Button("BACK"))
                {
                    HideEverything();
                    showMainMenu = true;
                    sfxScript.PlayGUI("Open", 1.0f);
                }

                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();
        }
        GUILayout.EndArea();

        // Change Back to white
        GUI.color = Color.white;
    }

    /// <summary>
    /// Hands the skirmish or multiplayer setup to the loader and loads the "mock1" scene. RANDOM
    /// picks are resolved here: Random.value times 3, floored, gives 0 for alliance, 1 for cyborgs
    /// and 2 for exiles. For example, 0.5 gives 1.5, which floors to 1, so cyborgs. The factions,
    /// scramble, computer choice and game modes are then copied to the loader, the click sound
    /// plays and the sound component is destroyed before the load.
    /// </summary>
    void LoadMock1()
    {
        // Stops drawing, so a second click cannot start another load.
        hideGUI = true;
        //store data on faction selection
        if (random)
        {
            // randomly select a faction
            int rand = Mathf.FloorToInt(UnityEngine.Random.value * 3);
            if (rand == 0)
            {
                alliance = true;
                pirates = false;
                exiles = false;
            }
            if (rand == 1)
            {
                alliance = false;
                pirates = true;
                exiles = false;
            }
            if (rand == 2)
            {
                alliance = false;
                pirates = false;
                exiles = true;
            }
        }

        // The player's random flag is not passed on, only the resolved faction. When scramble is
        // chosen, all three faction flags are false and scramble alone carries the choice.
        loading.alliance = alliance;
        loading.pirates = pirates;
        loading.exiles = exiles;
        loading.scramble = scramble;

        if (compRandom)
        {
            // randomly select a faction
            int rand = Mathf.FloorToInt(UnityEngine.Random.value * 3);
            if (rand == 0)
            {
                compAlliance = true;
                compPirates = false;
                compExiles = false;
            }
            if (rand == 1)
            {
                compAlliance = false;
                compPirates = true;
                compExiles = false;
            }
            if (rand == 2)
            {
                compAlliance = false;
                compPirates = false;
                compExiles = true;
            }
        }
        // For the computer, compRandom is passed along with the resolved faction.
        loading.compAlliance = compAlliance;
        loading.compPirates = compPirates;
        loading.compExiles = compExiles;
        loading.compRandom = compRandom;
        loading.compScramble = compScramble;

        loading.modeResources = modeResources;
        loading.modeClose = modeClose;
        loading.modePush = modePush;

        sfxScript.PlayGUI("Open", 1.0f);
        Destroy(sfxScript);

        loading.LoadScene("mock1");

    }

    /// <summary>
    /// Draws the campaign panel for the selected faction: the title and emblem, a sliding strip of
    /// mission cards marked complete, unlocked or locked, side buttons that step between cards,
    /// faction switch buttons and START GAME. The strip is drawn at MissionX, which Update eases
    /// toward the target set here.
    /// </summary>
    private void ShowCampaignMenu()
    {
        GUI.color = showCampaignColor;

        // Picks the background colors for the faction. While showMainMenu is on, as it is while
        // this panel fades out after BACK, alliance colors are used whatever the faction.
        if (alliance || showMainMenu)
        {
            background.start1 = allianceColor0;
            background.end1 = allianceColor0;
            background.start2 = allianceColor1;
            background.end2 = allianceColor2;
            background.start3 = allianceColor2;
            background.end3 = allianceColor1;

            // Choosing a campaign faction turns random off, so the campaign does not keep RANDOM
            // from the other panels.
            random = false;
        }
        else if (pirates)
        {
            background.start1 = cyborgColor0;
            background.end1 = cyborgColor0;
            background.start2 = cyborgColor1;
            background.end2 = cyborgColor2;
            background.start3 = cyborgColor2;
            background.end3 = cyborgColor1;

            random = false;
        }
        else if (exiles)
        {
            background.start1 = exileColor0;
            background.end1 = exileColor0;
            background.start2 = exileColor1;
            background.end2 = exileColor2;
            background.start3 = exileColor2;
            background.end3 = exileColor1;

            random = false;
        }
        else
        {
            // When no faction is chosen, the menu falls into the random state. The mission array
            // then stays empty, and the loop below draws no cards.
            alliance = false;
            pirates = false;
            exiles = false;
            random = true;
        }

        // Empty defaults: with no faction chosen there is no card style and no mission list.
        string style = string.Empty;
        string[] missions = new string[0];
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height/2));
        {
            GUILayout.BeginVertical();
            {
                GUILayout.Label("", "Title2");
                GUILayout.Label("", "Title2");

                if (alliance)
                {
                     GUILayout.Label("ALLIANCE   CAMPAIGN", "Title2");
                }
                else if (pirates)
                {
                    GUILayout.Label("CYBORG   CAMPAIGN", "Title2");
                }
                else if (exiles)
                {
                     GUILayout.Label("EXLES   CAMPAIGN", "Title2");
                }

                GUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();

                if (alliance)
                {
                     GUILayout.Label("", "AllianceShieldMini");
                     style = "Alliance";
                     missions = allianceMissions;
                }
                else if (pirates)
                {
                     GUILayout.Label("", "PirateShieldMini");
                     style = "Pirate";
                     missions = pirateMissions;
                }
                else if (exiles)
                {
                     GUILayout.Label("", "ExileShieldMini");
                     style = "Exile";
                     missions = exileMissions;
                }
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();

            }
            GUILayout.EndVertical();
        }
        GUILayout.EndArea();

        // Progress for the shown faction; 0 when none is chosen.
        int progress = 0;
        if (alliance)
        {
            progress = allianceProgress;
        }
        if (pirates)
        {
            progress = cyborgProgress;
        }
        if (exiles)
        {
            progress = exileProgress;
        }

        // Strip width in pixels. Eight cards at the 700-pixel step need 5600, so this leaves room.
        int width = 7000;

        // The strip starts at MissionX, which is negative once scrolled, so cards left of the
        // current one lie off screen.
        GUILayout.BeginArea(new Rect(MissionX, Screen.height / 2 - 180, width, 360));
        {
            GUILayout.BeginHorizontal();

            // One card per mission name, 8 for each faction. The card styles are named
            // style + "-" + index, for example "Alliance-3".
            for (int i = 0; i < missions.Length; i++)
            {
                GUILayout.BeginVertical(string.Empty, style + "-" + i);
                {
                    GUILayout.Label(missions[i].ToUpper(), "MissionTitle");
                    // A card is complete when its index is below progress, unlocked when equal and
                    // locked when above. For exiles, progress 7 (where GoToCampaign caps it) also
                    // marks card 7 complete. Example: progress 3 gives cards 0 to 2 complete, card
                    // 3 unlocked and cards 4 to 7 locked.
                    if (progress > i || (progress == 7 && exiles))
                    {
                        // Demo text overrides the status for alliance cards past index 4 and for
                        // every cyborg or exile card. In the second test | binds tighter than &&,
                        // so it reads isDemoMode && (pirates | exiles).
                        if (DemoMode.isDemoMode && alliance && i > 4)
                        {
                            GUILayout.Label("NOT AVAILABLE IN DEMO", "MissionStatus");
                        }
                        else if (DemoMode.isDemoMode && pirates | exiles)
                        {
                            GUILayout.Label("NOT AVAILABLE IN DEMO", "MissionStatus");
                        }
                        else
                        {
                            GUILayout.Label("COMPLETE", "MissionStatus");
                        }

                        GUILayout.FlexibleSpace();
                        if (alliance)
                        {
                            GUILayout.Label("HIGHSCORE   " + GetHighscore(ShipScript.Faction.ALLIANCE, i), "MissionScore");
                        }
                        if (pirates)
                        {
                            GUILayout.Label("HIGHSCORE   " + GetHighscore(ShipScript.Faction.PIRATES, i), "MissionScore");
                        }
                        if (exiles)
                        {
                            GUILayout.Label("HIGHSCORE   " + GetHighscore(ShipScript.Faction.EXILES, i), "MissionScore");
                        }
                    }
                    else if (progress == i)
                    {
                        if (DemoMode.isDemoMode && alliance && i > 4)
                        {
                            GUILayout.Label("NOT AVAILABLE IN DEMO", "MissionStatus");
                        }
                        else if (DemoMode.isDemoMode && pirates | exiles)
                        {
                            GUILayout.Label("NOT AVAILABLE IN DEMO", "MissionStatus");
                        }
                        else
                        {
                            GUILayout.Label("UNLOCKED", "MissionStatus");
                        }

                        GUILayout.FlexibleSpace();
                        GUILayout.Label("HIGHSCORE   0", "MissionScore");
                    }
                    else
                    {
                        if (DemoMode.isDemoMode && alliance && i > 4)
                        {
                            GUILayout.Label("NOT AVAILABLE IN DEMO", "MissionStatus");
                        }
                        else if (DemoMode.isDemoMode && pirates | exiles)
                        {
                            GUILayout.Label("NOT AVAILABLE IN DEMO", "MissionStatus");
                        }
                        else
                        {
                            GUILayout.Label("LOCKED", "MissionStatusLocked");
                        }

                        GUILayout.FlexibleSpace();
                        GUILayout.Label("HIGHSCORE   0", "MissionScore");
                    }
                }
                GUILayout.EndVertical();

                // The card and this spacer together make up the distance between cards, which the
                // MissionLerpX formula takes to be 700 pixels.
                GUILayout.Label("", "60spacer");

                GUI.enabled = true;


            }

            GUILayout.EndHorizontal();
        }
        GUILayout.EndArea();

        // Two invisible scroll buttons cover the left and right margins. Each is (Screen.width -
        // 640) / 2 wide, leaving a 640-pixel centre gap over the current card; on a 1280-pixel
        // screen each is 320 pixels wide.
        GUILayout.BeginArea(new Rect(0, Screen.height / 2 - 180, Screen.width, 360));
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("", "MissionScroll", GUILayout.Width((Screen.width - 640) / 2)))
            {
                // The left button steps back one card, stopping at 0. The target is recomputed and
                // Update slides the strip there.
                missionIndex--;
                if (missionIndex < 0)
                {
                    missionIndex = 0;
                }

                MissionLerpX = Screen.width / 2 - 320 - missionIndex * 700;
            }

            GUILayout.FlexibleSpace();

            if (GUILayout.Button("", "MissionScroll", GUILayout.Width((Screen.width - 640) / 2)))
            {
                missionIndex++;
                // The right button stops at card 7, the last of eight.
                if (missionIndex > 7)
                {
                    missionIndex = 7;
                }

                MissionLerpX = Screen.width / 2 - 320 - missionIndex * 700;
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0, Screen.height - 120, Screen.width, 120));
        {
            GUILayout.BeginHorizontal();
            {
                GUILayout.FlexibleSpace();

                // Switching faction resets to card 0 but leaves MissionX where it was, so the
                // strip slides back to the first card.
                if (alliance)
                {
                    GUILayout.Button("ALLIANCE", "Active");
                }
                else if (GUILayout.Button("ALLIANCE"))
                {
                    alliance = true;
                    pirates = false;
                    exiles = false;
                    missionIndex = 0;
                    MissionLerpX = Screen.width / 2 - 320 - missionIndex * 700;
                }
                // CYBORGS is enabled only once allianceProgress reaches 7, and EXILES only once
                // cyborgProgress reaches 7. Demo builds enable both so their cards can be browsed,
                // while START GAME stays disabled for them below.
                GUI.enabled = false;
                if (allianceProgress >= 7)
                {
                    GUI.enabled = true;
                }
                if (DemoMode.isDemoMode)
                {
                    GUI.enabled = true;
                }

                if (pirates)
                {
                    GUILayout.Button("CYBORGS", "Active");
                }
                else if (GUILayout.Button("CYBORGS"))
                {
                    alliance = false;
                    pirates = true;
                    exiles = false;
                    missionIndex = 0;
                    MissionLerpX = Screen.width / 2 - 320 - missionIndex * 700;
                }
                GUI.enabled = true;
                GUI.enabled = false;
                if (cyborgProgress >= 7)
                {
                    GUI.enabled = true;
                }
                if (DemoMode.isDemoMode)
                {
                    GUI.enabled = true;
                }
                
                if (exiles)
                {
                    GUILayout.Button("EXILES", "Active");
                }
                else if (GUILayout.Button("EXILES"))
                {
                    alliance = false;
                    pirates = false;
                    exiles = true;
                    missionIndex = 0;
                    MissionLerpX = Screen.width / 2 - 320 - missionIndex * 700;
                }
                // Leaves GUI.enabled false after the faction row; the start row sets it again.
                GUI.enabled = false;

                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();

            GUILayout.BeginHorizontal();
            {
                GUILayout.FlexibleSpace();

                GUI.enabled = false;
                GUI.enabled = true;
                // START GAME is enabled unless one of these holds: a demo build is on an alliance
                // card past index 4; a demo build shows cyborgs or exiles; or the card is past
                // progress and so still locked.
                if (DemoMode.isDemoMode && alliance && missionIndex > 4)
                {
                    GUI.enabled = false;
                }
                if (DemoMode.isDemoMode)
                {
                    if (pirates || exiles)
                    {
                        GUI.enabled = false;
                    }
                }
                if (progress < missionIndex)
                {
                    GUI.enabled = false;
                }
                // The scene name is "Scenario-" plus Alliance, Pirates or Exiles, a dash and the
                // card index, for example "Scenario-Pirates-2". loading.scenario marks the load as
                // a campaign mission.
                if (GUILayout.Button("START GAME"))
                {
                    if (alliance)
                    {
                        hideGUI = true;
                        loading.scenario = true;
                        loading.LoadScene("Scenario-Alliance-" + missionIndex);
                    }
                    if (pirates)
                    {
                        hideGUI = true;
                        loading.scenario = true;
                        loading.LoadScene("Scenario-Pirates-" + missionIndex);
                    }
                    if (exiles)
                    {
                        hideGUI = true;
                        loading.scenario = true;
                        loading.LoadScene("Scenario-Exiles-" + missionIndex);
                    }
                }

                GUI.enabled = true;
                if (GUILayout.Button("BACK"))
                {
                    HideEverything();
                    showMainMenu = true;
                    sfxScript.PlayGUI("Open", 1.0f);
                }

                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();
        }
        GUILayout.EndArea();

        // Change Back to white
        GUI.color = Color.white;

    }


    /// <summary>
    /// Saved high score for one faction's mission index, as returned by PlayerStats.
    /// </summary>
    private int GetHighscore(ShipScript.Faction faction, int i)
    {
        return PlayerStats.getScore(faction, i);
    }

    /// <summary>
    /// Returns true when each of the four channels of the two colors differs by at most range/255.
    /// OnGUI and the startup fade call it with range 1 to decide that a fading color counts as
    /// clear.
    /// </summary>
    private bool ColorRange(Color color1, Color color2, float range)
    {
        bool r = false;
        bool g = false;
        bool b = false;
        bool a = false;

        // Color channels run from 0 to 1, so range is given in steps of 1/255; range 1 becomes
        // about 0.0039.
        range /= 255;

        if (Mathf.Abs(color1.r - color2.r) <= range)
        {
            r = true;
        }
        if (Mathf.Abs(color1.g - color2.g) <= range)
        {
            g = true;
        }
        if (Mathf.Abs(color1.b - color2.b) <= range)
        {
            b = true;
        }
        if (Mathf.Abs(color1.a - color2.a) <= range)
        {
            a = true;
        }

        if (r && g && b && a)
        {
            return true;
        }

        return false;
    }
}
