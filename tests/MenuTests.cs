/*
 * Tests of the main menu screens, each driven through a Game that starts with an empty PlayerPrefs
 * folder and demo mode on. Saved stats are set and saved before Boot, since the menu reads them as
 * it loads. The tests click and press keys, then check the GUI controls on screen, the scenes
 * requested, PlayerPrefs and PlayerStats. Disposing each Game deletes its folder, so nothing
 * carries from one test to the next.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void FirstRunPlaysThePreludeThenTheAllianceIntroAndLaterRunsOpenTheMenu()
	{
		// Passing false leaves the "prelude" pref unset, so the first scene is the prelude instead
		// of the menu.
		using (Game game = new Game().Boot(preludeWatched: false))
		{
			Assert.Equal("prelude", Engine.CurrentScene);
			Assert.Contains(GUI.Controls, c => c.Text.Contains("almost a century of research"));
			game.Key(KeyCode.Space);
			game.Wait(3);
			Assert.Contains(GUI.Controls, c => c.Text.Contains("followers, later known as the Exiles"));
			// Three left clicks, each followed by three seconds, page through the rest of the
			// prelude and lead on to the alliance intro.
			for (int page = 1; page < 4; page++)
			{
				Input.MoveMouse(600, 400);
				Input.Mouse(0, true);
				Input.Mouse(0, false);
				game.Wait(3);
			}
			Assert.Equal("Scenario-Alliance-Intro", Engine.CurrentScene);
			Assert.True(PlayerStats.HasWatchedPrelude());
			game.Key(KeyCode.Return);
			game.Wait(3);
			game.Key(KeyCode.Return);
			game.Wait(3);
			// LastScene is the last scene requested, so this checks the request, not a finished
			// load.
			Assert.Equal("Scenario-Alliance-0", game.LastScene);
		}
		// This second Game has a new, empty prefs folder; it opens the menu because Boot() sets
		// "prelude" itself, not because of the first run.
		using (Game game = new Game().Boot())
		{
			Assert.Equal("testMenu", Engine.CurrentScene);
			Assert.Null(GameObject.Find("FromDORVANEX"));
		}
	}

	[Fact]
	public void MainMenuShowsItsButtonsPartsUpgradeShareAndDemoVersion()
	{
		using (Game game = new Game())
		{
			// Stats are saved before Boot so the menu shows them when it opens.
			PlayerStats.setParts(7);
			PlayerStats.setPerk(PlayerStats.perk.MINING_TIME, 3);
			PlayerStats.SavePerks();
			game.Boot();
			foreach (string button in new[] { "TUTORIAL", "CAMPAIGN", "SKIRMISH", "CREDITS", "EXIT", "PURCHASE", "UPGRADES" })
			{
				Assert.True(game.Enabled(button), button);
			}
			// Demo mode, which Game's constructor turns on, leaves MULTIPLAYER disabled.
			Assert.False(game.Enabled("MULTIPLAYER"));
			Assert.True(game.Shows("7"));
			Assert.True(game.Shows("2%"));
			Assert.True(game.Shows("Demo 1.0.1"));
		}
	}

	[Fact]
	public void SkirmishSetupKeepsTheDemoLocksAndStartGameLoadsTheMatch()
	{
		using (Game game = new Game().Boot())
		{
			game.Click("SKIRMISH");
			Assert.True(game.Shows("Demo plays remaining: 3\nPurchase the full version to unlock the full 24 mission campaign, game modes, difficulties and multiplayer!"));
			foreach (string locked in new[] { "SCRAMBLE", "CLOSE", "RESOURCES", "MEDIUM", "HARD" })
			{
				Assert.False(game.Enabled(locked), locked);
			}
			game.Click("EXILES");
			// The "#2" control chooses the computer's side, which the loading settings below read
			// back as compPirates.
			game.Click("CYBORGS#2");
			Assert.Contains(GUI.Controls, c => c.Text == "EXILES" && c.Style == "Active");
			game.Click("START GAME");
			game.Wait(0.5f);
			Assert.Contains(GUI.Controls, c => c.Kind == "texture" && c.Texture == "LoadingTexture");
			game.Wait(3);
			Assert.Equal("mock1", game.LastScene);
			// Starting a demo skirmish uses one demo play, taking the count from 3 to 2.
			Assert.Equal(2, PlayerStats.GetRemainingDemoPlays());
			SettingsScript loading = game.Find<SettingsScript>("LoadingPrefab(Clone)");
			Assert.True(loading.exiles && loading.compPirates && !loading.alliance && loading.difficulty == 0);
		}
	}

	[Fact]
	public void SkirmishFullVersionOffersEveryModeAndDifficulty()
	{
		using (Game game = new Game())
		{
			DemoMode.isDemoMode = false;
			game.Boot();
			game.Click("SKIRMISH");
			game.Click("SCRAMBLE");
			// A random computer side is why the check below accepts any of the three comp flags.
			game.Click("RANDOM#2");
			game.Click("CLOSE");
			game.Click("HARD");
			Assert.DoesNotContain(GUI.Controls, c => c.Text.StartsWith("Demo plays remaining"));
			game.Click("START GAME");
			game.Wait(3);
			SettingsScript loading = game.Find<SettingsScript>("LoadingPrefab(Clone)");
			Assert.True(loading.scramble && loading.modeClose && loading.difficulty == 2);
			Assert.True(loading.compAlliance || loading.compPirates || loading.compExiles);
			// Without demo mode, starting a game leaves the demo plays at 3.
			Assert.Equal(3, PlayerStats.GetRemainingDemoPlays());
		}
	}

	[Fact]
	public void CampaignShowsCardStatusAndStartsTheUnlockedMission()
	{
		using (Game game = new Game())
		{
			// Reload drops the PlayerStats instance, so the saved progress and score are read back
			// from PlayerPrefs as at a program start.
			PlayerStats.addAllianceProgress();
			PlayerStats.setScore(ShipScript.Faction.ALLIANCE, 0, 1234);
			PlayerStats.SaveProgress();
			PlayerStats.SaveAllianceScores();
			Game.Reload();
			game.Boot();
			game.Click("CAMPAIGN");
			string[] status = GUI.Controls.Where(c => c.Style.StartsWith("MissionStatus")).Select(c => c.Text).ToArray();
			Assert.Equal(new[] { "COMPLETE", "UNLOCKED", "LOCKED", "LOCKED", "LOCKED", "NOT AVAILABLE IN DEMO", "NOT AVAILABLE IN DEMO", "NOT AVAILABLE IN DEMO" }, status);
			Assert.True(game.Shows("HIGHSCORE   1234"));
			// Selecting this card leaves START GAME disabled; the next card starts the next
			// alliance mission.
			game.Click("MissionScroll#2");
			Assert.False(game.Enabled("START GAME"));
			game.Click("MissionScroll#1");
			game.Click("START GAME");
			game.Wait(3);
			Assert.Equal("Scenario-Alliance-1", game.LastScene);
		}
	}

	[Fact]
	public void UpgradesShopSellsPerkLevelsForPartsAndKeepsThem()
	{
		using (Game game = new Game())
		{
			PlayerStats.setParts(9);
			PlayerStats.SavePerks();
			game.Boot();
			game.Click("UPGRADES");
			game.Click("UPGRADE#2");
			Assert.True(game.Shows("ARTILLERY"));
			game.Click("PerkButton");
			game.Click("PerkButton");
			// Two levels take the parts from 9 to 4, and the third click below leaves 2.
			Assert.Equal(4, PlayerStats.getParts());
			Assert.Equal(2, PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_MOTHERSHIP));
			Assert.True(game.Enabled("PerkButton"));
			game.Click("PerkButton");
			Assert.Contains(GUI.Controls, c => c.Style == "PerkButtonDisable" && !c.Enabled);
			// Reloading shows that the purchases were written to PlayerPrefs, not only held in
			// memory.
			Game.Reload();
			Assert.Equal(3, PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_ABILITY_1) + PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_MOTHERSHIP));
			Assert.Equal(2, PlayerStats.getParts());
			PlayerStats.setPerk(PlayerStats.perk.ALLIANCE_MOTHERSHIP, 3);
			// The short wait lets the screen redraw with the perk now at level 3.
			game.Wait(0.1f);
			Assert.True(game.Shows("MAX"));
			game.Click("BACK");
			Assert.True(game.Shows("ALLIANCE"));
		}
	}

	[Fact]
	public void CreditsShowAndBackReturns()
	{
		using (Game game = new Game().Boot())
		{
			game.Click("CREDITS");
			Assert.True(game.Shows("Special thanks to our family and friends."));
			game.Click("BACK");
			game.Wait(1);
			Assert.False(game.Shows("Special thanks to our family and friends."));
			Assert.True(game.Enabled("SKIRMISH"));
		}
	}

	[Fact]
	public void SettingsApplyKeepsAndCancelRestoresAndTheScreenModeOutlivesARestart()
	{
		using (Game game = new Game().Boot())
		{
			game.Click("Settings");
			game.Wait(1);
			game.Click("Plus#1");
			game.Click(">");
			game.Click("ON");
			game.Click("APPLY");
			// One Plus click followed by APPLY stores 6 for the SFX volume.
			Assert.Equal(6, PlayerPrefs.GetInt("VolumeSFX"));
			Assert.Equal(1366, UnityEngine.Screen.width);
			Assert.True(UnityEngine.Screen.fullScreen);
			game.Click("Minus#1");
			game.Click("Minus#1");
			game.Click("CANCEL");
			// CANCEL discards the two Minus clicks, so the SFX component keeps the applied value,
			// read here as 0.6.
			Assert.Equal(0.6f, game.Find<SFXScript>("SFX").sfxVolume, 3);
			Assert.Equal(6, PlayerPrefs.GetInt("VolumeSFX"));
			// Reset without a new Game keeps the same prefs folder, so this boot stands for a
			// restart that sees the saved screen mode.
			Engine.Reset();
			game.Boot();
			game.Click("Settings");
			game.Wait(1);
			Assert.Contains(GUI.Controls, c => c.Text == "1366 x 768" && c.Style == "BarTitle");
			Assert.Contains(GUI.Controls, c => c.Text == "ON" && c.Style == "ButtonActive");
		}
	}

	[Fact]
	public void ExitEndsTheProgramAndLinksPrintTheirAddress()
	{
		using (Game game = new Game().Boot())
		{
			// Printed captures console output, where the links print the address they would open.
			string printed = Game.Printed(() =>
			{
				game.Click("Twitter");
				game.Click("PURCHASE");
			});
			Assert.Contains("[would open http://twitter.com", printed);
			Assert.Contains("[would open http://www.studio-site.example]", printed);
			game.Click("EXIT");
			Assert.True(Engine.QuitRequested);
		}
	}
}
