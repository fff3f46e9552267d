/*
 * Drives whole skirmish matches through the menu and checks setup, HUD, building, research, the
 * computer player, combat, drops, camera, menus and end screens. Each test starts through Start,
 * which boots a Game, sets the static demo flag, clicks the given setup buttons and waits until
 * scene mock1 is loaded. Tests then read live match state through Main and Text and drive play
 * with clicks, keys, mouse input and Wait. The using blocks dispose each Game when its match is
 * done, and the last test runs two matches in turn.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SkirmishTests
{
	/// <summary>Starts a skirmish from the menu with the given setup clicks.</summary>
	static Game Start(bool demo, params string[] setup)
	{
		Game game = new Game();
		// A static flag, so it is set before Boot; every test here passes true except the mode and
		// pairing theory.
		DemoMode.isDemoMode = demo;
		game.Boot();
		game.Click("SKIRMISH");
		foreach (string click in setup)
		{
			game.Click(click);
		}
		game.Click("START GAME");
		game.Wait(4);
		// Failing here on the scene name makes a broken menu flow show up at once, not later as a
		// failed lookup of MainScript.
		Assert.Equal("mock1", Engine.CurrentScene);
		return game;
	}

	static MainScript Main
	{
		// Looked up by name on every access, so after a new Start it finds the current match's
		// object instead of one held from an earlier match.
		get { return GameObject.Find("MainScript").GetComponent<MainScript>(); }
	}

	static string Text(string style, int n = 0)
	{
		// Picks the n-th control with that style in GUI.Controls order, so index 1 of
		// ResourcesText is the second such control; ElementAt throws if fewer match, failing the
		// test.
		return GUI.Controls.Where(c => c.Style == style).ElementAt(n).Text;
	}

	/// <summary>
	/// Each row gives the player's pick, the opponent's pick, the map mode and the expected
	/// mothership name prefixes; the SCRAMBLE row's empty prefixes leave only "Mothership" to
	/// match.
	/// </summary>
	[Theory]
	[InlineData("ALLIANCE", "CYBORGS#2", "CLOSE", "Alliance", "Pirate")]
	[InlineData("CYBORGS", "EXILES#2", "CLASSIC", "Pirate", "Exile")]
	[InlineData("EXILES", "ALLIANCE#2", "RESOURCES", "Exile", "Alliance")]
	[InlineData("SCRAMBLE", "SCRAMBLE#2", "CLASSIC", "", "")]
	public void EveryModeAndPairingSetsUpBothSides(string mine, string theirs, string mode, string myShips, string theirShips)
	{
		using (Game game = Start(false, mine, theirs, mode))
		{
			PlayerScript p1 = Main.player1, p2 = Main.player2;
			Assert.Contains(myShips + "Mothership", p1.mothership.name, StringComparison.OrdinalIgnoreCase);
			Assert.Contains(theirShips + "Mothership", p2.mothership.name, StringComparison.OrdinalIgnoreCase);
			Assert.True(p2.automated && !p1.automated);
			// For non-SCRAMBLE rows this only requires that the two players are not both crazy.
			Assert.Equal(mine == "SCRAMBLE", p1.crazy && p2.crazy);
			Assert.Equal(mode == "CLOSE", Main.CloseQuarters);
			Assert.Equal(mode == "RESOURCES", Main.DistanceMode);
			Assert.Equal(mode == "RESOURCES" ? 25 : 10, p1.minerLimit);
			Assert.Equal(mode == "RESOURCES" ? 10 : 5, p1.nodes.Length);
			float distance = p2.mothership.transform.position.x - p1.mothership.transform.position.x;
			// CLOSE halves the gap between motherships from 300 to 150, compared to one decimal
			// place.
			Assert.Equal(mode == "CLOSE" ? 150 : 300, distance, 1);
		}
	}

	[Fact]
	public void HudShowsResourcesClockMinimapAndBuildBarWithPrices()
	{
		using (Game game = Start(true))
		{
			Assert.Equal("0", Text("ResourcesText", 0));
			Assert.Equal(((int)Main.player1.metal).ToString(), Text("ResourcesText", 1));
			Assert.Equal(((int)Main.player1.energy).ToString(), Text("ResourcesText", 2));
			// The last counter must read "00 0" and one digit after the start wait.
			Assert.Matches(@"^00 0\d$", Text("ResourcesText", 3));
			Assert.Contains(GUI.Controls, c => c.Style == "Minimap");
			Assert.Contains(GUI.Controls, c => c.Texture == "fist-62");
			Assert.Contains(GUI.Controls, c => c.Texture == "mmEnemy");
			Assert.True(game.Enabled("AllianceMiner") && game.Enabled("AllianceFighter"));
			Assert.True(game.Shows("10") && game.Shows("25"));
			// Energy prices must appear in exactly this on-screen order.
			Assert.Equal(new[] { "30", "45", "60" }, GUI.Controls.Where(c => c.Style == "EnergyCost").Select(c => c.Text).ToArray());
			Assert.False(game.Enabled("AllianceBomberBW"));
		}
	}

	[Fact]
	public void MinersAndFightersAreBuiltByButtonAndHotkeyWithPriceCooldownAndLimit()
	{
		using (Game game = Start(true))
		{
			PlayerScript me = Main.player1;
			float metal = me.metal;
			game.Click("AllianceMiner");
			Assert.Equal(1, me.minerCount);
			// Precision 0 compares after rounding to whole numbers, so one miner must cost 10
			// metal.
			Assert.Equal(metal - 10, me.metal, 0);
			game.Key(KeyCode.Alpha1);
			// A press straight after a build must not add a second miner.
			Assert.Equal(1, me.minerCount);
			// Metal is set by hand so that price does not decide whether the fighter builds below
			// succeed.
			me.metal = 100;
			game.Wait(1);
			game.Key(KeyCode.Alpha2);
			Assert.Equal(1, me.fighterCount);
			Assert.Contains(me.ships.Values, s => s is FighterScript);
			game.Wait(2);
			game.Click("AllianceFighter");
			Assert.Equal(2, me.fighterCount);
			me.metal = 1000;
			for (int i = 0; i < 12; i++)
			{
				game.Key(KeyCode.Alpha1);
				game.Wait(1);
			}
			// With 1000 metal, twelve presses one step apart would make 13 miners without a cap,
			// so 10 shows the miner limit of a non-RESOURCES map.
			Assert.Equal(10, me.minerCount);
		}
	}

	[Fact]
	public void MinersBringMetalHomeBeyondTheIncome()
	{
		using (Game game = Start(true))
		{
			PlayerScript me = Main.player1;
			game.Click("AllianceMiner");
			float start = me.metal, time = Time.time;
			game.Wait(30);
			float income = me.autoMetal * (Time.time - time);
			// Gain over 30 must cover passive income (autoMetal times elapsed Time.time) plus one
			// metalStack, so at least one load has been brought home.
			Assert.True(me.metal - start >= income + me.metalStack, me.metal + " from " + start);
		}
	}

	[Fact]
	public void ResearchBuysAPlanAndUpgradesRaiseRanksUpToTheCap()
	{
		using (Game game = Start(true))
		{
			PlayerScript me = Main.player1;
			me.metal = 1000;
			game.Key(KeyCode.R);
			game.Wait(1);
			Assert.True(game.Shows("Artillery"));
			game.Click("PURCHASE");
			// The plan costs 25: 1000 becomes 975.
			Assert.Equal(975, me.metal, 0);
			game.Wait(1);
			Assert.Contains(GUI.Controls, c => c.Text.EndsWith("%"));
			game.Wait(10);
			Assert.True(me.plans[(int)PlayerScript.skill.Bomber]);
			Assert.Contains("Artillery research complete.", Main.ResearchComplete.text);
			me.metal = 1000;
			game.Click("ResearchTierButton");
			// A tier upgrade costs 40: 1000 becomes 960.
			Assert.Equal(960, me.metal, 0);
			game.Wait(18);
			Assert.Equal(2, me.GetRank(PlayerScript.skill.Fighter));
			Assert.Contains("upgrade complete", Main.ResearchComplete.text);
			game.Click("ResearchTierButtonBlue");
			game.Wait(18);
			Assert.Equal(2, me.GetRank(PlayerScript.skill.Fighter, true));
			// Forcing the rank to RANK_CAP must make CanUpgrade false and, a moment later, switch
			// the button to its Off style.
			me.ranks[(int)PlayerScript.skill.Fighter] = PlayerScript.RANK_CAP;
			Assert.False(me.CanUpgrade(PlayerScript.skill.Fighter));
			game.Wait(0.1f);
			Assert.Contains(GUI.Controls, c => c.Style == "ResearchTierButtonOff");
		}
	}

	[Fact]
	public void ComputerBuildsResearchesAttacksAndCastsItsAbilities()
	{
		using (Game game = Start(true, "CYBORGS#2"))
		{
			PlayerScript bot = Main.player2;
			// High Voltage, its cheapest ability and a friendly one, goes on its own ships as soon as it has the energy.
			bool spent = false, berserk = false;
			for (int i = 0; i < 120; i++)
			{
				float energy = bot.energy;
				game.Wait(1);
				// Both flags latch, so a drop in energy or a berserk effect seen at any one step
				// counts even if it is over by the end.
				spent |= bot.energy < energy;
				// Entries in ships can be null, so they are skipped before isBerserked is called.
				berserk |= bot.ships.Values.Any(s => s != null && s.isBerserked());
			}
			Assert.True(spent && berserk && bot.frenzyCount > 0, spent + " " + berserk);
			Assert.True(bot.minerCount > 0);
			// The mothership is excluded, so it cannot meet this check on its own.
			Assert.True(bot.shipsLost > 0 || bot.ships.Values.Any(s => s is BattleshipScript && !(s is MothershipScript)));
			Assert.True(bot.plans.Count(p => p) > 3);
			Assert.True(Main.player1.mothership.currentHealth < Main.player1.mothership.maxHealth);
		}
	}

	[Fact]
	public void FightersAndMothershipsFightWithDamageDeathsAndBounty()
	{
		using (Game game = Start(true))
		{
			PlayerScript me = Main.player1;
			float energy = me.energy, time = Time.time;
			int kills = me.shipsKilled;
			bool hurt = false, bars = false, blasts = false;
			// Up to 180 steps, ending early once three new kills and one loss are seen; 25 metal a
			// step keeps paying for Alpha2 fighters.
			for (int i = 0; i < 180 && !(me.shipsKilled >= kills + 3 && hurt); i++)
			{
				me.metal += 25;
				game.Key(KeyCode.Alpha2);
				game.Wait(1);
				hurt |= me.shipsLost > 0;
				bars |= GUI.Controls.Any(c => c.Texture == "health-orange");
				blasts |= GameObject.Find("Explosion(Clone)") != null || GameObject.Find("OnHitSparkles(Clone)") != null;
			}
			Assert.True(me.shipsKilled >= kills + 3, "kills " + (me.shipsKilled - kills));
			Assert.True(hurt && bars && blasts, hurt + " " + bars + " " + blasts);
			float income = me.autoEnergy * (Time.time - time);
			// Energy gain must cover autoEnergy income plus a bounty of 4, less 0.1 slack for
			// float error; with autoEnergy 1 over 60, the gain must be at least 63.9.
			Assert.True(me.energy - energy >= income + 4 - 0.1f, "the bounty of a kill");
		}
	}

	[Fact]
	public void DropsAreCollectedByClickingThem()
	{
		using (Game game = Start(true))
		{
			PlayerScript me = Main.player1;
			DropScript drop = null;
			// Fighters hold the enemy off while their kills drop pickups.
			for (int i = 0; i < 240 && drop == null; i++)
			{
				game.Key(KeyCode.Alpha2);
				game.Wait(1);
				// Only non-null drops carrying some metal or energy count.
				drop = me.drops.OfType<DropScript>().FirstOrDefault(d => d != null && d.metalBonus + d.energyBonus > 0);
			}
			Assert.NotNull(drop);
			// The camera is centred on the drop first so its world position maps to a point on
			// screen for the click.
			Main.mainCamera.GetComponent<CameraDrag>().moveTo(drop.transform.position);
			game.Wait(0.2f);
			Vector3 at = Camera.main.WorldToScreenPoint(drop.transform.position);
			float metal = me.metal, energy = me.energy;
			Input.MoveMouse(at.x, at.y);
			Input.Mouse(0, true);
			Input.Mouse(0, false);
			game.Wait(0.1f);
			Assert.True(drop == null);
			// The variable still refers to the collected drop, so its bonuses can still be read
			// for the totals check.
			Assert.True(me.metal >= metal + drop.metalBonus && me.energy >= energy + drop.energyBonus);
		}
	}

	[Fact]
	public void CameraMovesByDragKeysAndMinimapWithinItsLimits()
	{
		using (Game game = Start(true))
		{
			Transform camera = Camera.main.transform;
			float x = camera.position.x;
			Input.MoveMouse(640, 400);
			Input.Mouse(0, true);
			game.Wait(0.1f);
			Input.MoveMouse(440, 400);
			game.Wait(0.1f);
			Input.Mouse(0, false);
			game.Wait(0.1f);
			// Dragging the mouse 200 pixels left must move the camera right by more than 10.
			Assert.True(camera.position.x > x + 10);
			x = camera.position.x;
			game.Key(KeyCode.A);
			Assert.True(camera.position.x < x);
			x = camera.position.x;
			game.Key(KeyCode.D);
			Assert.True(camera.position.x > x);
			// A press near the bottom edge, 200 pixels right of centre, puts the camera at x 150;
			// dragging 300 pixels left brings it to -100, a change of 250.
			Input.MoveMouse(640 + 200, 800 - 40);
			Input.Mouse(0, true);
			game.Wait(0.1f);
			Assert.Equal(150, camera.position.x, 0);
			Input.MoveMouse(640 - 100, 800 - 40);
			game.Wait(0.1f);
			Input.Mouse(0, false);
			game.Wait(0.1f);
			Assert.Equal(-100, camera.position.x, 0);
		}
	}

	[Fact]
	public void MenuPausesShowsHelpAndSettingsAndKeysOpenAndCloseWindows()
	{
		using (Game game = Start(true))
		{
			game.Wait(3);
			game.Click("MENU");
			game.Click("PAUSE");
			Assert.Equal(0, Time.timeScale);
			game.Click("UNPAUSE");
			Assert.True(Time.timeScale > 0);
			game.Click("HELP");
			game.Wait(1);
			game.Click("CYBORGS");
			Assert.Contains(GUI.Controls, c => c.Style == "PirateMiner");
			game.Key(KeyCode.Escape);
			game.Key(KeyCode.Escape);
			game.Wait(1);
			Assert.True(game.Enabled("SETTINGS"));
			game.Click("SETTINGS");
			game.Wait(1);
			Assert.True(game.Shows("SFX VOLUME"));
			game.Key(KeyCode.Escape);
			game.Key(KeyCode.Escape);
			game.Wait(1);
			// Two Escapes from settings must leave SETTINGS disabled.
			Assert.False(game.Enabled("SETTINGS"));
			game.Key(KeyCode.R);
			game.Wait(1);
			Assert.True(game.Shows("Artillery"));
			game.Key(KeyCode.Escape);
			game.Key(KeyCode.Escape);
			game.Wait(1);
			game.Click("QUIT");
			game.Wait(1);
			Assert.Equal("testMenu", Engine.CurrentScene);
		}
	}

	[Fact]
	public void DefeatAndVictoryEndOnTheScoreScreenAwardPartsAndReturnToTheMenu()
	{
		using (Game game = Start(true))
		{
			// With no input the demo match runs until the score screen, for at most 400 steps, and
			// must end in defeat.
			for (int i = 0; i < 400 && !Main.scoreScreen; i++)
			{
				game.Wait(1);
			}
			game.Wait(20);
			Assert.True(game.Shows("DEFEAT") && game.Shows("SHIPS KILLED"));
			// A defeat awards no parts.
			Assert.Equal(0, PlayerStats.getParts());
			game.Click("EXIT TO MENU");
			game.Wait(1);
			Assert.Equal("testMenu", Engine.CurrentScene);
		}
		using (Game game = Start(true))
		{
			// Won by play on EASY: Artillery researched, built and upgraded.
			game.Play(() => Main.scoreScreen, 1500, new[] { KeyCode.Alpha3 }, new[] { PlayerScript.skill.Bomber });
			game.Wait(20);
			Assert.True(game.Shows("VICTORY"));
			Assert.True(game.Shows("RESEARCH") && game.Shows("SCORE"));
			Game.Reload();
			// Parts are read after Game.Reload, so the victory's award of 2 must still be there
			// after the reload.
			Assert.Equal(2, PlayerStats.getParts());
			game.Click("EXIT TO MENU");
			game.Wait(1);
			Assert.Equal("testMenu", Engine.CurrentScene);
		}
	}
}
