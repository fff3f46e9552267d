/*
 * Plays the Alliance campaign, its score screen and the tutorial from the menu with simulated
 * keys, clicks and waits, and checks what the GUI shows and what PlayerStats keeps. Campaign saves
 * progress through the game's own calls, then reloads and boots, so the menu starts from that
 * saved state. Until, Cast and DismissWhilePaused are the shared play steps, and the tests build
 * on them. Each test owns one Game inside a using block. A failed wait reports the screen dump
 * (game.Screen) as its message.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CampaignTests
{
	/// <summary>Saves the Alliance progress a card needs with the game's own calls, boots and opens CAMPAIGN on that card.</summary>
	static Game Campaign(int progress)
	{
		Game game = new Game();
		// Cards 5 to 7 are behind the demo.
		DemoMode.isDemoMode = progress <= 4;
		// Each call adds one step, so progress n leaves cards 0 to n-1 won and card n the one to
		// start.
		for (int i = 0; i < progress; i++)
		{
			PlayerStats.addAllianceProgress();
		}
		// Saved before Reload, so the reloaded stats hold the added steps.
		PlayerStats.SaveProgress();
		Game.Reload();
		game.Boot();
		game.Click("CAMPAIGN");
		return game;
	}

	static PlayerScript Player(int n)
	{
		return GameObject.Find("Player" + n).GetComponent<PlayerScript>();
	}

	/// <summary>Whether an objective line (a GUI text) shows.</summary>
	static bool Says(Game game, string text)
	{
		return game.Screen.Contains("text \"" + text + "\"");
	}

	/// <summary>Plays on, second by second, pressing the keys each second, until the condition holds (at most the given seconds).</summary>
	static void Until(Game game, Func<bool> done, float seconds, params KeyCode[] keys)
	{
		// t counts one-second waits: seconds 30 allows at most 30 of them. The condition is
		// checked before each wait, so no key is pressed once it holds.
		for (float t = 0; t < seconds && !done(); t++)
		{
			foreach (KeyCode k in keys)
			{
				game.Key(k);
			}
			game.Wait(1);
		}
		// Fails with the screen dump when time runs out before the condition holds.
		Assert.True(done(), game.Screen);
	}

	/// <summary>Holds A or D until the camera is over x, then selects the ability with its key and clicks on the spot.</summary>
	static void Cast(Game game, KeyCode ability, Vector3 spot)
	{
		Transform camera = Camera.main.transform;
		// D when the spot lies to the right of the camera, otherwise A.
		KeyCode move = spot.x > camera.position.x ? KeyCode.D : KeyCode.A;
		Input.Key(move, true);
		// Steps frame by frame until the camera is within 5 units of x, giving up after 300
		// frames.
		for (int i = 0; i < 300 && Mathf.Abs(camera.position.x - spot.x) > 5; i++)
		{
			Engine.Step();
		}
		Input.Key(move, false);
		// The ability is selected after the key is released, and the spot is projected only now,
		// from the camera's new position; a point taken before the move would miss.
		game.Key(ability);
		Vector3 at = Camera.main.WorldToScreenPoint(spot);
		Input.MoveMouse(at.x, at.y);
		Input.Mouse(0, true);
		Input.Mouse(0, false);
		game.Wait(0.5f);
	}

	/// <summary>Pauses from the menu, clicks the message box or panel away and unpauses: it slides off once the game runs again.</summary>
	static void DismissWhilePaused(Game game, string box)
	{
		game.Click("MENU");
		game.Click("PAUSE");
		game.Click(box);
		game.Click("UNPAUSE");
		game.Click("MENU");
		// Two seconds of running time for the slide-off, after which no control of that style may
		// remain.
		game.Wait(2);
		Assert.DoesNotContain(GUI.Controls, c => c.Style == box);
	}

	static ShipScript Nearest(PlayerScript enemy)
	{
		// The lowest x is taken as nearest. Null when the enemy has only miners or no ships.
		return enemy.ships.Values.Where(s => !s.name.Contains("Miner")).OrderBy(s => s.transform.position.x).FirstOrDefault();
	}

	[Theory]
	[InlineData(0, "MINING EXPEDITION")]
	[InlineData(1, "BOMBS AWAY")]
	[InlineData(2, "GET OVER HERE")]
	[InlineData(3, "ROCK YOU LIKE A HURRICANE")]
	[InlineData(4, "FRIENDLY COMPETITION")]
	[InlineData(5, "THE BIG ONE")]
	[InlineData(6, "ALL ON MY OWN")]
	[InlineData(7, "GETTING EVEN")]
	public void EveryAllianceMissionStartsFromItsCardShowsItsIntroAndItsObjectivesAdvance(int mission, string title)
	{
		// Campaign(mission) saves mission steps of progress, so the menu opens on this mission's
		// card.
		using (Game game = Campaign(mission))
		{
			game.Click("START GAME");
			game.Wait(3);
			Assert.Equal("Scenario-Alliance-" + mission, Engine.CurrentScene);
			Assert.True(game.Shows(title));
			// The intro box holds play until it is clicked away.
			game.Click("TextWindow");
			game.Wait(2);
			PlayerScript me = Player(1), enemy = Player(2);
			switch (mission)
			{
				case 0:
					Assert.True(Says(game, "Build 0 / 5 Miners."));
					// Pressing 1 each second builds miners until the line changes to its finished
					// form.
					Until(game, () => Says(game, "Build 5 Miners."), 30, KeyCode.Alpha1);
					Assert.True(Says(game, "Collect 0 / 150 resources."));
					Assert.NotNull(GameObject.Find("DummyAllianceFighterPrefab(Clone)"));
					Until(game, () => Says(game, "Build 0 / 8 Fighters."), 120);
					Assert.True(game.Shows("New Ship Unlocked") && game.Shows("fighter"));
					// The unlock panel is cleared through the pause menu.
					DismissWhilePaused(game, "UnlockedWindow");
					break;
				case 1:
					Until(game, () => Says(game, "Repair 0 / 300 damage."), 60, KeyCode.Alpha2);
					Assert.True(game.Shows("New Ability Unlocked") && game.Shows("repair"));
					break;
				case 2:
					Until(game, () => game.Shows("vanguard"), 5);
					Until(game, () => Says(game, "Grab an enemy unit with a tractor ship"), 120, KeyCode.Alpha4, KeyCode.Alpha2);
					Assert.True(game.Shows("tractor"));
					Until(game, () => Says(game, "Destroy the enemy mothership!"), 90, KeyCode.Alpha5);
					// The towed ship is brought home, where the mothership finishes it off.
					Until(game, () => enemy.ships.Values.Any(s => s.isBeingPulled && me.mothership.target == s && s.currentHealth < s.maxHealth), 60);
					break;
				case 3:
					Assert.True(Says(game, "Await further instructions..."));
					Until(game, () => Says(game, "Build 0 / 3 Hurricanes."), 60);
					Assert.True(game.Shows("hurricane"));
					Until(game, () => Says(game, "EMP 0 / 8 enemy offensive units"), 180, KeyCode.Alpha1, KeyCode.Alpha6);
					Assert.True(game.Shows("emp"));
					break;
				case 4:
					// Only the prefix of the countdown is matched, since its seconds keep
					// changing. It must move from 6:5x to 6:1x within the 60 seconds below.
					Assert.Contains("text \"Destroy the enemy mothership: 6:5", game.Screen);
					Until(game, () => game.Screen.Contains("text \"Destroy the enemy mothership: 6:1"), 60, KeyCode.Alpha1, KeyCode.Alpha2);
					game.Play(() => enemy.mothership == null, 300, new[] { KeyCode.Alpha2, KeyCode.Alpha3 }, new[] { PlayerScript.skill.Fighter, PlayerScript.skill.Bomber });
					// The win must come within seven minutes of level time, with the player's
					// mothership still standing.
					Assert.True(enemy.mothership == null && me.mothership != null && Time.timeSinceLevelLoad < 7 * 60);
					break;
				case 5:
					Assert.True(Says(game, "Accumulate 20/60 energy."));
					Until(game, () => Says(game, "Call down 0/3 nukes."), 200, KeyCode.Alpha1);
					Assert.True(game.Shows("nuke"));
					// Waits for an enemy combat ship past x = 0 so that Cast has a target.
					Until(game, () => Nearest(enemy) != null && Nearest(enemy).transform.position.x < 0, 120, KeyCode.Alpha2);
					// The position is read after the wait, so the nuke is aimed where the ship is
					// now.
					Cast(game, KeyCode.E, Nearest(enemy).transform.position);
					Assert.True(Says(game, "Call down 1/3 nukes."));
					break;
				case 6:
					game.Click("RESEARCH");
					game.Click("PURCHASE");
					// Escape closes the Research window after the purchase.
					game.Key(KeyCode.Escape);
					Until(game, () => Says(game, "Upgrade your Artillery's weapon power in the Research tab."), 15);
					Until(game, () => me.CanUpgrade(PlayerScript.skill.Bomber), 60, KeyCode.Alpha1);
					game.Click("RESEARCH");
					// This is the purchase that the rank 2 Bomber check below expects.
					game.Click("ResearchTierButton#2");
					game.Key(KeyCode.Escape);
					Until(game, () => Says(game, "Destroy the enemy mothership!"), 30);
					Assert.Equal(2, me.GetRank(PlayerScript.skill.Bomber, false));
					break;
				case 7:
					Assert.Equal(4, enemy.turrets.Count);
					Assert.True(Says(game, "Await further instructions..."));
					Until(game, () => game.Shows("The enemy has deployed Lightning Turrets to defend their base! We'll need some extra firepower to overcome them..."), 60);
					DismissWhilePaused(game, "TextUpdate");
					// Miners and Artillery, the extra firepower the update asks for against the turrets.
					Until(game, () => Says(game, "Kill the enemy Frigate prototype."), 200, KeyCode.Alpha1, KeyCode.Alpha3);
					Assert.True(enemy.firstBattleship.isPrototype);
					Until(game, () => Says(game, "Deploy a Starship."), 120, KeyCode.Alpha1, KeyCode.Alpha3);
					Assert.True(me.hasKilledPrototype && game.Shows("starship"));
					break;
			}
		}
	}

	/// <summary>
	/// Status texts of the mission cards in menu order, such as COMPLETE, UNLOCKED or LOCKED.
	/// </summary>
	static string[] CardStatus()
	{
		return GUI.Controls.Where(c => c.Style.StartsWith("MissionStatus")).Select(c => c.Text).ToArray();
	}

	/// <summary>Plays the first mission from its card to the end of the score screen's tally.</summary>
	static void PlayMissionZero(Game game, bool fight)
	{
		game.Click("START GAME");
		game.Wait(3);
		game.Click("TextWindow");
		MainScript main = GameObject.Find("MainScript").GetComponent<MainScript>();
		// Up to 600 seconds until the score screen. With fight, 1 and 2 are pressed each second;
		// without it no key is pressed, and the lost-mission test relies on that for its DEFEAT.
		Until(game, () => main.scoreScreen, 600, fight ? new[] { KeyCode.Alpha1, KeyCode.Alpha2 } : new KeyCode[0]);
		// CONTINUE is only enabled once the tally ends, so up to 20 more seconds are allowed.
		Until(game, () => game.Enabled("CONTINUE"), 20);
	}

	[Fact]
	public void AWonMissionRecordsProgressHighscoreAndPartsAndContinueUnlocksTheNextCard()
	{
		using (Game game = Campaign(0))
		{
			Assert.Equal(new[] { "UNLOCKED", "LOCKED", "LOCKED", "LOCKED", "LOCKED" }, CardStatus().Take(5));
			PlayMissionZero(game, true);
			Assert.True(game.Shows("VICTORY"));
			Assert.Equal(3, GUI.Controls.Count(c => c.Style == "scoreParts"));
			// The last centred score text is read as the total.
			int score = int.Parse(GUI.Controls.Last(c => c.Style == "scoreTextCentered").Text);
			Assert.True(score > 0);
			game.Click("CONTINUE");
			game.Wait(2);
			Assert.Equal("testMenu", Engine.CurrentScene);
			Assert.Equal(new[] { "COMPLETE", "UNLOCKED", "LOCKED", "LOCKED", "LOCKED" }, CardStatus().Take(5));
			Assert.True(game.Shows("HIGHSCORE   " + score));
			Assert.True(game.Enabled("START GAME"));
			// Reloaded before reading PlayerStats, so the values come from what was saved.
			Game.Reload();
			Assert.Equal(1, PlayerStats.getAllianceProgress());
			// Three parts, as many as the scoreParts lines shown above.
			Assert.Equal(3, PlayerStats.getParts());
			Assert.Equal(score, PlayerStats.getScore(ShipScript.Faction.ALLIANCE, 0));
			game.Click("START GAME");
			game.Wait(3);
			Assert.Equal("Scenario-Alliance-1", Engine.CurrentScene);
		}
	}

	[Fact]
	public void ALostMissionRecordsNothingAndContinueLeavesTheCardAsItWas()
	{
		using (Game game = Campaign(0))
		{
			PlayMissionZero(game, false);
			Assert.True(game.Shows("DEFEAT"));
			// A defeat shows no part lines.
			Assert.Equal(0, GUI.Controls.Count(c => c.Style == "scoreParts"));
			game.Click("CONTINUE");
			game.Wait(2);
			Assert.Equal(new[] { "UNLOCKED", "LOCKED", "LOCKED", "LOCKED", "LOCKED" }, CardStatus().Take(5));
			Game.Reload();
			Assert.Equal(0, PlayerStats.getAllianceProgress());
			Assert.Equal(0, PlayerStats.getParts());
			Assert.Equal(0, PlayerStats.getScore(ShipScript.Faction.ALLIANCE, 0));
		}
	}

	/// <summary>Clicks CONTINUE once it is enabled, after checking that the step's text shows.</summary>
	static void Next(Game game, string text)
	{
		// The step text is in a Text1 control, and a partial match is enough.
		Assert.Contains(GUI.Controls, c => c.Style == "Text1" && c.Text.Contains(text));
		game.Click("CONTINUE");
	}

	[Fact]
	public void TheTutorialWalksStepByStepAndEachContinueWaitsForWhatTheStepAsks()
	{
		using (Game game = new Game().Boot())
		{
			game.Click("TUTORIAL");
			game.Wait(4);
			PlayerScript me = Player(1);
			Next(game, "Welcome to the Aeon Command Gameplay Tutorial.");
			Next(game, "This is your mothership");
			Next(game, "This is the enemy mothership.");
			// A gated step: CONTINUE stays disabled until the step's action is done.
			Assert.False(game.Enabled("CONTINUE"));
			// Presses at the screen centre (1280 x 800 gives 640, 400), drags 240 pixels left and
			// releases; this drag completes the camera step.
			Input.MoveMouse(640, 400);
			Input.Mouse(0, true);
			game.Wait(0.2f);
			Input.MoveMouse(400, 400);
			game.Wait(0.2f);
			Input.Mouse(0, false);
			game.Wait(0.2f);
			Next(game, "To move the camera, click and drag your mouse.");
			Next(game, "At the bottom of your screen you'll see a set of icons.");
			Assert.False(game.Enabled("CONTINUE"));
			// Clicking the miner icon is the action this step waits for.
			game.Click("AllianceMiner");
			game.Wait(1);
			Next(game, "Miners will gather resources");
			Next(game, "Your resources are located in the bottom left corner");
			Assert.False(game.Enabled("CONTINUE"));
			// Builds a fighter with 2, but CONTINUE stays off until it has killed an enemy. The
			// next Until waits up to 60 seconds for that kill.
			Until(game, () => me.fighterCount > 0, 30, KeyCode.Alpha2);
			Assert.False(game.Enabled("CONTINUE"));
			Until(game, () => game.Enabled("CONTINUE"), 60);
			// Exactly one kill when CONTINUE opens.
			Assert.Equal(1, me.shipsKilled);
			Next(game, "Watch the fighter destroy an enemy.");
			Assert.False(game.Enabled("CONTINUE"));
			game.Click("RESEARCH");
			// While Research is open, CONTINUE is not shown at all. Escape closes the window, and
			// that completes the step.
			Assert.False(game.Shows("CONTINUE"));
			game.Key(KeyCode.Escape);
			Next(game, "Open the Research window.");
			game.Wait(2);
			// Clicks the field at x = -15, 0 and 15. Afterwards no drop of any kind may remain,
			// and one part must have been gained.
			foreach (float x in new[] { -15f, 0f, 15f })
			{
				Vector3 at = Camera.main.WorldToScreenPoint(new Vector3(x, 0, 0));
				Input.MoveMouse(at.x, at.y);
				Input.Mouse(0, true);
				Input.Mouse(0, false);
				game.Wait(0.2f);
			}
			Assert.Null(GameObject.Find("DropMetalPrefab(Clone)") ?? GameObject.Find("DropEnergyPrefab(Clone)") ?? GameObject.Find("DropGearPrefab(Clone)"));
			Assert.Equal(1, PlayerStats.getParts());
			Next(game, "Click them to obtain their bonuses.");
			Next(game, "Parts can be used to purchase upgrades from the Main Menu.");
			Next(game, "Winning in Aeon Command requires balancing");
			Next(game, "Final Tips");
			Assert.Contains(GUI.Controls, c => c.Style == "Text1" && c.Text.Contains("This completes the Gameplay Tutorial."));
			// The last step ends with EXIT instead of CONTINUE and leads back to the menu scene.
			game.Click("EXIT");
			game.Wait(1);
			Assert.Equal("testMenu", Engine.CurrentScene);
		}
	}
}
