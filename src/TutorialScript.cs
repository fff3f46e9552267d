/*
 * Runs the gameplay tutorial as a numbered sequence of on-screen steps over a live match. Update
 * waits until the MainScript on this object, both players, the camera's CameraDrag and both
 * motherships exist, then prepares the match once. OnGUI draws the step selected by stepIndex;
 * each step moves the camera, shows its text and draws a button, and several keep the button
 * disabled until the player has done something. ContinueButton advances stepIndex and clears
 * event1Triggered, the flag every step reuses for its own one-time action. The last step shows an
 * Exit button that leaves for the menu scene instead.
 */
using UnityEngine;

/// <summary>
/// Controls the Tutorial mission. Step by step.
/// </summary>
public class TutorialScript : MonoBehaviour
{
    public GUISkin skin;

    /// <summary>
    /// Index of the step OnGUI draws, from 0 to 13; it only grows, through ContinueButton.
    /// </summary>
    private int stepIndex;
    private MainScript main;
    private PlayerScript player1;
    private PlayerScript player2;
    private CameraDrag mainCamera;

    /// <summary>
    /// Set once setup in Update succeeds; OnGUI draws nothing before that.
    /// </summary>
    private bool loaded;
    private Vector3 mothership1Scale;
    private Vector3 mothership2Scale;
    /// <summary>
    /// One-time flag shared by the steps and cleared on each Continue; Step7, Step9 and Step10 use
    /// it to run an action once, and Step8 uses it to record that the Research window was opened.
    /// </summary>
    private bool event1Triggered;
    
    // Update is called once per frame
    void Update()
    {
        // Each early return leaves loaded false, so setup is retried next frame until everything
        // it needs exists.
        if (!loaded)
        {
            if (!main)
            {
                main = GetComponent<MainScript>();
            }
            if (!main)
            {
                return;
            }
            if (!player1)
            {
                player1 = main.player1;
            }
            if (!player2)
            {
                player2 = main.player2;
            }
            // Returns before asking main.mainCamera for its component, since that camera can be
            // absent.
            if (!main.mainCamera)
            {
                return;
            }
            if (!mainCamera)
            {
                mainCamera = main.mainCamera.GetComponent<CameraDrag>();
            }

            if (!main || !player1 || !player2 || !mainCamera)
            {
                return;
            }

            if (!player1.mothership || !player2.mothership)
            {
                return;
            }
            
            // Stops enemy drops and makes the enemy mothership a hundred times tougher, refilled
            // to full; the scales are kept so Steps 1 to 3 can restore the motherships after
            // enlarging them.
            player2.SetDropRate(0);
            mothership1Scale = player1.mothership.transform.localScale;
            mothership2Scale = player2.mothership.transform.localScale;
            player2.mothership.maxHealth *= 100;
            player2.mothership.currentHealth = player2.mothership.maxHealth;
        }
        loaded = true;
    }

    void OnGUI()
    {
        if (!main)
        {
            return;
        }

        // Nothing is drawn while setup is unfinished or while another window or the settings
        // screen covers the game, so no step can advance then.
        if (!loaded || main.gShowHelpWindow || main.gShowMenuWindow)
        {
            return;
        }

        if (main.settingsScreen && main.settingsScreen.IsShowing())
        {
            return;
        }

        GUI.skin = skin;

        // These are separate ifs rather than else-if: when a step's Continue click raises
        // stepIndex, the following step is drawn in the same OnGUI pass. Values above 13 draw
        // nothing, but Step13 has no Continue button, so the index stays there.
        if (stepIndex == 0)
        {
            Step0();
        }
        if (stepIndex == 1)
        {
            Step1();
        }
        if (stepIndex == 2)
        {
            Step2();
        }
        if (stepIndex == 3)
        {
            Step3();
        }
        if (stepIndex == 4)
        {
            Step4();
        }
        if (stepIndex == 5)
        {
            Step5();
        }
        if (stepIndex == 6)
        {
            Step6();
        }
        if (stepIndex == 7)
        {
            Step7();
        }
        if (stepIndex == 8)
        {
            Step8();
        }
        if (stepIndex == 9)
        {
            Step9();
        }
        if (stepIndex == 10)
        {
            Step10();
        }
        if (stepIndex == 11)
        {
            Step11();
        }
        if (stepIndex == 12)
        {
            Step12();
        }
        if (stepIndex == 13)
        {
            Step13();
        }
    }

    private void CenteredTextTop(string text, string style)
    {
        // The area runs from 250 pixels down to the bottom edge; the trailing flexible space
        // pushes the label to the top of the area, centred horizontally.
        GUILayout.BeginArea(new Rect(0, 250, Screen.width, Screen.height - 250));

        GUILayout.BeginHorizontal();

        GUILayout.FlexibleSpace();
        GUILayout.Label(text, style);
        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();

        GUILayout.EndArea();
    }

    private void ContinueButton()
    {
        // The button sits centred at the top of the bottom 250-pixel strip.
        GUILayout.BeginArea(new Rect(0, Screen.height - 250, Screen.width, 250));

        GUILayout.BeginHorizontal();
        
        GUILayout.FlexibleSpace();

        if (GUILayout.Button("CONTINUE", "ContinueButton"))
        {
            stepIndex++;
            // Clearing the flag lets the next step run its own one-time action.
            event1Triggered = false;
        }

        GUILayout.FlexibleSpace();
        
        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();
        
        GUILayout.EndArea();
    }

    private void ExitButton()
    {
        // Uses ContinueButton's layout and style; loading the scene ends the tutorial.
        GUILayout.BeginArea(new Rect(0, Screen.height - 250, Screen.width, 250));

        GUILayout.BeginHorizontal();

        GUILayout.FlexibleSpace();

        if (GUILayout.Button("EXIT", "ContinueButton"))
        {
            // Exits out the mission back to the menu
            Application.LoadLevel("testMenu");
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();
        
        GUILayout.EndArea();
    }

    private void Step0()
    {
        // What are you doing
        string s = "Welcome to the Aeon Command Gameplay Tutorial.\n\n";
           s += "The primary objective of each game is to keep your mothership alive and eliminate the enemy.\n\n";
           s += "In this tutorial, you will be playing as the Alliance and the enemy will be the Exiles.";

           // The same text is drawn twice in one spot, first with Text1DS and then with Text1 over
           // it; every step does this.
           CenteredTextTop(s, "Text1DS");
           CenteredTextTop(s, "Text1");
           ContinueButton();
    }

    private void Step1()
    {
        // This is your mothership
        mainCamera.fixateOnLocation(player1.mothership.transform.position);

        // Enlarges the player's mothership to 30 on each axis; Step2 and Step3 put it back using
        // the scale saved during setup.
        player1.mothership.transform.localScale = new Vector3(30, 30, 30);

        string s = "This is your mothership, so defend it at all costs.\n\n";
           s += "Each mothership has built in defenses that will assist automatically.";

           CenteredTextTop(s, "Text1DS");
           CenteredTextTop(s, "Text1");
           ContinueButton();
    }

    private void Step2()
    {
        // This is the enemy mothership
        mainCamera.fixateOnObject(player2.mothership);

        // Moves the enlargement from the player's mothership to the enemy's.
        player2.mothership.transform.localScale = new Vector3(30, 30, 30);
        player1.mothership.transform.localScale = mothership1Scale;

        string s = "This is the enemy mothership.\n\n";
           s += "Your primary goal is to eliminate the enemy mothership.";

           CenteredTextTop(s, "Text1DS");
           CenteredTextTop(s, "Text1");
           ContinueButton();
           // This is reset on every frame of this step, so only drags made after leaving it count
           // in Step3.
           mainCamera.tutorialDragged = false;
    }

    private void Step3()
    {
        // Moving
        mainCamera.freeCamera();

        // Restores both motherships to their saved scales, undoing Step1 and Step2.
        player1.mothership.transform.localScale = mothership1Scale;
        player2.mothership.transform.localScale = mothership2Scale;

        string s = "To move the camera, click and drag your mouse.\n\n";
           s += "You can also move the camera by clicking on the minimap at the top.\n\n";
           s += "Drag your mouse over the minimap to move on.";

           CenteredTextTop(s, "Text1DS");
           CenteredTextTop(s, "Text1");

           // The button is disabled until CameraDrag sets tutorialDragged; GUI.enabled is restored
           // afterward so later GUI is not greyed out.
           if (!mainCamera.tutorialDragged)
           {
               GUI.enabled = false;
           }

           ContinueButton();

           GUI.enabled = true;
    }

    private void Step4()
    {
        // Context
        mainCamera.freeCamera();

        string s = "At the bottom of your screen you'll see a set of icons.\n\n";
           s += "The first seven are ships that you can construct.\n\n";
           s += "The last three are abilities that will help you eliminate the enemy.";

           CenteredTextTop(s, "Text1DS");
           CenteredTextTop(s, "Text1");
           ContinueButton();
    }

    private void Step5()
    {
        // Building a miner
        mainCamera.fixateOnObject(player1.mothership);

        string s = "To construct a fleet, you'll first need to gather resources.\n\n";
           s += "Miners will gather resources that can be used to construct additional ships.\n\n";
           s += "Each mothership has a limit of 10 Miners.\n\n";
           s += "Click the highlighted ship icon to construct a Miner.\n\n";

           CenteredTextTop(s, "Text1DS");
           CenteredTextTop(s, "Text1");
           
           // Continue stays disabled until at least one Miner exists.
           if (player1.minerCount == 0)
           {
               GUI.enabled = false;
           }

           ContinueButton();
           
           GUI.enabled = true;
    }

    private void Step6()
    {
        // Resources
        mainCamera.freeCamera();

        string s = "Your resources are located in the bottom left corner of your screen.\n\n";
           s += "The diamond represents your minerals, used for ships and research.\n\n";
           s += "The bolt represents your energy, used for abilities.\n\n";
           s += "The gear represents parts which will be discussed later.";

           CenteredTextTop(s, "Text1DS");
           CenteredTextTop(s, "Text1");
           ContinueButton();
    }

    private void Step7()
    {
        // Now buy a fighter
        if (player1.tutorialFighter)
        {
            if (player1.shipsKilled == 0)
            {
                mainCamera.fixateOnObject(player1.tutorialFighter);
            }
        }
        else
        {
            mainCamera.freeCamera();   
        }

        string s = string.Empty;

        if (player1.fighterCount == 0)
        {
            s = "Ships control themselves.\n\n";
               s += "They will pilot to the enemy mothership and engage anything in their path.\n\n";
               s += "Gather enough resources (25 minerals) and build a Fighter.\n\n";
        }
        else
        {
            s = "Watch the fighter destroy an enemy.";
        }

        CenteredTextTop(s, "Text1DS");
        CenteredTextTop(s, "Text1");

        // Continue needs both a built Fighter and at least one kill; the first kill also frees the
        // camera.
        if (player1.fighterCount == 0)
        {
            GUI.enabled = false;
        }

        if (player1.shipsKilled == 0)
        {
            GUI.enabled = false;
        }
        else
        {
            mainCamera.freeCamera();
        }

        // The tutorial fighter gets weapon power 50, and a single enemy support ship is created
        // once at (-50, 0, 0) for it to fight, guarded by event1Triggered.
        if (player1.tutorialFighter)
        {
            player1.tutorialFighter.weaponPower = 50;
            if (!event1Triggered)
            {
                player2.CreateOffensiveSupport(true, -1, true, new Vector3(-50, 0, 0));
                event1Triggered = true;
            }
        }

        ContinueButton();
        
        GUI.enabled = true;
    }
    
    private void Step8()
    {
        if (player1.tutorialFighter)
        {
            // Drops the fighter's weapon power from Step7's 50 to 1.
            player1.tutorialFighter.weaponPower = 1;
        }
    
        // Research
        mainCamera.freeCamera();

        string s = "The Research button is available in the bottom right corner.\n\n";
           s += "Here you can purchase plans for new ships or upgrade existing ones.\n\n";
           s += "Each ship's weapon and hull can be upgraded 3 times.\n\n";
           s += "Open the Research window.\n\n";
        
        // The text is hidden while the Research window is open; opening it sets event1Triggered,
        // which enables Continue once the window is closed again.
        if (!main.gShowResearchWindow)
        {
            CenteredTextTop(s, "Text1DS");
            CenteredTextTop(s, "Text1");
           
            if (!event1Triggered) {
               GUI.enabled = false;
            }

            ContinueButton();
           
            GUI.enabled = true;
        }
        else
        {
            event1Triggered = true;
        }
    }

    private void Step9()
    {
        // Drops
        mainCamera.fixateOnLocation(new Vector3(0, 0, 0));

        // Three drops are spawned once, 15 units apart along x around the origin where the camera
        // is fixed.
        if (!event1Triggered)
        {
            // Drop minerals, energy and parts
            Instantiate(
                Resources.Load("DropMetalPrefab"),
                new Vector3(-15, 0, 0),
                Quaternion.identity
            );

            Instantiate(
                Resources.Load("DropEnergyPrefab"),
                new Vector3(0, 0, 0),
                Quaternion.identity
            );

            Instantiate(
                Resources.Load("DropGearPrefab"),
                new Vector3(15, 0, 0),
                Quaternion.identity
            );

            event1Triggered = true;
        }

        string s = "Bonus resources can drop from killing enemy ships.\n\n";
           s += "Click them to obtain their bonuses.\n\n";

           CenteredTextTop(s, "Text1DS");
           CenteredTextTop(s, "Text1");
           ContinueButton();
    }

    private void Step10()
    {
        // Parts
        if (!event1Triggered)
        {
            mainCamera.fixateOnObject(player1.mothership);

            event1Triggered = true;
        }
        else
        {
            mainCamera.freeCamera();
        }

        string s = "The gear in the bottom left represents your parts.\n\n";
           s += "Parts can be used to purchase upgrades from the Main Menu.\n\n";
           s += "These upgrades persist through all missions and game modes.\n\n";
           s += "You can collect parts by winning games, or collecting drops.";

           CenteredTextTop(s, "Text1DS");
           CenteredTextTop(s, "Text1");
           ContinueButton();
    }

    private void Step11()
    {
        // Conditions to win
        mainCamera.freeCamera();
        
        string s = "Winning in Aeon Command requires balancing between...\n\n";
           s += "purchasing new ships, upgrading existing ships and constructing ships.\n\n";
           s += "The three abilities on the bottom bar can also help complete your objective.\n\n";

           CenteredTextTop(s, "Text1DS");
           CenteredTextTop(s, "Text1");
           ContinueButton();
    }

    private void Step12()
    {
        // Final notes
        mainCamera.freeCamera();
        string s = "Final Tips\n\n";
               s += "Build the limit of Miners to keep your economy flowing.\n";
               s += "Upgrades are vital to victory.\n";
               s += "Attempt to counter the AI's unit production.\n\n";

               CenteredTextTop(s, "Text1DS");
               CenteredTextTop(s, "Text1");
               ContinueButton();
    }

    private void Step13()
    {
        // Wrapup
        mainCamera.freeCamera();
        string s = "This completes the Gameplay Tutorial.\n\n";
           s += "The campaign will introduce each of the unique factions, ships and abilities.\n";

           CenteredTextTop(s, "Text1DS");
           CenteredTextTop(s, "Text1");

           // Freeze the game
           player1.idle = true;
           player2.idle = true;

           ExitButton();
    }
}
