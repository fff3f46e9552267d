/*
 * Runs the single-player campaign missions. Each frame it publishes the chosen faction and mission
 * number to main, then checks whether either mothership is gone; while both exist it calls one
 * mission method, chosen by faction and number. Each mission method is polled every frame and
 * walks a chain of numbered objectives: the first incomplete one decides which label is refreshed,
 * which counter on player 1 is checked, and which reward (metal, energy or an unlocked skill) is
 * granted when it is met. Setup that must happen once is guarded by initFlag, and later one-shot
 * steps by the event and shownUpdate flags, each set in the same frame as its action. Most
 * missions wait for the intro box to be destroyed before starting objectives, and once player 2's
 * mothership is gone every objective is completed and the score is recorded.
 */
using UnityEngine;

public class ScenarioScript : MonoBehaviour {	
	public MainScript main;
	/// <summary>
	/// Filled from main in Start. Missions read player 1's counters (miners, fighters, kills and so
	/// on) for objectives and pay rewards to it, while player 2 is the side they weaken, buff or
	/// spawn units for.
	/// </summary>
	private PlayerScript player1,player2;
	/// <summary>
	/// Created in Start. Objective indices act as stages: each mission checks IsComplete in
	/// ascending order, so at most one stage's condition is acted on per frame in the else-if
	/// chains.
	/// </summary>
	private ObjectiveScript objective;
	/// <summary>
	/// Together with scenarioNumber this selects the mission method, the intro text, the faction
	/// shown in the unlock window and the slot the score is saved under.
	/// </summary>
	public ShipScript.Faction faction;
	public SFXScript sfx;

	/// <summary>
	/// Template window loaded in Start. ShowUnlockedAbility clones it for each unlock, and Update
	/// kills it once either mothership is gone.
	/// </summary>
	private AbilityUnlockedScript unlocked;
	/// <summary>
	/// Created in Start and filled by IntroTextBox. After the box object is destroyed, Unity's null
	/// comparison makes !introBox true, and most missions use that as the gate for their post-intro
	/// steps.
	/// </summary>
	private TextBoxScript introBox;
	/// <summary>
	/// Created lazily by UpdateTextBox and holds one message at a time; a message sent while it is
	/// still showing is dropped.
	/// </summary>
	private TextBoxScript updateBox;

	/// <summary>
	/// Index of the mission within its faction, 0 to 7; any other value reaches the default branch
	/// of the switch in Update and runs no mission.
	/// </summary>
	public int scenarioNumber;

	// Used for keeping track of time and progress within a mission
	private int minutes;
	/// <summary>
	/// Recomputed every frame from time since level load, so every countdown here includes the time
	/// the intro was on screen. Seconds is rounded, so it can read 60 (59.7 s rounds to 60); the
	/// countdowns clamp the resulting negative remainder to 0.
	/// </summary>
	private int seconds;
	/// <summary>
	/// Time.time at which a one-off event fired; PirateScenario4 waits four seconds past it before
	/// moving on.
	/// </summary>
	private float eventTime;
	/// <summary>
	/// One-shot flags whose meaning differs per mission, such as "skill unlocked", "enemy frigates
	/// seen" or "failure penalty applied".
	/// </summary>
	private bool event1Triggered;
	private bool event2Triggered;
	private bool introComplete;

	private GameObject introText;

	public CameraDrag mainCamera;

	// Keep track of updates per mission
	private bool shownUpdate1;
	/// <summary>
	/// Also used as one-shot flags for non-message events, such as the shielder unlock in
	/// AllianceScenario2.
	/// </summary>
	private bool shownUpdate2;

	// Used when the scenario is started to setup anything that needs to be setup
	public bool initFlag;

	// Many of the scenarios will need to spawn units after a certain point in time.  Auto-limits spawn rate.  Timer handles the timer from last spawn
	// Delay handles how often mini-waves spawn
	private float warpTime=-1f;
	private float spawnTime=-1f;
	/// <summary>
	/// Absolute Time.time of the next scheduled spawn; timerDelay is the interval added each time
	/// (90 s in AllianceScenario7, 4 s in PirateScenario6).
	/// </summary>
	private float timer;
	private float timerDelay;

	// Used to reference specific units in the encounter
	private DummyShipScript dummy1;
	private GameObject clone;
	/// <summary>
	/// Component of the dummy mothership spawned in PirateScenario6; a null check on it marks the
	/// failure of that defend objective.
	/// </summary>
	private MothershipScript cloneScript;
	/// <summary>
	/// Asteroid node created in ExilesScenario6 that player 2's Zenith miners are sent to.
	/// </summary>
	private MiningNodeScript cloneMine;
	/// <summary>
	/// Set when ExilesScenario5 creates the destroyer; objective 2 there completes when it compares
	/// as null.
	/// </summary>
	private DestroyerScript destroyerShip;

	// Used for zenith related missions
	private byte maxZeniths=5;
	private float zenithSpawnTime=-1f;
	private float zenithSpawnCooldown=4f;
	/// <summary>
	/// Once player 2's zenithMetal reaches this, ExilesScenario6 switches to its losing phase.
	/// </summary>
	private int maxZenithMetal=1500;

	/// <summary>
	/// Half-width of the warp band. Random.Range with ints excludes the upper bound, so warp z
	/// values run from -13 to 12.
	/// </summary>
	private int zRange=13;

	/// <summary>
	/// Unity calls Start once before the first Update, so the references Update and the missions
	/// depend on (players, camera, windows, objective box) are filled here. The objective box is
	/// always created; the other objects are created only when not already assigned.
	/// </summary>
	private void Start(){
		player1=main.player1;
		player2=main.player2;
		sfx=main.sfxScript;

		// Locate the required gameobjects
		if(mainCamera==null){
			GameObject mc=GameObject.Find("Main Camera");
			mainCamera=mc.GetComponent<CameraDrag>();
		}
		if(unlocked==null){
			// Resources.Load returns null for a prefab name not found under a Resources folder,
			// and Instantiate then throws, so these prefab names must match assets exactly.
			GameObject gu=((GameObject)Instantiate(Resources.Load("UnlockedAbilityWindow")));
			unlocked=gu.GetComponent<AbilityUnlockedScript>();
		}

		// Set up the first info box
		if(introBox==null){
			GameObject gi=((GameObject)Instantiate(Resources.Load("TextBoxPrefab")));
			introBox=gi.GetComponent<TextBoxScript>();
		}

		// Set up the objectives box
		GameObject o=((GameObject)Instantiate(Resources.Load("ObjectivePrefab")));
		objective=o.GetComponent<ObjectiveScript>();
	}

	/// <summary>
	/// Refreshes the clock, publishes mission identity, handles the end of the match, and otherwise
	/// dispatches to one mission method. Missions run only while both motherships exist, so they
	/// can use both without null checks.
	/// </summary>
	private void Update(){
		// Example: at 125.7 s since level load, minutes is 2 and seconds is RoundToInt(5.7) = 6.
		minutes=Mathf.FloorToInt(Time.timeSinceLevelLoad/60);
		seconds=Mathf.RoundToInt(Time.timeSinceLevelLoad%60f);

		// Written every frame, so main always sees this mission's identity and script without a
		// separate registration step.
		main.scenarioFlag=true;
		main.scenarioNumber=scenarioNumber;
		main.scenarioFaction=faction;
		main.scenarioScript=this;

		// Runs every frame after either side's mothership is gone; the checks guard against boxes
		// that were never created or are already gone.
		if(player1.mothership==null || player2.mothership==null){
			UpdateBoxKill();
			if(introBox){introBox.Kill();}
			if(unlocked){unlocked.Kill();}
		}

		// Main scenario logic located here

		// Player 1 is dead!
		if(player1.mothership==null){
			// Defeat: marks the mission recorded without saving a score.
			main.scenarioRecorded=true;
		}
		// Player 2 is dead!  Player 1 wins!
		else if(player2.mothership==null){
			// Victory: this runs every frame after the enemy mothership is gone; recordScore acts
			// only once main reports the score totaled.
			objective.CompleteAllObjectives();
			recordScore();
		}
		// No one is dead - gameplay occurs below here
		else{
			// Ally
			if(faction==ShipScript.Faction.ALLIANCE){
				switch(scenarioNumber){
				case 0: AllianceScenario0();break;
				case 1: AllianceScenario1();break;
				case 2: AllianceScenario2();break;
				case 3: AllianceScenario3();break;
				case 4: AllianceScenario4();break;
				case 5: AllianceScenario5();break;
				case 6: AllianceScenario6();break;
				case 7: AllianceScenario7();break;
				default: print ("LOL MISSING SHIZZLE");break;
				}
			}
			// Pirate
			if(faction==ShipScript.Faction.PIRATES){
				switch(scenarioNumber){
				case 0: PirateScenario0();break;
				case 1: PirateScenario1();break;
				case 2: PirateScenario2();break;
				case 3: PirateScenario3();break;
				case 4: PirateScenario4();break;
				case 5: PirateScenario5();break;
				case 6: PirateScenario6();break;
				case 7: PirateScenario7();break;
				default: print ("LOL MISSING SHIZZLE");break;
				}
			}
			// Exile
			if(faction==ShipScript.Faction.EXILES){
				switch(scenarioNumber){
				case 0: ExilesScenario0();break;
				case 1: ExilesScenario1();break;
				case 2: ExilesScenario2();break;
				case 3: ExilesScenario3();break;
				case 4: ExilesScenario4();break;
				case 5: ExilesScenario5();break;
				case 6: ExilesScenario6();break;
				case 7: ExilesScenario7();break;
				default: print ("LOL MISSING SHIZZLE");break;
				}
			}
		}
	}

	/// <summary>
	/// Called first by every mission each frame. While the intro box exists it keeps both players
	/// flagged idle and fills and shows the box when it is not showing; in the first frame the box
	/// compares as null, it clears both idle flags.
	/// </summary>
	private void IntroTextBox(){
		// The box is gone (timed out or destroyed), so control returns to both players and nothing
		// else is done.
		if(introBox==null){
			player1.idle=false;
			player2.idle=false;
			return;
		}
				
		// Text is added only when the box reports it is not showing, so in normal flow the lines
		// for this faction and number are added once, on the first call.
		if(!introBox.IsShowing()){
			if(faction==ShipScript.Faction.ALLIANCE){
				if(scenarioNumber==0){
					introBox.Title("Mining Expedition");
					introBox.icon="pAllianceMiner";
					introBox.AddLine("One of your scouts has spotted a Exile mothership camped near one of our mineral lines.");
					introBox.AddLine("Your ship is undergoing maintence and is in no condition to engage the enemy.");
					introBox.AddLine("Gather what resources you can and return to base.");
				}
				else if(scenarioNumber==1){
					introBox.Title("Bombs Away");
					introBox.icon="pAllianceBomber";
					introBox.AddLine("The gathered resources have sped up the maintence process, but rumor of an approaching Exiles mothership has our men on edge...");
					introBox.AddLine("Send out our fighters, and use the Repair ability when they've taken damage.");
					introBox.AddLine("Hopefully this will buy us time to deploy our new Artillery ships!");
				}
				else if(scenarioNumber==2){
					introBox.Title("Get Over Here");
					introBox.icon="pAllianceTractor";
					introBox.AddLine("The Cyborgs are back, and they have some new toys.");
					introBox.AddLine("Luckily our research team has brought us some Shielders to protect our front line.");
					introBox.AddLine("Once we've deployed a few of those, send our new Tractor ships to disable the enemy.");
				}
				else if(scenarioNumber==3){
					introBox.Title("Rock You Like a Hurricane");
					introBox.icon="pAllianceChain";
					introBox.AddLine("Looks like the Exiles want another piece of us.");
					introBox.AddLine("Meanwhile, our scientists have developed the Hurricane ship, specializing in group combat.");
					introBox.AddLine("There are also rumors of a new ability that can lock down entire enemy squadrons at once... Use it wisely, commander.");
				}
				else if(scenarioNumber==4){
					introBox.Title("Friendly Competition");
					introBox.icon="pAllianceFighter";
					introBox.AddLine("Our Supreme Commander is impressed with the way you've dispatched those Exiles and Cyborg ships.");
					introBox.AddLine("He's not quite ready to anoint you Captain of the Alliance fleet just yet, however.");
					introBox.AddLine("Defeat the current Captain of the fleet and the position is yours.");
				}
				else if(scenarioNumber==5){
					introBox.Title("The Big One");
					introBox.AddLine("Greetings... Commander.");
					introBox.icon="pAllianceShield";
					introBox.AddLine("To compete with the technology of our enemies, our scientists are developing a nuclear strike capability.");
					introBox.AddLine("Firepower like this doesn't come cheap though, go round us up some energy so we can unleash the fury.");
				}
				else if(scenarioNumber==6){
					introBox.Title("All On My Own");
					introBox.icon="pAllianceMiner";
					introBox.AddLine("It's time the training wheels came off.");
					introBox.AddLine("Our Supreme Commander thinks you're ready for complete control of the fleet, and has provided an Ally mothership as a sparring partner.");
					introBox.AddLine("Unlock and upgrade your units from the research tab in the bottom right to achieve victory (but don't neglect your army!).");
				}
				else if(scenarioNumber==7){
					introBox.Title("Getting Even");
					introBox.icon="pAllianceBig";
					introBox.AddLine("Commander, our scouts are reporting a rather sizeable Exiles army approaching.");
					introBox.AddLine("Rumor has it the Exiles have developed a battleship capable of destroying entire fleets single-handedly.");
					introBox.AddLine("Luckily for us, we came prepared.");
				}
				else{
					introBox.Title("Missing intro!");
					introBox.AddLine("The intro is missing.");
				}
			}
			else if(faction==ShipScript.Faction.PIRATES){
				if(scenarioNumber==0){
					introBox.Title("All Hands on Deck");
					introBox.icon="pCyborgMiner";
					introBox.AddLine("Overlord, our mothership is severely wounded and is in need of repairs.");
					introBox.AddLine("Our miners have set their lasers to \"repair\", so deploy them to get our mothership back online.");
					introBox.AddLine("Luckily we're sitting in the most resource-wealthy zone in the system, so metal shouldn't be an issue.");
				}
				else if(scenarioNumber==1){
					introBox.Title("Unbridled Aggression");
					introBox.icon="pCyborgSapper";
					introBox.AddLine("Overlord, the Alliance's cowardly attack on our wounded mothership has enraged our people to a frenzy.");
					introBox.AddLine("As a result, several dedicated Cyborgs have enlisted as Sappers, willing to sacrifice themselves to bust through enemy defenses.");
					introBox.AddLine("Also, with our power back online, we will be able to provide brief surges of energy to our front lines. Use them wisely.");
				}
				else if(scenarioNumber==2){
					introBox.Title("Dire Consequences");
					introBox.icon="pCyborgDrain";
					introBox.AddLine("Although our military forces and capabilities are progressing at a stellar rate, it seems we may have pushed too far, too fast.");
					introBox.AddLine("Our recent breakthroughs have torn a rift in time itself, and an Exiles fleet stands between us and safety.");
					introBox.AddLine("Don't forget to make use of our newly acquired Medics to sustain us in this trial, and watch out for the warpholes.");
				}
				else if(scenarioNumber==3){
					introBox.Title("Preparations");
					introBox.icon="pCyborgAoe";
					introBox.AddLine("We are victorious once again, Overlord, and our daring escape has led us to possibly the richest galactic zone in all of space.");
					introBox.AddLine("It is time we gathered enough resources to fund the creation of our ultimate weapon.");
					introBox.AddLine("Use our newly researched Bane ships to hold off the enemy long enough to gather the resources we need.");
				}
				else if(scenarioNumber==4){
					introBox.Title("The Ole Switcheroo");
					introBox.icon="pCyborgFighter";
					introBox.AddLine("Overlord, our research team needs more time to complete our ultimate weapon, but time is a luxury we do not have.");
					introBox.AddLine("An Exiles mothership is infringing upon our position, and rumors have it they have perfected a monstrosity of their own.");
					introBox.AddLine("Our only hope is to use this technology against them.  Use our new Assimilate ability to take control of an Exiles Frigate and destroy them.");
				}
				else if(scenarioNumber==5){
					introBox.Title("Worth the Wait");
					introBox.icon="pCyborgBig";
					introBox.AddLine("Our ultimate weapon, the Carrier, is ready for deployment, Overlord.  And, it couldn't have come at a better time...");
					introBox.AddLine("The Alliance has gotten wind of our newest creation, and is throwing everything it has at us in retaliation.");
					introBox.AddLine("Deploy our Carriers and lead us to victory over the Alliance scum.");
				}
				else if(scenarioNumber==6){
					introBox.Title("A Rock and a Hard Place");
					introBox.icon="pCyborgBomber";
					introBox.AddLine("Overlord, the Prime XIV, our premier science vessel, has been disabled by a rogue Cyborg force and has come under heavy fire.");
					introBox.AddLine("This ship holds the key to every major technological secret and breakthrough of our race, and losing it would mean the end of this war.");
					introBox.AddLine("Defend the Prime XIV, and crush the insurgents for good measure.");
				}
				else if(scenarioNumber==7){
					introBox.Title("Close Quarters");
					introBox.icon="pCyborgMiner";
					introBox.AddLine("The last remaining Alliance mothership in this sector is attempting to harvest the very minefield we've claimed as our own.");
					introBox.AddLine("We have no choice but to stand toe to toe with their armies.  Defeating them here will establish Cyborg dominance in the most important sector of the Void.");
					introBox.AddLine("FOR THE OVERLORD!");
				}
				else{
					introBox.Title("Missing intro!");
					introBox.AddLine("The intro is missing.");
				}
			}
			else if(faction==ShipScript.Faction.EXILES){
				if(scenarioNumber==0){
					introBox.Title("New Beginnings");
					introBox.icon="pExileMiner";
					introBox.AddLine("Greetings, acolyte. Our lord Praetor has given you command of your own fleet, the first of its kind since our exile.");
					introBox.AddLine("Your first duty as an initiate in the Exiles forces has come sooner than expected.  The Cyborgs have sent a scout mothership to see just how far we have come.");
					introBox.AddLine("Leave no doubt in their minds, or His.");
				}
				else if(scenarioNumber==1){
					introBox.Title("Blitzkrieg");
					introBox.icon="pExileFighter";
					introBox.AddLine("Acolyte, your bravery has not gone unnoticed by our master.  The Cyborgs have taken note too, and are performing a desperate assault upon our location.");
					introBox.AddLine("The Cyborgs have abandoned all orthodox tactics, and are sending nothing but suicide bombers our way.");
					introBox.AddLine("You must weather the storm, then punish them when they have exhausted their resources.");
				}
				else if(scenarioNumber==2){
					introBox.Title("Out of the Frying Pan");
					introBox.icon="pExileStun";
					introBox.AddLine("Acolyte, we've received reports of Alliance aggression in the area.");
					introBox.AddLine("Our scientists are perfecting a ship which can shut down entire enemy fleets for moments at a time.");
					introBox.AddLine("Use these to fend off our most recent attackers. But be careful, something just does not seem right...");
				}
				else if(scenarioNumber==3){
					introBox.Title("Race Against Time");
					introBox.icon="pExileBomber";
					introBox.AddLine("Our suspicions have been confirmed, and our worst nightmare has come true.");
					introBox.AddLine("During the assault, our lord Praetor was kidnapped by the Alliance while our focus was on the front lines.");
					introBox.AddLine("It is up to you to take out their defenses before their warp gate goes online, so that we may bring Him back to us.");
				}
				else if(scenarioNumber==4){
					introBox.Title("The Aftermath");
					introBox.icon="pExileCloner";
					introBox.AddLine("With their defenses in shambles, the Alliance chose to sacrifice their mothership instead of giving up our dear leader.");
					introBox.AddLine("Our people have not been blind to your heroics, and have bestowed upon you the title of Praetor, supreme lord of the Exiles.");
					introBox.AddLine("But, not every Exile believes you worthy of this honor...");
				}
				else if(scenarioNumber==5){
					introBox.Title("Impending Doom");
					introBox.icon="pExileBig";
					introBox.AddLine("Praetor, the Cyborgs have unleashed the Dreadnaught upon us, a force the likes we have never seen.");
					introBox.AddLine("Although slower than most ships, this titanic monstrosity has the power to bring down our entire fleet all on its own.");
					introBox.AddLine("As Praetor, you now have access to the most powerful ship in our fleet, the Frigate.  Its railgun will help keep the Dreadnaught at bay, but for how long...");
				}
				else if(scenarioNumber==6){
					introBox.Title("Not on My Watch");
					introBox.icon="pExileAoe";
					introBox.AddLine("The Alliance have their back against the wall, but intelligence is reporting they have one last ace up their sleeve.");
					introBox.AddLine("Our enemies have located what our scientists call the Zenith Node, an object of purified energy, capable of providing an infinite power source to whoever taps it.");
					introBox.AddLine("We cannot let that happen. Stop the alliance before they have gathered enough resources to turn this sector in to a black hole.");
				}
				else if(scenarioNumber==7){
					introBox.Title("Battle Royale");
					introBox.icon="pExileMiner";
					introBox.AddLine("It's come down to this, Praetor.");
					introBox.AddLine("We're fast approaching the last, greatest, and most elite of the Alliance fleets.");
					introBox.AddLine("This sector has a large number of resources.  The miner limit has been raised.");
				}
				else{
					introBox.Title("Missing intro!");
					introBox.AddLine("The intro is missing.");
				}
			}

			// The intro stays up for 30 units of the box's timer before it goes away by itself.
			introBox.Timer(30);
			introBox.Show();
			
		}

		// Reached on every frame while the intro exists, so both players stay idle until the box
		// is gone.
		player1.idle=true;
		player2.idle=true;
	}

	/// <summary>
	/// Shows a "Mission Update" message for 10 timer units. If a message is still showing, the new
	/// one is dropped rather than queued, so callers that need theirs seen call UpdateBoxKill
	/// first, as AllianceScenario0 does.
	/// </summary>
	private void UpdateTextBox(string message){
		// The box is created on first use and again after it has been destroyed.
		if(updateBox==null){
			GameObject gu=((GameObject)Instantiate(Resources.Load("TextBoxPrefab")));
			updateBox=gu.GetComponent<TextBoxScript>();
		}

		if(updateBox.IsShowing()){
			return;
		}

		updateBox.Title("Mission Update");
		updateBox.AddLine(message);
		updateBox.Timer(10);
		updateBox.ShowUpdate();
	}

	/// <summary>
	/// Closes the update box if one exists; a missing box is ignored.
	/// </summary>
	private void UpdateBoxKill(){
		if(updateBox){
			updateBox.Kill();
		}
	}

	/// <summary>
	/// Tutorial-style chain: build 5 miners, then gather 150 resources while a scout flees, then
	/// build 8 fighters, then survive to the two-minute mark, then destroy the enemy. Enemy
	/// mothership damage rises through the stages (5, 9, then 20).
	/// </summary>
	private void AllianceScenario0(){
		IntroTextBox();

		// One-time setup: player 1's fighters are weakened and its big ships tripled, and the
		// enemy mothership is set to 1500 health and filled.
		if(!initFlag){
            player1.OverrideHealth(0.85f, PlayerScript.skill.Fighter);
            player1.OverridePower(0.8f, PlayerScript.skill.Fighter);

            player1.OverrideHealth(3f, PlayerScript.skill.Big);
            player1.OverridePower(3f, PlayerScript.skill.Big);

			player2.mothership.maxHealth=1500;
			player2.mothership.currentHealth=player2.mothership.maxHealth;

			initFlag=true;
		}

		// Runs only after the resource stage is done and player 1 has recorded its first drop
		// location. The first such frame shows the message, lowers the drop rate to 0.2 and points
		// the camera at the drop; later frames release the camera.
		if(objective.IsComplete(1) && player1.firstDropLocationSet){
			if(!shownUpdate2){
				UpdateBoxKill();
				UpdateTextBox("Collect drops for bonus metal.");
				shownUpdate2=true;
				player2.SetDropRate(0.2f);
				mainCamera.fixateOnLocation(player1.firstDropLocation);
			}else if(mainCamera.isFixated()){mainCamera.freeCamera();} // Release the camera
		}

		if(!objective.IsComplete(0)){
			// Label shows live progress, for example "Build 3 / 5 Miners.".
			objective.UpdateObjective(0,"Build "+player1.minerCount+" / "+5+" Miners.");

			if(player1.minerCount>=5){
				objective.CompleteObjective(0);
				objective.ShowObjective(1);
				PlayObjectiveCompleteSound();


				// The scout spawns at (200,0,0), heads for player 1's mothership at three quarters
				// of its top speed, and is registered in player 1's ship list under its own id.
				GameObject g=((GameObject)Instantiate(Resources.Load("DummyAllianceFighterPrefab"),new Vector3(200,0,0),transform.rotation));
				dummy1=g.GetComponent<DummyShipScript>();
				dummy1.player=player1;
				dummy1.moveTo=player1.mothership.transform;
				dummy1.topspeed=dummy1.topspeed*0.75f;
				player1.ships.Add(dummy1.shipId,dummy1);

				player2.mothership.weaponPower=5;
				UpdateTextBox("With a few more resources we can repair the Fighter hangar.");
			}
		}
		else if(!objective.IsComplete(1)){
			objective.UpdateObjective(0,"Build 5 Miners.");
			// Progress uses metalTotalCollected, so metal spent on units still counts toward the
			// 150.
			objective.UpdateObjective(1,"Collect "+Mathf.RoundToInt(player1.metalTotalCollected)+" / "+150+" resources.");
			objective.ShowObjective(2);
			objective.UpdateObjective(2," - Reward: Unlock Fighters");

			// Camera is focused on the scout - let him get away!
			if(dummy1){
				// Below half health the camera follows the scout; the message is shown only once
				// because of shownUpdate1.
				if(dummy1.currentHealth<dummy1.maxHealth/2){
					mainCamera.fixateOnObject(dummy1);
					if(!shownUpdate1){
						UpdateTextBox("Our scout is attempting to escape.");
						shownUpdate1=true;
					}
				}
			}
			// Camera is unfocused - scout has returned to home base!
			else{
				player2.mothership.weaponPower=9;
				mainCamera.freeCamera();
				UpdateBoxKill();
			}

			if(player1.metalTotalCollected>=150){
				objective.CompleteObjective(1);
				objective.ShowObjective(2);
				player1.EnableSkill(PlayerScript.skill.Fighter,true);
				// The reward charges 150 from current metal, since the gathered total is kept
				// separately from the spendable amount.
				player1.metal-=150;
				ShowUnlockedAbility(PlayerScript.skill.Fighter);
				PlayObjectiveCompleteSound();
				// Drops are turned back on fully, including metal drops.
				player2.SetDropRate(1f);
				player2.SetMetalDropRate(1);
			}
		}else if(!objective.IsComplete(2)){
			objective.UpdateObjective(1,"Collect 150 resources.");
			objective.UpdateObjective(2,"Build "+player1.fighterCount+" / "+8+" Fighters.");

			if(player1.fighterCount >=8 && !objective.IsComplete(2)){
				objective.CompleteObjective(2);
				objective.ShowObjective(3);
				PlayObjectiveCompleteSound();
				UpdateTextBox("Reenforcements are on the way.  Hold on just a little longer.");
			}
		}else if(!objective.IsComplete(3)){
			// Defend the station for 2 minutes
			player2.mothership.weaponPower=20;
			objective.UpdateObjective(2,"Build 8 Fighters.");
			// Countdown to 2:00. Example: at level time 1:15, minutes is 1 and seconds 15, so s is
			// 44 and the label reads "0:44"; seconds below 10 get a leading zero.
			int s=(60-1)-seconds;
			if(s<0){s=0;}
			if(s<10){
				objective.UpdateObjective(3,"Survive until reinforcements arrive: "+(2-(minutes+1))+":0"+s);
			}else{
				objective.UpdateObjective(3,"Survive until reinforcements arrive: "+(2-(minutes+1))+":"+s);
			}

			// Based on time since level load, not on when this stage began, so reaching it after
			// two minutes completes it on the first check.
			if(minutes>=2 && !objective.IsComplete(3)){
				UpdateBoxKill();
				objective.CompleteObjective(3);
				objective.ShowObjective(4);

				// Reinforcements: four starships and four defensive support ships for player 1.
				player1.CreateStarship(true);
				player1.CreateStarship(true);
				player1.CreateStarship(true);
				player1.CreateStarship(true);
				player1.CreateDefensiveSupport(true);
				player1.CreateDefensiveSupport(true);
				player1.CreateDefensiveSupport(true);
				player1.CreateDefensiveSupport(true);
				PlayObjectiveCompleteSound();
				// Cuts the enemy's metal income and stock so it cannot answer the reinforcements.
				player2.autoMetal=0f;
				player2.metal=0;
				player2.metalStack=0;
				UpdateTextBox("Re-enforcements have arrived!");
				mainCamera.fixateOnLocation(player1.mothership.transform.position);
			}
		}else if(!objective.IsComplete(4)){
			objective.UpdateObjective(3,"Survive until reinforments arrive.");
			objective.UpdateObjective(4,"Destroy the enemy mothership.");
			// The camera, fixed on the mothership when reinforcements arrived, is released once
			// the update box is gone.
			if(updateBox==null){mainCamera.freeCamera();}
		}
	}

	/// <summary>
	/// Chain: build 3 fighters to unlock Repair, repair more than 300 damage to unlock Artillery,
	/// deploy 5 Artillery, then destroy the enemy. Setup runs before the intro call, so the balance
	/// changes apply from the first frame.
	/// </summary>
	private void AllianceScenario1(){
		int fighterMin=3;
		int dmgMin=300;
		int bomberMin=5;

		if(!initFlag){
            player1.OverrideHealth(1.1f, PlayerScript.skill.Bomber);
            player1.OverridePower(1.1f, PlayerScript.skill.Bomber);

            player2.OverrideHealth(0.80f, PlayerScript.skill.Fighter);
            player2.OverridePower(0.80f, PlayerScript.skill.Fighter);

            player2.OverrideHealth(0.75f, PlayerScript.skill.Bomber);
            player2.OverridePower(0.60f, PlayerScript.skill.Bomber);

			// The enemy mothership keeps 15% of its weapon power and has its maximum health scaled
			// by 0.4.
			player2.mothership.weaponPower*=0.15f;
			player2.mothership.modifyMaxHealth(0.4f);

			initFlag=true;
		}

		// IntroTextBox:
		IntroTextBox();

		if(!objective.IsComplete(0)){
			objective.UpdateObjective(0,"Build at least "+player1.fighterCount+" / "+fighterMin+" Fighters.");
			objective.ShowObjective(1);
			objective.UpdateObjective(1," - Reward: +25 Metal");
			
			if(player1.fighterCount>=fighterMin){
				objective.CompleteObjective(0);
				objective.ShowObjective(1);
				PlayObjectiveCompleteSound();
				
				// Unlock Repair
				player1.EnableSkill(PlayerScript.skill.Ability1,true);
				ShowUnlockedAbility(PlayerScript.skill.Ability1);

				main.BannerMessage("Objective Complete: +25 Metal");
				player1.metal+=25;
			}
		}
		else if(!objective.IsComplete(1)){
			objective.UpdateObjective(1,"Repair "+player1.totalRepaired+" / "+dmgMin+" damage.");
			objective.ShowObjective(2);
			objective.UpdateObjective(2," - Reward: +30 Energy");

			// Until player 1 records its first drop location, the enemy drops at full rate but
			// with no metal drops. The first frame after it is recorded shows the message once,
			// lowers the rate to 0.3 and points the camera there; later frames release the camera.
			if(!player1.firstDropLocationSet){
				player2.SetDropRate(1f);
				player2.SetMetalDropRate(0);
			}else if(!shownUpdate1){
				UpdateTextBox("Collect drops for bonus energy.");
				shownUpdate1=true;
				player2.SetDropRate(0.3f);
				mainCamera.fixateOnLocation(player1.firstDropLocation);
			}else if(mainCamera.isFixated()){mainCamera.freeCamera();} // Release the camera
			
			// Strictly more than 300, so exactly 300 repaired does not yet complete the stage.
			if(player1.totalRepaired>dmgMin){
				objective.CompleteObjective(1);
				objective.ShowObjective(2);
				PlayObjectiveCompleteSound();

				// Unlock Bomber
				player1.EnableSkill(PlayerScript.skill.Bomber,true);
				ShowUnlockedAbility(PlayerScript.skill.Bomber);

				main.BannerMessage("Objective Complete: +30 Energy");
				player1.energy+=30;
			}
		}else if(objective.IsComplete(1)){
			objective.UpdateObjective(1,"Repair "+dmgMin+" / "+dmgMin+" damage.");
			if(!objective.IsComplete(2)){
				objective.UpdateObjective(2,"Deploy "+player1.bomberCount+" / "+bomberMin+" Artillery ships.");

				if(player1.bomberCount >=bomberMin){
					objective.CompleteObjective(2);
					objective.ShowObjective(3);
					PlayObjectiveCompleteSound();
				}
			}
			if(objective.IsComplete(2)){
				objective.UpdateObjective(2,"Deploy "+bomberMin+" / "+bomberMin+" Artillery ships.");
				objective.UpdateObjective(3,"Destroy the enemy mothership!");


			}
		}
	}

	/// <summary>
	/// Chain: after the intro the Shielder is unlocked; shielding a unit unlocks Tractor ships and
	/// gives 35 metal, and tractoring an enemy gives 35 energy.
	/// </summary>
	private void AllianceScenario2(){
		// IntroTextBox:
		IntroTextBox();

		if(!initFlag){
			player2.mothership.weaponPower*=0.45f;
			player2.mothership.modifyMaxHealth(0.5f);
			initFlag=true;
		}

		// In the first frame after the intro, Shielders are unlocked and shownUpdate1 records that
		// it happened, so the objectives start in the next frame.
		if(!shownUpdate1 && !introBox){
			player1.EnableSkill(PlayerScript.skill.DefensiveSupport,true);
			ShowUnlockedAbility(PlayerScript.skill.DefensiveSupport);
			shownUpdate1=true;
		}else{
			if(!objective.IsComplete(0)){
				objective.UpdateObjective(0,"Protect an offensive unit with a shielder.");
				objective.ShowObjective(1);
				objective.UpdateObjective(1," - Reward: +35 Metal");

				if(player1.hasShielded){
					PlayObjectiveCompleteSound();
					objective.ShowObjective(1);
					objective.CompleteObjective(0);

					player1.EnableSkill(PlayerScript.skill.OffensiveSupport,true);
					ShowUnlockedAbility(PlayerScript.skill.OffensiveSupport);

					main.BannerMessage("Objective Complete: +35 Metal");
					player1.metal+=35;
				}
			}
			else if(!objective.IsComplete(1)){
				objective.UpdateObjective(1,"Grab an enemy unit with a tractor ship");
				objective.ShowObjective(2);
				objective.UpdateObjective(2," - Reward: +35 Energy");

				if(player1.hasTractored){
					objective.CompleteObjective(1);
					objective.ShowObjective(2);
					PlayObjectiveCompleteSound();

					main.BannerMessage("Objective Complete: +35 Energy");
					player1.energy+=35;
				}
			}
			else{
				objective.UpdateObjective(2,"Destroy the enemy mothership!");
			}
		}
	}

	/// <summary>
	/// Chain: wait, unlock Hurricanes, build 3, unlock the EMP ability, EMP 8 enemy units, then
	/// destroy the enemy. Player 1's units are buffed by 10%, with Hurricane power raised by 25%.
	/// </summary>
	private void AllianceScenario3(){
		// IntroTextBox:
		IntroTextBox();

		// Artillery+Fighter+Med health, Arty 25% power
		// EMP 8 ships
		int aoeMin=3;
		int empMin=8;

		if(!initFlag){
            player1.OverrideHealth(1.1f, PlayerScript.skill.Bomber);
            player1.OverridePower(1.1f, PlayerScript.skill.Bomber);
            player1.OverrideHealth(1.1f, PlayerScript.skill.Fighter);
            player1.OverridePower(1.1f, PlayerScript.skill.Fighter);
            player1.OverrideHealth(1.1f, PlayerScript.skill.OffensiveSupport);
            player1.OverrideHealth(1.1f, PlayerScript.skill.DefensiveSupport);
            player1.OverrideHealth(1.1f, PlayerScript.skill.Aoe);
            player1.OverridePower(1.25f, PlayerScript.skill.Aoe);

			player2.OverridePower(0.3f, PlayerScript.skill.OffensiveSupport);

			player2.SetDropRate(0.35f);


			initFlag=true;
		}

		// Runs only after the intro. seconds is the seconds part of the clock, not time since the
		// intro: if the intro ends at 0:45 this fires at once (45 > 20); if it ends at 1:05 it
		// waits until 1:21.
		if(!objective.IsComplete(0) && !introBox){
			objective.UpdateObjective(0,"Await further instructions...");

			if(seconds>20){
				player1.EnableSkill(PlayerScript.skill.Aoe,true);
				ShowUnlockedAbility(PlayerScript.skill.Aoe);
				
				objective.CompleteObjective(0);
				objective.ShowObjective(1);
				PlayObjectiveCompleteSound();
			}
		}
		else if(objective.IsComplete(0)){
			if(!objective.IsComplete(1)){
				objective.UpdateObjective(1,"Build "+player1.aoeCount+" / "+aoeMin+" Hurricanes.");
				objective.ShowObjective(2);
				objective.UpdateObjective(2," - Reward: +55 Energy");
				
				if(player1.aoeCount>=aoeMin){
					objective.CompleteObjective(1);
					objective.ShowObjective(2);
					PlayObjectiveCompleteSound();
					
					player1.EnableSkill(PlayerScript.skill.Ability2,true);
					ShowUnlockedAbility(PlayerScript.skill.Ability2);
					main.BannerMessage("Objective Complete: +55 Energy");
					player1.energy+=55;
				}
			}else if(!objective.IsComplete(2)){
				objective.UpdateObjective(2,"EMP "+player1.empCount+" / "+empMin+" enemy offensive units");
				objective.ShowObjective(3);
				objective.UpdateObjective(3," - Reward: +55 Energy");
				
				if(player1.empCount>=empMin){
					objective.CompleteObjective(2);
					objective.ShowObjective(3);
					PlayObjectiveCompleteSound();
					
					main.BannerMessage("Objective Complete: +55 Energy");
					player1.energy+=55;
				}
			}else{
				objective.UpdateObjective(2,"EMP "+empMin+" / "+empMin+" enemy offensive units");
				objective.UpdateObjective(3,"Destroy the enemy mothership.");
			}
		}
	}

	/// <summary>
	/// Timed duel: player 1 must destroy the enemy before the 7-minute mark, gets 5 free fighters
	/// at 3:00 and a warning at 5:00, and its own mothership is zeroed at 7:00.
	/// </summary>
	private void AllianceScenario4(){
		// IntroTextBox:
		IntroTextBox();

		if(!initFlag){
			
			player2.mothership.weaponPower*=0.5f;
			player2.SetDropRate(0.3f);
			
			
			initFlag=true;
		}
		
		// Destroy the enemy in 7 minutes!
		int battleLength=7;
		// Example: at level time 2:30, s = 59 - 30 = 29 and mn = 6 - 2 = 4, so the label reads
		// "4:29".
		int s=(60-1)-seconds;
		int mn=(battleLength-1)-minutes;
		// The label is blank while the intro is up; mn and s are clamped only for display, so the
		// checks below see their raw values.
		if(!objective.IsComplete(0) && !introBox){
			if(s<0){s=0;}
			if(mn<0){mn=0;}
			if(s<10){
				objective.UpdateObjective(0,"Destroy the enemy mothership: "+mn+":0"+s);
			}else{
				objective.UpdateObjective(0,"Destroy the enemy mothership: "+mn+":"+s);
			}
		}else{
			objective.UpdateObjective(0,"");
		}

		// mn < 2 first holds at minutes = 5. The flag is set even if the update box dropped the
		// message because another one was showing.
		if(mn<2 && !shownUpdate1){
			UpdateTextBox("WARNING: Only 2 minutes remain!");
			shownUpdate1=true;
		}

		// From minute 3 on, the first frame spawns the bonus fighters and fixes the camera on
		// player 1's mothership; every later frame frees the camera again.
		if(mn<4 && shownUpdate2){
			mainCamera.freeCamera();
		}else if(mn<4 && !shownUpdate2){
			UpdateTextBox("Looks like we got some extra help.\n "+5+" fighters have joined the fight!");
			player1.CreateFighter(true);
			player1.CreateFighter(true);
			player1.CreateFighter(true);
			player1.CreateFighter(true);
			player1.CreateFighter(true);
			shownUpdate2=true;
			mainCamera.fixateOnLocation(player1.mothership.cachedTransform.position);
		}

		// Zeroing player 1's mothership health at the time limit makes the mission end as a
		// defeat.
		if(minutes>=battleLength){
			player1.mothership.currentHealth=0;
		}

	}

	/// <summary>
	/// Chain: gather enough energy for the nuke to unlock it, call down 3 nukes, then destroy the
	/// enemy.
	/// </summary>
	private void AllianceScenario5(){
		// IntroTextBox:
		IntroTextBox();

		// Read every frame, so the target shown follows any change to the spell's cost.
		int nukeCost=player1.GetSpellCost(PlayerScript.skill.Ability3);
		int nukeReq=3;

		if(!initFlag){
			initFlag=true;

			player2.SetDropRate(0.3f);
			player2.mothership.modifyMaxHealth(0.5f);

			player2.OverridePower(0.8f, PlayerScript.skill.Aoe);
		}

		if(!objective.IsComplete(0)){
			objective.UpdateObjective(0,"Accumulate "+(int)player1.energy+"/"+nukeCost+" energy.");

			if(player1.energy>=nukeCost){
				objective.CompleteObjective(0);
				objective.ShowObjective(1);
				PlayObjectiveCompleteSound();

				player1.EnableSkill(PlayerScript.skill.Ability3,true);
				ShowUnlockedAbility(PlayerScript.skill.Ability3);
			}
		}
		else if(!objective.IsComplete(1)){
			objective.UpdateObjective(1,"Call down "+player1.nukesCount+"/"+nukeReq+" nukes.");

			// The final objective's label is written only in the frame this completes; afterwards
			// no branch runs and the text stays as set.
			if(player1.nukesCount>=nukeReq){
				objective.CompleteObjective(1);
				PlayObjectiveCompleteSound();
				objective.ShowObjective(2);
				objective.UpdateObjective(2,"Destroy the enemy mothership");
			}
		}
	}

	/// <summary>
	/// Research tutorial against a weakened opponent: buy Artillery, upgrade it, then destroy the
	/// enemy.
	/// </summary>
	private void AllianceScenario6(){
		// IntroTextBox:
		IntroTextBox();

		if(!initFlag){
            player2.OverrideHealth(0.85f, PlayerScript.skill.Fighter);
            player2.OverridePower(0.9f, PlayerScript.skill.Fighter);

            player2.OverrideHealth(0.85f, PlayerScript.skill.Bomber);
            player2.OverridePower(0.85f, PlayerScript.skill.Bomber);

            player2.OverrideHealth(0.85f, PlayerScript.skill.Aoe);
            player2.OverridePower(0.85f, PlayerScript.skill.Aoe);

            player2.OverrideHealth(0.85f, PlayerScript.skill.OffensiveSupport);
            player2.OverrideHealth(0.85f, PlayerScript.skill.DefensiveSupport);
			
			player2.SetDropRate(0.35f);
			player2.mothership.weaponPower*=0.35f;
			player2.mothership.modifyMaxHealth(0.4f);
			initFlag=true;
		}

		if(!objective.IsComplete(0)){
			objective.UpdateObjective(0,"Unlock your Artillery ships by purchasing them from the Research tab.");
			// plans is indexed by the skill enum value, and the entry becomes true once Artillery
			// has been bought in research.
			if(player1.plans[(int)PlayerScript.skill.Bomber]){
				objective.CompleteObjective(0);
				PlayObjectiveCompleteSound();
				objective.ShowObjective(1);
			}
		}else if(!objective.IsComplete(1)){
			objective.UpdateObjective(1,"Upgrade your Artillery's weapon power in the Research tab.");
			// Checks for rank exactly 2, the rank after the first upgrade.
			if(player1.GetRank(PlayerScript.skill.Bomber)==2){
				objective.CompleteObjective(1);
				PlayObjectiveCompleteSound();
				objective.ShowObjective(2);
			}
		}else{
			objective.UpdateObjective(2,"Destroy the enemy mothership!");
		}
	}

	/// <summary>
	/// Player 2 is weakened to 65% on every unit type but defends with four lightning turrets. Once
	/// it fields a Frigate prototype, destroying that unlocks player 1's Starships, and player 2
	/// gets another starship every 90 seconds.
	/// </summary>
	private void AllianceScenario7(){
		// IntroTextBox:
		IntroTextBox();

		if(!initFlag){

			player2.OverrideHealth(0.65f, PlayerScript.skill.Fighter);
			player2.OverridePower(0.65f, PlayerScript.skill.Fighter);
			
			player2.OverrideHealth(0.65f, PlayerScript.skill.Bomber);
			player2.OverridePower(0.65f, PlayerScript.skill.Bomber);

			player2.OverrideHealth(0.65f, PlayerScript.skill.Aoe);
			player2.OverridePower(0.65f, PlayerScript.skill.Aoe);

			player2.OverrideHealth(0.65f, PlayerScript.skill.OffensiveSupport);
			player2.OverridePower(0.65f, PlayerScript.skill.OffensiveSupport);

			player2.OverrideHealth(0.65f, PlayerScript.skill.DefensiveSupport);
			player2.OverridePower(0.65f, PlayerScript.skill.DefensiveSupport);

			player2.OverrideHealth(0.65f, PlayerScript.skill.Big);
			player2.OverridePower(0.65f, PlayerScript.skill.Big);

			// Four turrets in front of the enemy base, placed in mirror image about z = 0 at x 60
			// to 75.
			player2.CreateLightningTurret(new Vector3(75,0,-12));
			player2.CreateLightningTurret(new Vector3(60,0,-6));
			player2.CreateLightningTurret(new Vector3(60,0,6));
			player2.CreateLightningTurret(new Vector3(75,0,12));

			player2.mothership.weaponPower*=0.35f;
			player2.mothership.modifyMaxHealth(0.4f);
			initFlag=true;
			player2.SetDropRate(0.3f);
			objective.UpdateObjective(0,"Await further instructions...");
		}

		// Once the intro is gone and the seconds part of the clock reaches 15, the turret warning
		// is shown and the camera points at the turret line. Every frame that does not show it
		// calls freeCamera, so the release follows on the next frame.
		if(!shownUpdate1 && seconds >=15 && !introBox){
			// Focus camera on the enemy to display turret
			UpdateTextBox("The enemy has deployed Lightning Turrets to defend their base! We'll need some extra firepower to overcome them...");
			shownUpdate1=true;
			mainCamera.fixateOnLocation(new Vector3(62,0,0));
		}else{
			mainCamera.freeCamera();
		}

		// Until player 2 has a first battleship, from minute 3 on each frame orders a starship for
		// it and adds 100 metal, continuing until firstBattleship is set.
		if(!event1Triggered){
			if(player2.firstBattleship==null){
				// Waiting for exile unit to be built
				if(minutes>=3){
					player2.CreateStarship(true);
					player2.metal+=100f;
				}
			}else{
				mainCamera.fixateOnObject(player2.firstBattleship);
				UpdateTextBox("The Exiles have deployed a Frigate prototype! Destroy it to unlock our Starships!");
				event1Triggered=true;
				// The first follow-up starship comes 90 seconds after the prototype appears; each
				// spawn then schedules the next 90 seconds later.
				timerDelay=90f;
				timer=Time.time+timerDelay;
			}
		}else{
			// Spawn an enemy ship every 90 seconds
			if(Time.time>timer){
				player2.CreateStarship(true);
				timer=Time.time+timerDelay;
			}
			mainCamera.freeCamera();

			if(!objective.IsComplete(0)){
				objective.UpdateObjective(0,"Kill the enemy Frigate prototype.");

				// The prototype objective completes from player 1's hasKilledPrototype flag, not
				// from a null check on the battleship.
				if(player1.hasKilledPrototype){
					objective.CompleteObjective(0);
					PlayObjectiveCompleteSound();
					objective.ShowObjective(1);
					player1.EnableSkill(PlayerScript.skill.Big,true);
					ShowUnlockedAbility(PlayerScript.skill.Big);

					main.BannerMessage("Objective Complete: +100 Metal");
					player1.metal+=100;
				}
			}else if(!objective.IsComplete(1)){
				objective.UpdateObjective(1,"Deploy a Starship.");
				if(player1.hasCreatedStarship){
					objective.CompleteObjective(1);
					PlayObjectiveCompleteSound();
					objective.ShowObjective(2);
					main.BannerMessage("Objective Complete: +300 Metal");
					player1.metal+=300;
				}
			}else{
				objective.UpdateObjective(2,"Destroy the enemy mothership!");
			}
		}
	}



	/// <summary>
	/// Player 1 starts with a damaged mothership and miners that heal it. At half health Fighters
	/// are unlocked and research is allowed; at full health miners go back to mining and the enemy
	/// is weakened; then 100 energy unlocks Bombers.
	/// </summary>
	private void PirateScenario0(){
		// IntroTextBox:
		IntroTextBox();

		if(!initFlag){
            player2.OverrideHealth(0.5f, PlayerScript.skill.OffensiveSupport);
			// Miners heal the mothership and research is blocked until the half-health event
			// below.
			player1.minersHeal=true; // Turn miners into drones
			player1.disableResearch=true; // Prevent meta research spam
			
			initFlag=true;
			objective.ShowObjective(1);
			objective.ShowObjective(2);
		}
		
		// Fires once, when health first reaches half and the intro is gone; the reward line is
		// hidden because the reward has been given.
		if(!event1Triggered && player1.mothership.currentHealth>=player1.mothership.maxHealth/2 && !introBox){
			player1.EnableSkill(PlayerScript.skill.Fighter,true);
			ShowUnlockedAbility(PlayerScript.skill.Fighter);
			player1.disableResearch=false; // Allow aggressive spending
			event1Triggered=true;
			objective.HideObjective(2);
		}

		if(!objective.IsComplete(0)){
			objective.UpdateObjective(0,"Defend and repair the mothership to full health.");

			// Strange hack to prevent failure to properly round based on floats.
			objective.UpdateObjective(1," - Current health: "+Mathf.FloorToInt((player1.mothership.currentHealth/player1.mothership.maxHealth)*100f)+"%");
			objective.UpdateObjective(2," - Reward at 50%: "+PlayerScript.GetShipName(PlayerScript.skill.Fighter,player1.GetFaction(PlayerScript.skill.Mothership))+" (Fighter)");
			
			if(player1.mothership.currentHealth>=player1.mothership.maxHealth){
				objective.CompleteObjective(0);
				objective.ShowObjective(1);
				objective.ShowObjective(2);
				PlayObjectiveCompleteSound();
				player1.minersHeal=false; // Miners go back to harvesting

				// Checked for null because completion here can fall in the same frame as the enemy
				// mothership's destruction.
				if(player2.mothership){player2.mothership.weaponPower*=0.4f;}
			}
		}
		else if(!objective.IsComplete(1)){
			objective.UpdateObjective(0,"Repair mothership.");
			objective.UpdateObjective(1,"Collect "+Mathf.FloorToInt(player1.energy)+" / "+100+" energy.");
			objective.UpdateObjective(2," - Reward: "+PlayerScript.GetShipName(PlayerScript.skill.Bomber,player1.GetFaction(PlayerScript.skill.Mothership)));

			// Strictly more than 100 energy; the label counts floored energy, so it can read 100 /
			// 100 before this passes.
			if(player1.energy>100){
				player1.EnableSkill(PlayerScript.skill.Bomber,false);
				ShowUnlockedAbility(PlayerScript.skill.Bomber);
				
				objective.CompleteObjective(1);
				objective.ShowObjective(2);
				PlayObjectiveCompleteSound();
			}
		}
		else{
			objective.UpdateObjective(1,"Collect 100 energy.");
			objective.UpdateObjective(2,"Destroy the enemy mothership!");
		}
	}

	/// <summary>
	/// Chain: after the intro Sappers are unlocked; sacrificing 5 unlocks the frenzy ability and
	/// gives 100 metal, and enraging 10 units gives 200 metal and weakens the enemy mothership.
	/// </summary>
	private void PirateScenario1(){
		// IntroTextBox:
		IntroTextBox();

		int sapperMin=5;
		int frenzyMin=10;

		// Runs once in the first frame after the intro: unlocks Sappers and applies the balance
		// changes, doubling player 1's Sapper power.
		if(!event1Triggered && !introBox){
			player1.EnableSkill(PlayerScript.skill.OffensiveSupport,false);
			ShowUnlockedAbility(PlayerScript.skill.OffensiveSupport);

			player2.mothership.weaponPower/=2f; // First have to unide the weakening due to mothership health
			player2.mothership.weaponPower*=2f;

			// Example: 3000 maximum health becomes 1000, and current health is refilled to the new
			// maximum.
			player2.mothership.maxHealth/=3; // Give us a chance by weakening their hull
			player2.mothership.currentHealth=player2.mothership.maxHealth;

			player1.OverridePower(2f, PlayerScript.skill.OffensiveSupport);

			player2.OverridePower(0.8f, PlayerScript.skill.Bomber);
			player2.OverrideHealth(0.5f, PlayerScript.skill.OffensiveSupport);
			event1Triggered=true;
		}

		initFlag=true;
		
		if(!objective.IsComplete(0)){
			objective.UpdateObjective(0,"Sacrifice "+player1.sapCount+"/"+sapperMin+" Sappers for our cause.");
			objective.ShowObjective(1);
			objective.UpdateObjective(1," - Reward: +100 Metal");

			if(player1.sapCount>=sapperMin){
				objective.CompleteObjective(0);
				PlayObjectiveCompleteSound();
				objective.ShowObjective(1);
				
				player1.EnableSkill(PlayerScript.skill.Ability1,true);
				ShowUnlockedAbility(PlayerScript.skill.Ability1);

				main.BannerMessage("Objective Complete: +100 Metal");
				player1.metal+=100;
			}
		}
		else if(!objective.IsComplete(1)){
			objective.UpdateObjective(0,"Sacrifice Sappers.");
			// The ability's display name comes from GetShipName for this faction, so the label
			// follows the faction's naming.
			objective.UpdateObjective(1,"Enrage "+player1.frenzyCount+"/"+frenzyMin+" friendly units with the "+PlayerScript.GetShipName(PlayerScript.skill.Ability1,faction)+" ability.");
			objective.ShowObjective(2);
			objective.UpdateObjective(2," - Reward: +200 Metal");
			
			if(player1.frenzyCount>=frenzyMin){
				objective.CompleteObjective(1);
				PlayObjectiveCompleteSound();
				objective.ShowObjective(2);

				main.BannerMessage("Objective Complete: +200 Metal");
				player1.metal+=200;

				if(player2.mothership){player2.mothership.weaponPower*=0.4f;}
			}
		}else{
			objective.UpdateObjective(0,"Sacrifice Sappers.");
			objective.UpdateObjective(1,"Enrage 10 units.");
			objective.UpdateObjective(2,"Destroy the enemy mothership!");
		}
	}
	
	/// <summary>
	/// Chain: after the intro Medics are unlocked; 3 Medics give 75 energy and unlock Dread, and
	/// dreading 8 enemies gives 100 metal and weakens the enemy mothership. Gravity warps keep
	/// appearing for the rest of the mission.
	/// </summary>
	private void PirateScenario2(){
		// IntroTextBox:
		IntroTextBox();

		int medicMin=3;
		int dreadMin=8;
		float warpDelay=1f;
		
		if(!introBox && !event1Triggered){
			initFlag=true;
			player1.EnableSkill(PlayerScript.skill.DefensiveSupport,false);
			ShowUnlockedAbility(PlayerScript.skill.DefensiveSupport);
			event1Triggered=true;
		}
		// After the intro, a gravity warp is created about once a second (warpDelay) for the rest
		// of the mission. warpTime starts at -1, so the first warp happens at once.
		if(event1Triggered){
			// Example: a warp at Time.time 10.0 allows the next once Time.time passes 11.0.
			if(Time.time>warpTime+warpDelay){
				warpTime=Time.time;
				warp();
			}
		}

		if(!objective.IsComplete(0)){
			objective.UpdateObjective(0,"Deploy "+player1.medicCount+"/"+medicMin+" Medics.");
			objective.ShowObjective(1);
			objective.UpdateObjective(1," - Reward: +75 Energy");
			
			if(player1.medicCount>=medicMin){
				// The label is rewritten without the live count so the completed line reads
				// cleanly.
				objective.UpdateObjective(0,"Deploy "+medicMin+" Medics.");
				objective.CompleteObjective(0);
				PlayObjectiveCompleteSound();
				
				main.BannerMessage("Objective Complete: +75 Energy");
				player1.energy+=75;

				player1.EnableSkill(PlayerScript.skill.Ability2,true);
				ShowUnlockedAbility(PlayerScript.skill.Ability2);
			}
		}
		else if(!objective.IsComplete(1)){
			objective.UpdateObjective(1,"Dread "+player1.dreadCount+"/"+dreadMin+" enemy ships.");
			objective.ShowObjective(2);
			objective.UpdateObjective(2," - Reward: +100 Metal");
			
			if(player1.dreadCount>=dreadMin){
				objective.UpdateObjective(1,"Dread "+dreadMin+" enemy ships.");
				objective.CompleteObjective(1);
				PlayObjectiveCompleteSound();
				objective.ShowObjective(2);
				
				main.BannerMessage("Objective Complete: +100 Metal");
				player1.metal+=100;

				// Cuts enemy mothership damage to 60%; checked for null because the enemy can die
				// in the same frame.
				if(player2.mothership){player2.mothership.weaponPower*=0.6f;}
			}
		}else if(!objective.IsComplete(2)){
			objective.UpdateObjective(2,"Destroy the Exile mothership and reach safety!");
		}
	}
	
	/// <summary>
	/// Energy race: player 1's energy income is multiplied by 5 and the enemy mothership is made
	/// much stronger. Reaching 400 energy unlocks Banes, 1200 strips most of the enemy's boost, and
	/// more than 1600 completes the goal.
	/// </summary>
	private void PirateScenario3(){
		// IntroTextBox:
		IntroTextBox();

		int energyMin=1600;
		
		if(!initFlag){
			// Enemy mothership damage x3 and maximum health x4, refilled to full.
			player1.autoEnergy*=5;

			player2.mothership.weaponPower*=3;
			player2.mothership.maxHealth*=4;
			player2.mothership.currentHealth=player2.mothership.maxHealth;

			initFlag=true;
		}
		if(!objective.IsComplete(0)){
			objective.UpdateObjective(0,"Obtain "+(int)player1.energy+"/"+energyMin+" energy.");
			objective.ShowObjective(1);
			if(!event1Triggered){
				objective.UpdateObjective(1," - Reward at 25%: Bane (AOE Ship)");
			}else{
				objective.UpdateObjective(1," - Reward at 25%: Completed");
			}
			// 400 energy
			if(player1.energy>=energyMin*0.25f && !event1Triggered){
				player1.EnableSkill(PlayerScript.skill.Aoe,true);
				ShowUnlockedAbility(PlayerScript.skill.Aoe);
				event1Triggered=true;
			}
			// 1200 energy
			if(player1.energy>=energyMin*0.75f && !event2Triggered){
				// Undoes the setup and weakens further. Example: weapon power 10 becomes 30 at
				// setup, then 5 here (half the original); maximum health 1000 becomes 4000, then
				// 1000 again, with current health clamped from, say, 3500 to 1000.
				player2.mothership.weaponPower/=6f;
				player2.mothership.maxHealth/=4;
				if(player2.mothership.currentHealth>player2.mothership.maxHealth)
					player2.mothership.currentHealth=player2.mothership.maxHealth;

				player2.metalStack*=0.5f;

				UpdateTextBox("Scans indicate that the enemy's defenses have been significantly weaked.");

				event2Triggered=true;
			}
			// Strictly more than 1600 energy completes the goal.
			if(player1.energy>energyMin){
				objective.CompleteObjective(0);
				PlayObjectiveCompleteSound();
				UpdateTextBox("We've stored enough energy.  Destroy the enemy and get out of there.");
			}
		}
		else if(!objective.IsComplete(1) && player1.energy>=energyMin){
			objective.UpdateObjective(0,"Collect "+energyMin+" energy.");
			objective.UpdateObjective(1,"Destroy the enemy mothership!");
		}
	}

	/// <summary>
	/// Player 1's energy income is raised by half. At minute 3 the enemy gets Frigates if it has
	/// none, and four seconds after a Frigate is seen the Assimilate ability is unlocked to steal
	/// one.
	/// </summary>
	private void PirateScenario4(){
		// IntroTextBox:
		IntroTextBox();
		
		if(!initFlag){
			player1.autoEnergy*=1.5f;
			
			initFlag=true;
		}


		// Spawn 3 minutes in
		if(minutes>=3 && !event1Triggered){
			// Spawn Frigates if we haven't already got some.
			if(player2.frigate==null){
				player2.CreateStarship(true);
				player2.CreateStarship(true);
				player2.CreateStarship(true);
				player2.CreateStarship(true);
				UpdateTextBox("The Exiles have released 3 Frigates!");
			}
			event1Triggered=true;
		}

		// Focus on the spawned enemies once they appear
		if(!event2Triggered && player2.frigate!=null){
			mainCamera.fixateOnObject(player2.frigate);
			event2Triggered=true;
			main.BannerMessage("The enemy has deployed its Frigates!");
			eventTime=Time.time;
		}
		
		if(!objective.IsComplete(0)){
			objective.UpdateObjective(0,"Wait for further instructions.");

			// Four seconds after the camera fixes on the Frigate it is released and the ability is
			// unlocked with 40 energy to cast it.
			if(event2Triggered && Time.time-4f>=eventTime){
				mainCamera.freeCamera();
				objective.CompleteObjective(0);
				objective.ShowObjective(1);
				PlayObjectiveCompleteSound();

				// Take over
				player1.EnableSkill(PlayerScript.skill.Ability3,true);
				ShowUnlockedAbility(PlayerScript.skill.Ability3);

				player1.energy+=40;

			}
		}
		else if(!objective.IsComplete(1)){
			objective.UpdateObjective(1,"Use the Assimilate to steal an enemy Frigate.");
			
			objective.ShowObjective(2);
			objective.UpdateObjective(2," - Reward: +40 Energy");
			
			if(player1.frigateStolen){
				objective.CompleteObjective(1);
				PlayObjectiveCompleteSound();
				
				main.BannerMessage("Objective Complete: +40 Energy");
				player1.energy+=40;
			}
		}
		else if(!objective.IsComplete(2)){
			objective.UpdateObjective(2,"Destroy the enemy mothership.");
		}
	}


	/// <summary>
	/// Chain: destroy 20 enemy ships to unlock the Carrier, deploy 2 Carriers for 100 energy, then
	/// destroy the enemy. Player 2's metalStack is raised by 3 at setup.
	/// </summary>
	private void PirateScenario5(){
		// IntroTextBox:
		IntroTextBox();
		
		int carrierMin=2;
		if(!initFlag){
			player2.metalStack+=3;
			initFlag=true;
		}

		if(!objective.IsComplete(0)){
			objective.UpdateObjective(0,"Destroy "+player1.shipsKilled+" / 20 enemy ships.");
			objective.ShowObjective(1);
			objective.UpdateObjective(1," - Reward: Unlock Carrier");
			
			// Completion plays no sound of its own; the unlock window plays one.
			if(player1.shipsKilled>=20){
				objective.CompleteObjective(0);
				player1.EnableSkill(PlayerScript.skill.Big,false);
				ShowUnlockedAbility(PlayerScript.skill.Big);
			}
		}
		else if(!objective.IsComplete(1)){
			objective.UpdateObjective(0,"Destroy 20 enemy ships.");
			objective.UpdateObjective(1,"Deploy "+player1.carrierCount+"/"+carrierMin+" Carriers.");
			objective.ShowObjective(2);
			objective.UpdateObjective(2," - Reward: +100 Energy");
			
			if(player1.carrierCount>=carrierMin){
				objective.CompleteObjective(1);
				objective.ShowObjective(2);
				PlayObjectiveCompleteSound();
				
				main.BannerMessage("Objective Complete: +100 Energy");
				player1.energy+=100;
			}
		}else if (!objective.IsComplete(2)){
			objective.UpdateObjective(2,"Destroy the enemy mothership.");
		}
	}

	/// <summary>
	/// Defend mission: a dummy mothership owned by player 1 (the Prime XIV) must survive a sapper
	/// attack. If it is destroyed, the defend objective shows as failed and player 2 sends another
	/// offensive support ship every 4 seconds.
	/// </summary>
	private void PirateScenario6(){
		// IntroTextBox:
		IntroTextBox();
		// Called first every frame, so a fixate call later in the same frame is the one that takes
		// effect.
		mainCamera.freeCamera();

		if(!initFlag){
			// Create a new mothership
			clone=((GameObject)Instantiate(Resources.Load("DummyMothershipPrefab"),new Vector3(-50,0,0),transform.rotation));
			cloneScript=(MothershipScript)clone.GetComponent("MothershipScript");
			cloneScript.player=player1;
			cloneScript.allowDrift=true;
			cloneScript.enableAttack=false;
			initFlag=true;
			cloneScript.maxHealth=5000;
			cloneScript.currentHealth=cloneScript.maxHealth;
			cloneScript.regenOOC=15f;
			player1.ships.Add(cloneScript.shipId,cloneScript);
			// Returning here means the checks below first run in the next frame, when cloneScript
			// is set.
			return;
		}else{
			// Destroyed
			if(!cloneScript && !event2Triggered){
				event2Triggered=true;
				timerDelay=4f;
				timer=Time.time+timerDelay;
			}
		}

		if(!event1Triggered && !introBox){

			if(clone){
				mainCamera.fixateOnObject(((MothershipScript)clone.GetComponent("MothershipScript")));
			}
			// Spawn in an initial attack force
			player2.CreateOffensiveSupport(true,1100,true,new Vector3(20,0,0));
			player2.CreateOffensiveSupport(true,1100,true,new Vector3(15,0,-4));
			player2.CreateOffensiveSupport(true,1100,true,new Vector3(25,0,4));
			eventTime=Time.time;
			event1Triggered=true;
		}

		// Waves repeat every timerDelay seconds for the rest of the match once the dummy is lost.
		if(event2Triggered && Time.time>timer){
			player2.CreateOffensiveSupport(true,-1,false,new Vector3());
			timer=Time.time+timerDelay;
		}

		if(!objective.IsComplete(0)){
			objective.UpdateObjective(0,"Defend the Prime XIV.");
			objective.ShowObjective(1);
			// Mission failed!
			if(event2Triggered){
				objective.UpdateObjective(1," - Failed: Incoming sapper assault!");
			}else{
				objective.UpdateObjective(1," - Status: "+Mathf.FloorToInt((cloneScript.currentHealth/cloneScript.maxHealth)*100f)+"%");
			}
			objective.ShowObjective(2);
			objective.UpdateObjective(2,"Destroy the rogue Cyborg mothership.");
		}
	}

	/// <summary>
	/// Free-form battle: both motherships get double weapon and targeting range and player 2
	/// doubled energy income; the only objective is a fixed label.
	/// </summary>
	private void PirateScenario7(){
		// IntroTextBox:
		IntroTextBox();

		if(!initFlag){
			// Double the range of both motherships' weapons
			player1.mothership.weapon.range*=2;
			player1.mothership.weapon.targettingRange*=2;

			player2.mothership.weapon.range*=2;
			player2.mothership.weapon.targettingRange*=2;

			player2.autoEnergy*=2;

			initFlag=true;
		}

		objective.UpdateObjective(0,"Upgrades unlocked, command your forces to victory!");
	}



	// Exile Scenarios

	private void ExilesScenario0(){
		// IntroTextBox:
		IntroTextBox();

		int fighters=3;
		int bombers=3;

		if(!initFlag){
			// Set before the intro check so the first objective is visible while the intro is up.
			objective.UpdateObjective(0,"Deploy "+player1.fighterCount+"/"+fighters+" Bogeys.");
			initFlag=true;
		}

		// Nothing below runs until the intro box is gone.
		if(introBox){return;}

		if(!event1Triggered){
			player1.EnableSkill(PlayerScript.skill.Fighter,true);
			ShowUnlockedAbility(PlayerScript.skill.Fighter);
			event1Triggered=true;
		}

		if(!objective.IsComplete(0)){
			objective.UpdateObjective(0,"Deploy "+player1.fighterCount+"/"+fighters+" Bogeys.");
			objective.ShowObjective(1);
			objective.UpdateObjective(1," - Reward: +50 Metal");
			
			if(player1.fighterCount>=fighters){
				objective.CompleteObjective(0);

				player1.EnableSkill(PlayerScript.skill.Bomber,false);
				ShowUnlockedAbility(PlayerScript.skill.Bomber);

				main.BannerMessage("Objective Complete: +50 Metal");
				player1.metal+=50;
			}
		}
		else if(!objective.IsComplete(1)){
			objective.UpdateObjective(0,"Deploy "+fighters+" Bogeys.");
			objective.UpdateObjective(1,"Deploy "+player1.bomberCount+"/"+bombers+" Rocketeers.");
			objective.ShowObjective(2);
			objective.UpdateObjective(2," - Reward: +50 Metal");
			
			if(player1.bomberCount>=bombers){
				objective.CompleteObjective(1);

				// Unlock Ability 1
				player1.EnableSkill(PlayerScript.skill.Ability1,true);
				ShowUnlockedAbility(PlayerScript.skill.Ability1);

				main.BannerMessage("Objective Complete: +50 Metal");
				player1.metal+=50;
			}
		}else if(!objective.IsComplete(2)){
			objective.UpdateObjective(1,"Deploy "+bombers+" Rocketeers.");
			objective.UpdateObjective(2,"Destroy the Cyborg mothership.");
		}
	}

	/// <summary>
	/// Survival mission: player 2 sends 1 to 3 sappers every 2 seconds until the 2-minute mark;
	/// after that player 2's other skills and research are enabled and sapper waves slow to every
	/// 10 seconds.
	/// </summary>
	private void ExilesScenario1(){
		// IntroTextBox:
		IntroTextBox();

		int sapperPulseEvery=2;
		int slowSapperPulse=10;
		int minutesToHold=2;
		int maxSappersAtOnce=3;

		int battleLength=minutesToHold;
		// Example: at level time 0:40, s = 19 and mn = 1 - 0 = 1, so the label reads "1:19".
		int s=(60-1)-seconds;
		int mn=(battleLength-1)-minutes;

		if(!initFlag){
			objective.UpdateObjective(0,"Fend off the Cyborg suicide barrage.");

			initFlag=true;
		}

		if(introBox){return;}

		if(!event1Triggered){
			// One-time balance after the intro: tougher miners for player 1 and half-power sappers
			// for player 2.
			player1.OverrideHealth(1.5f, PlayerScript.skill.Miner);
			player2.OverridePower(0.5f, PlayerScript.skill.OffensiveSupport);
			event1Triggered=true;
		}

		if(!objective.IsComplete(0) && !introBox){
			// The wave pacing lives in spawnSappers; spawnTime is shared between the fast and slow
			// phases, so the slow phase's first wave waits 10 seconds from the last fast wave.
			spawnSappers(sapperPulseEvery,maxSappersAtOnce,minutesToHold);
			
			if(s<0){s=0;}
			if(mn<0){mn=0;}
			if(s<10){
				objective.UpdateObjective(0,"Fend off the Cyborg suicide barrage: "+mn+":0"+s);
			}else{
				objective.UpdateObjective(0,"Fend off the Cyborg suicide barrage: "+mn+":"+s);
			}

			if(minutes>=minutesToHold){
				objective.CompleteObjective(0);
				objective.ShowObjective(1);
				PlayObjectiveCompleteSound();

				player1.EnableSkill(PlayerScript.skill.DefensiveSupport,false);
				ShowUnlockedAbility(PlayerScript.skill.DefensiveSupport);

				main.BannerMessage("Objective Complete: +100 Metal");
				player1.metal+=100;

				// Eliminate down conditions
				player2.EnableSkill(PlayerScript.skill.Fighter,true);
				player2.EnableSkill(PlayerScript.skill.Bomber,true);
				player2.EnableSkill(PlayerScript.skill.OffensiveSupport,true);
				player2.EnableSkill(PlayerScript.skill.Ability1,true);
				player2.EnableSkill(PlayerScript.skill.Ability2,true);
				player2.OverridePower(1f, PlayerScript.skill.OffensiveSupport);
				player2.disableResearch=false;
			}
		}
		else if(!objective.IsComplete(1)){
			spawnSappers(slowSapperPulse,maxSappersAtOnce,minutesToHold);
			objective.UpdateObjective(1,"Destroy the enemy mothership.");
		}
	}

	/// <summary>
	/// Spawns a random wave of player 2 offensive support ships when at least sapperPulse seconds
	/// have passed since the last wave. Random.Range with ints excludes its upper bound, so a
	/// maximum of 3 gives 1 to 3 ships. Because spawnTime starts at -1, with a pulse of 2 the first
	/// wave comes once Time.time passes 1.
	/// </summary>
	public void spawnSappers(int sapperPulse,int maxNumAtOnce,int minutesToWithstand){

		if(Time.time-sapperPulse>spawnTime){
			int n=Random.Range(1,maxNumAtOnce+1);
			for(int i=0;i<n;i++){player2.CreateOffensiveSupport(true,-1,false,new Vector3());}
			spawnTime=Time.time;
		}
	}

	/// <summary>
	/// Chain: after the intro Inhibitors are unlocked; locking down 10 enemies gives 100 metal and
	/// unlocks Last Stand, and saving a ship with it gives 200 metal.
	/// </summary>
	private void ExilesScenario2(){
		// IntroTextBox:
		IntroTextBox();

		int empMin=10;

		// Labels are set during setup so they show while the intro is still up.
		if(!initFlag){
			objective.UpdateObjective(0,"Lock down "+player1.empCount+"/"+empMin+" enemies with an Inhibitor.");
			objective.ShowObjective(1);
			objective.UpdateObjective(1," - Reward: +100 Metal");
			initFlag=true;
		}

		if(introBox){return;}

		if(!event1Triggered){
			player1.EnableSkill(PlayerScript.skill.OffensiveSupport,false);
			ShowUnlockedAbility(PlayerScript.skill.OffensiveSupport);
			event1Triggered=true;
		}

		if(!objective.IsComplete(0)){
			objective.UpdateObjective(0,"Lock down "+player1.empCount+"/"+empMin+" enemies with an Inhibitor.");

			objective.ShowObjective(1);
			objective.UpdateObjective(1," - Reward: +100 Metal");

			// Completes without a sound call of its own; the unlock window plays one.
			if(player1.empCount>=empMin){
				player1.EnableSkill(PlayerScript.skill.Ability2,true);
				ShowUnlockedAbility(PlayerScript.skill.Ability2);

				objective.CompleteObjective(0);

				main.BannerMessage("Objective Complete: +100 Metal");
				player1.metal+=100;
			}
		}
		else if(!objective.IsComplete(1)){
			objective.UpdateObjective(0,"Lock down "+empMin+" enemies with an Inhibitor.");
			objective.UpdateObjective(1,"Save a ship from death with Last Stand.");

			objective.ShowObjective(2);
			objective.UpdateObjective(2," - Reward: +200 Metal");

			if(player1.lastStandSave){
				objective.CompleteObjective(1);
				main.BannerMessage("Objective Complete: +200 Metal");
				player1.metal+=200;
			}
		}else if(!objective.IsComplete(2)){
			objective.UpdateObjective(0,"Lock down "+empMin+" enemies with an Inhibitor.");
			objective.UpdateObjective(1,"Save a ship from death with Last Stand.");
			objective.UpdateObjective(2,"Destroy the enemy mothership.");
		}
	}

	/// <summary>
	/// Player 2 defends with six lightning turrets scaled by 0.7. Player 1 unlocks Tempests for a
	/// 150-metal reward and must destroy every turret within 10 minutes of level load; timing out
	/// doubles player 2's metalStack and quadruples its mothership damage.
	/// </summary>
	void ExilesScenario3(){
		int aoeMin=3;
		IntroTextBox();

		if(!initFlag){
			// Add 6 lightning turrets
			objective.UpdateObjective(0,"Deploy "+player1.aoeCount+"/"+aoeMin+" Tempests.");
			objective.ShowObjective(1);
			objective.UpdateObjective(1," - Reward: +150 Metal");
			objective.ShowObjective(2);
			objective.UpdateObjective(2,"Destroy the enemy turrets.");
			// Six turrets placed in mirror image about z = 0, in rows at x 60, 80 and 100.
			player2.CreateLightningTurret(new Vector3(80,0,-12));
			player2.CreateLightningTurret(new Vector3(60,0,-6));
			player2.CreateLightningTurret(new Vector3(60,0,6));
			player2.CreateLightningTurret(new Vector3(80,0,12));

			player2.CreateLightningTurret(new Vector3(100,0,-12));
			player2.CreateLightningTurret(new Vector3(100,0,12));

			player2.modifyTurretStats(0.7f,0.7f);
			initFlag=true;
		}

		// While the intro is up the camera is held on the turret line and nothing else runs.
		if(introBox){
			mainCamera.fixateOnLocation(new Vector3(75,0,-6));
			return;
		}

		if(!event1Triggered){
			player1.EnableSkill(PlayerScript.skill.Aoe,false);
			ShowUnlockedAbility(PlayerScript.skill.Aoe);
			event1Triggered=true;
		}
		
		mainCamera.freeCamera();
		
		if(!objective.IsComplete(0)){
			objective.UpdateObjective(0,"Deploy "+player1.aoeCount+"/"+aoeMin+" Tempests.");
			objective.ShowObjective(1);
			objective.UpdateObjective(1," - Reward: +150 Metal");
			// When complete, display time for objective 2.
			if(player1.aoeCount>=aoeMin){
				objective.CompleteObjective(0);
				// Objective 1 is the reward line of objective 0, so it is completed together with
				// it.
				objective.CompleteObjective(1);

				PlayObjectiveCompleteSound();
				main.BannerMessage("Objective Complete: +150 Metal");
				player1.metal+=150;
			}
		}
		// Not part of an else-if chain, so the turret timer runs alongside the Tempest objective.
		if(!objective.IsComplete(2)){

			objective.ShowObjective(2);
			int battleLength=10;
			int s=(60-1)-seconds;
			int mn=(battleLength-1)-minutes;
			if(s<0){s=0;}
			if(mn<0){mn=0;}
			if(s<10){
				objective.UpdateObjective(2,"Destroy the enemy turrets: "+mn+":0"+s);
			}else{
				objective.UpdateObjective(2,"Destroy the enemy turrets: "+mn+":"+s);
			}

			// Reaching 10 minutes marks the objective done with a failed label; event2Triggered
			// makes sure the penalty and message are applied once.
			if(minutes>=battleLength){
				if(!event2Triggered){
					player2.metalStack*=2;
					player2.mothership.weaponPower*=4;
					UpdateTextBox("They have executed our leader.  The enemy has rallied!");
					event2Triggered=true;
				}

				objective.CompleteObjective(2);
				objective.UpdateObjective(2,"Failed: Destroy the enemy turrets.");
				PlayObjectiveCompleteSound();
			}

			// Clearing every turret completes the objective; event2Triggered keeps the success
			// message from appearing if the timeout has already fired.
			if(!player2.hasTurrets()){
				if(!event2Triggered){
					UpdateTextBox("You've bought us enough time.  Our spies haved infiltrated the mothership and freed our leader!");
					event2Triggered=true;
				}

				objective.CompleteObjective(2);
				objective.UpdateObjective(2,"Destroy the enemy turrets.");
				PlayObjectiveCompleteSound();
			}
		}

		if(!objective.IsComplete(3)){
			objective.UpdateObjective(3,"Destroy the enemy mothership.");
		}
	}

	/// <summary>
	/// After the intro ability 3 is unlocked; burning 7 enemy ships gives 100 metal, then destroy
	/// the enemy.
	/// </summary>
	private void ExilesScenario4(){
		// IntroTextBox:
		IntroTextBox();

		int burnMin=7;

		// Setup is deferred until the intro is gone, so the unlock window appears after it.
		if(!initFlag && !introBox){
			player1.EnableSkill(PlayerScript.skill.Ability3,true);
			ShowUnlockedAbility(PlayerScript.skill.Ability3);
			initFlag=true;
		}

		if(!objective.IsComplete(0)){
			// The count is capped at the target for display; for example 9 burned reads "7/7".
			objective.UpdateObjective(0,"Burn "+(player1.numBurned()<=burnMin ? player1.numBurned():burnMin)+"/"+burnMin+" enemy ships.");
			objective.ShowObjective(1);
			objective.UpdateObjective(1," - Reward: +100 Metal");
			if(player1.numBurned()>=burnMin){
				objective.CompleteObjective(0);
				PlayObjectiveCompleteSound();
				main.BannerMessage("Objective Complete: +100 Metal");
				player1.metal+=100;
			}
		}
		else if(!objective.IsComplete(1)){
			objective.UpdateObjective(1,"Destroy the enemy mothership.");
		}
	}

	/// <summary>
	/// Player 2 gets a destroyer at setup and the camera fixes on it. After the intro and the
	/// 20-second mark Frigates are unlocked; deploying one gives 150 metal, and killing the
	/// destroyer gives 150 energy.
	/// </summary>
	private void ExilesScenario5(){
		// IntroTextBox:
		IntroTextBox();

		if(!initFlag){
			// Created in the setup frame and kept so its destruction can be detected by a null
			// check.
			DestroyerScript d=player2.createDestroyer();
			destroyerShip=d;
			
			mainCamera.fixateOnObject(d);
			initFlag=true;
		}
		else
		{
			// From the second frame on the camera is released every frame.
			mainCamera.freeCamera();
			// seconds is the seconds part of the clock, so this fires the first time it reads 20
			// or more after the intro, which may be within the same minute or a later one.
			if(!introBox && seconds >=20 && !event1Triggered){
				player1.EnableSkill(PlayerScript.skill.Big,false);
				ShowUnlockedAbility(PlayerScript.skill.Big);
				event1Triggered=true;
			}


			if(!objective.IsComplete(0)){
				objective.UpdateObjective(0,"Deploy a Frigate.");
				objective.ShowObjective(1);
				objective.UpdateObjective(1," - Reward: +150 Metal");
				objective.ShowObjective(2);
				objective.ShowObjective(3);
				objective.UpdateObjective(2,"Vanquish the enemy Destroyer!");
				objective.UpdateObjective(3," - Reward: +150 Energy");				

				if(player1.hasCreatedStarship){
					objective.CompleteObjective(0);
					objective.CompleteObjective(1);
					objective.ShowObjective(2);
					PlayObjectiveCompleteSound();

					main.BannerMessage("Objective Complete: +150 Metal");
					player1.metal+=150;
				}
			}
			else if(!objective.IsComplete(2)){
				objective.UpdateObjective(2,"Vanquish the enemy Destroyer!");
				objective.UpdateObjective(3," - Reward: +150 Energy");		
				
				// Dead?
				if(destroyerShip==null){
					objective.CompleteObjective(2);
					objective.CompleteObjective(3);
					objective.ShowObjective(4);
					PlayObjectiveCompleteSound();

					main.BannerMessage("Objective Complete: +150 Energy");
					player1.energy+=150;
				}
			}else{
				objective.UpdateObjective(4,"Destroy the enemy mothership.");
			}
		}
	}

	// Spawn a dangerous boss miner
	private void ExilesScenario6(){
		IntroTextBox();	
		// Called every frame, so the camera fixation set in the setup frame is released on the
		// next one.
		mainCamera.freeCamera();
		
		if(!initFlag){
			// The asteroid spawns 160 units along -x from player 2's miner spawn point, at the
			// same y and z, with player 2's rotation.
			GameObject g=((GameObject)Instantiate(Resources.Load("Asteroid-Large"),new Vector3(player2.minerSpawnPos().x-160,player2.minerSpawnPos().y,player2.minerSpawnPos().z),player2.transform.rotation));
			cloneMine=(MiningNodeScript)g.GetComponent("MiningNodeScript");
			
			objective.ShowObjective(1);
			mainCamera.fixateOnLocation(cloneMine.transform.position);
			initFlag=true;
		}
		else
		{

			// Spawn a miner towards the Zenith node unless we're at the limit
			if(Time.time>zenithSpawnTime+zenithSpawnCooldown && player2.numZenithMiners()<maxZeniths){
				// Every 4 seconds at most, and only while under the cap; since zenithSpawnTime
				// starts at -1, the first miner can come once Time.time passes 3.
				zenithSpawnTime=Time.time;
				MinerScript m=player2.CreateMiner(true);
				m.node=cloneMine;
				m.miningTarget=cloneMine.transform;
				m.zenithNode=cloneMine;
			}

			if(!objective.IsComplete(0)){
				objective.UpdateObjective(0,""+player2.zenithMetal+"/"+maxZenithMetal+" Zenith harvested.");
				objective.UpdateObjective(1,"Destroy the enemy mothership before "+maxZenithMetal+" is reached!");


				// Reaching the threshold completes objectives 0 and 1, meaning player 2 has won
				// the race, and moves to the final stage.
				if(player2.zenithMetal>=maxZenithMetal){
					objective.CompleteObjective(0);
					objective.CompleteObjective(1);
					objective.ShowObjective(2);

				}
			}
			else if(!objective.IsComplete(2)){
				objective.UpdateObjective(2,"Prepare to die.");
				// Applied once: 30000 energy for player 2 with its nuke cooldown set to 3.
				if(!event1Triggered){
					player2.energy+=30000;
					player2.crazyNuke=true;
					player2.setAllianceNukeCooldown(3f);
					event1Triggered=true;
				}
			}
		}
	}

	// Giant Ship Attack with max power
	private void ExilesScenario7(){
		// IntroTextBox:
		IntroTextBox();
		
		if(!initFlag){
			player2.OverrideHealth(1.05f, PlayerScript.skill.Bomber);
			player2.OverridePower(1.05f, PlayerScript.skill.Bomber);
			
			player2.OverrideHealth(1.05f, PlayerScript.skill.Fighter);
			player2.OverridePower(1.05f, PlayerScript.skill.Fighter);
			
			player2.OverrideHealth(1.05f, PlayerScript.skill.OffensiveSupport);
			player2.OverrideHealth(1.05f, PlayerScript.skill.DefensiveSupport);
			
			player2.OverrideHealth(1.05f, PlayerScript.skill.Aoe);
			player2.OverridePower(1.05f, PlayerScript.skill.Aoe);
			
			player2.OverrideHealth(1.05f, PlayerScript.skill.Big);
			player2.OverridePower(1.05f, PlayerScript.skill.Big);
			
			initFlag=true;
		}

		objective.UpdateObjective(0,"Destroy the enemy mothership!");
	}

	private void genericScenario(string statusText){
		if(!objective.IsComplete(0)){
			objective.UpdateObjective(0,statusText);
		}

		if(objective.IsComplete(0)){
			recordScore();
		}
		
		if(player2.mothership==null && !objective.IsComplete(0)){
			objective.CompleteAllObjectives();
		}
	}

	/// <summary>
	/// Instantiating a component clones its whole GameObject and returns the clone's component, so
	/// each unlock gets its own window made from the template created in Start. It also plays the
	/// objective sound, so callers that play it too trigger it twice.
	/// </summary>
	private void ShowUnlockedAbility(PlayerScript.skill s){
		AbilityUnlockedScript g=(AbilityUnlockedScript)Instantiate(unlocked);
		g.ShowSkill(s,faction);

		PlayObjectiveCompleteSound();
	}

	/// <summary>
	/// Does nothing when no sound script is assigned.
	/// </summary>
	private void PlayObjectiveCompleteSound(){
		if(sfx){
			sfx.PlayGUI("ObjectiveComplete");
		}
	}

	/// <summary>
	/// Does nothing until main has totaled the score, which is why it can be called every frame
	/// after victory. A new score is saved only if it beats the stored one, rounded to int; for
	/// example 1234.6 against 1100 saves 1235. The mission is marked recorded whether or not it is
	/// a new best.
	/// </summary>
	private void recordScore(){
		if(main.scoreHasBeenTotaled){
			if(main.scoreFinal>PlayerStats.getScore(faction,scenarioNumber)){
				if(main.scoreFinal<0){main.scoreFinal=0;}
				PlayerStats.setScore(faction,scenarioNumber,Mathf.RoundToInt(main.scoreFinal));
				
				PlayerStats.recordStats(faction);
			}
			
			main.scenarioRecorded=true;
		}
	}

	
	// Generates a warp inside the field area of battle.
	void warp(){
		// Picks a point between the two motherships, at least 30 units from each along x, and
		// applies gravity there through both players. Example: motherships at x -100 and 100 give
		// x in -70 to 69, since Random.Range with ints excludes the upper bound.
		int x,z;

		x=Random.Range((int)player1.mothership.cachedTransform.position.x+30,(int)player2.mothership.cachedTransform.position.x-30);
		z=Random.Range(-zRange,zRange);

		player1.AOEGravity(new Vector3(x,0,z));
		player2.AOEGravity(new Vector3(x,0,z));

	}
}
