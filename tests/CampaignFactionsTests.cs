using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The Cyborg and Exile campaigns, played from the menu as a player would. Every Cyborg and Exile mission is behind
/// the demo, so each test turns the trial off with its own call and saves the progress its card needs. Tests give
/// metal (or energy income) only to skip waiting for the economy.
/// </summary>
public class CampaignFactionsTests
{
	static readonly KeyCode[] Army = { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Alpha7 };

	static MainScript Main
	{
		get { return GameObject.Find("MainScript").GetComponent<MainScript>(); }
	}

	static PlayerScript Me
	{
		get { return Main.player1; }
	}

	static int[] Objectives
	{
		get { return GameObject.Find("ObjectivePrefab(Clone)").GetComponent<ObjectiveScript>().statuses; }
	}

	static string[] Cards
	{
		get { return GUI.Controls.Where(c => c.Style.StartsWith("MissionStatus")).Select(c => c.Text).ToArray(); }
	}

	/// <summary>Saves progress up to card n of the page (its earlier cards won), opens the page from CAMPAIGN, starts card n and
	/// checks its intro box, which keeps both sides idle until it is clicked away.</summary>
	static Game Start(string page, int n, string title)
	{
		Game game = new Game();
		DemoMode.isDemoMode = false;
		bool exiles = page == "EXILES";
		for (int i = 0; i < 7; i++)
		{
			PlayerStats.addAllianceProgress();
		}
		for (int i = 0; i < (exiles ? 7 : n); i++)
		{
			PlayerStats.addCyborgProgress();
		}
		for (int i = 0; i < (exiles ? n : 0); i++)
		{
			PlayerStats.addExileProgress();
		}
		PlayerStats.SaveProgress();
		Game.Reload();
		game.Boot();
		game.Click("CAMPAIGN");
		game.Click(page);
		// Exile progress is capped at 7, so the menu shows the last Exile card complete once it is reached.
		Assert.Equal(exiles && n == 7 ? "COMPLETE" : "UNLOCKED", Cards[n]);
		Assert.All(Cards.Skip(n + 1), s => Assert.Equal("LOCKED", s));
		for (int i = 0; i < n; i++)
		{
			game.Click("MissionScroll#2");
		}
		game.Click("START GAME");
		game.Wait(4);
		Assert.Equal("Scenario-" + (exiles ? "Exiles-" : "Pirates-") + n, Engine.CurrentScene);
		Assert.Contains(GUI.Controls, c => c.Style == "TextWindowTitle" && c.Text == title.ToUpper());
		Assert.True(Me.idle && Main.player2.idle);
		Assert.Equal(exiles, Me.exile);
		Assert.Equal(!exiles, Me.pirate);
		game.Click("TextWindow");
		game.Wait(3);
		Assert.False(Me.idle);
		return game;
	}

	/// <summary>Presses the given hotkeys every two seconds (build what the metal allows) until done or the time is up.</summary>
	static void Play(Game game, Func<bool> done, float seconds, params KeyCode[] keys)
	{
		for (float t = 0; t < seconds && !done() && Me.mothership != null; t += 2)
		{
			foreach (KeyCode key in keys)
			{
				game.Key(key);
			}
			game.Wait(2 - keys.Length * 3 * Engine.FrameTime);
		}
	}

	/// <summary>What a failed check prints: the clock, both motherships and the objective lines.</summary>
	static string Situation()
	{
		Func<PlayerScript, string> hp = p => p.mothership ? ((int)p.mothership.currentHealth).ToString() : "destroyed";
		return Time.timeSinceLevelLoad + "s, motherships " + hp(Me) + " / " + hp(Main.player2) + ", objectives " + string.Join(",", Objectives) + "\n" + string.Join("\n", GUI.Dump().Split('\n').Where(l => l.StartsWith("  text")).Distinct());
	}

	static bool FirstObjectiveMet()
	{
		return Objectives[0] == 2;
	}

	/// <summary>Buys the one plan on offer in the research window.</summary>
	static void Research(Game game)
	{
		game.Click("RESEARCH");
		game.Wait(1);
		game.Click("PURCHASE");
		game.Click("RESEARCH");
	}

	/// <summary>Clicks the minimap to move the camera over world x, selects the ability and clicks the middle of the field.</summary>
	static void CastAt(Game game, KeyCode ability, float x)
	{
		Press(game, x + UnityEngine.Screen.width / 2, UnityEngine.Screen.height - 50);
		game.Wait(1);
		game.Key(ability);
		Press(game, UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);
	}

	static void Press(Game game, float x, float y)
	{
		Input.MoveMouse(x, y);
		Input.Mouse(0, true);
		game.Wait(0.1f);
		Input.Mouse(0, false);
		game.Wait(0.1f);
	}

	/// <summary>Builds an army until the enemy mothership falls, then checks the score screen of the won mission.</summary>
	static void Win(Game game)
	{
		Me.metal += 3000;
		Play(game, () => Main.player2.mothership == null, 400, Army);
		game.Wait(8);
		Assert.True(game.Shows("VICTORY"));
		Assert.All(Objectives, s => Assert.Equal(2, s));
		Assert.True(game.Enabled("CONTINUE") && game.Enabled("EXIT TO MENU"));
	}

	[Theory]
	[InlineData(0, "All Hands on Deck")]
	[InlineData(1, "Unbridled Aggression")]
	[InlineData(2, "Dire Consequences")]
	[InlineData(3, "Preparations")]
	[InlineData(4, "The Ole Switcheroo")]
	[InlineData(5, "Worth the Wait")]
	[InlineData(7, "Close Quarters")]
	public void CyborgMissionStartsFromItsCardAndMeetsItsFirstObjective(int n, string title)
	{
		using (Game game = Start("CYBORGS", n, title))
		{
			switch (n)
			{
			case 0:
				// The mothership starts at a tenth of its health, and miners repair it instead of mining.
				Assert.Equal(0.1f, Me.mothership.currentHealth / Me.mothership.maxHealth, 2);
				Me.metal += 300;
				Play(game, FirstObjectiveMet, 300, KeyCode.Alpha1, KeyCode.Alpha2);
				Assert.True(Me.OwnsSkill(PlayerScript.skill.Fighter) && !Me.minersHeal && !Me.disableResearch, Situation());
				game.Wait(1);
				Assert.Contains("text \"Collect ", game.Screen);
				break;
			case 1:
				Me.metal += 250;
				Research(game);
				Play(game, FirstObjectiveMet, 200, KeyCode.Alpha5);
				Assert.True(Me.sapCount >= 5 && Me.OwnsSkill(PlayerScript.skill.Ability1), Situation());
				break;
			case 2:
				Me.metal += 200;
				Research(game);
				Play(game, FirstObjectiveMet, 100, KeyCode.Alpha1, KeyCode.Alpha4);
				Assert.True(Me.medicCount >= 3 && Me.OwnsSkill(PlayerScript.skill.Ability2), Situation());
				break;
			case 3:
				Me.autoEnergy *= 20;
				Play(game, FirstObjectiveMet, 200, KeyCode.Alpha1, KeyCode.Alpha2);
				Assert.True(Me.OwnsSkill(PlayerScript.skill.Aoe) && Me.energy > 1600, Situation());
				break;
			case 4:
				// Holds a small fleet at home until the Frigates come at 3:00.
				Me.metal += 400;
				for (int i = 0; i < 130 && !FirstObjectiveMet(); i++)
				{
					game.Key(Me.ships.Values.Count(s => s != null && !(s is MinerScript)) < 6 ? KeyCode.Alpha2 : KeyCode.Alpha1);
					game.Wait(2);
				}
				Assert.True(Main.player2.frigate != null && Me.OwnsSkill(PlayerScript.skill.Ability3), Situation());
				break;
			case 5:
				Me.metal += 1000;
				Play(game, FirstObjectiveMet, 300, KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4);
				Assert.True(Me.shipsKilled >= 20 && Me.IsSkillEnabled(PlayerScript.skill.Big), Situation());
				break;
			case 7:
				Assert.True(Main.CloseQuarters);
				Win(game);
				break;
			}
			Assert.True(FirstObjectiveMet(), Situation());
			Assert.Equal(n == 7, Main.player2.mothership == null);
			Assert.Empty(Engine.Errors);
		}
	}

	[Theory]
	[InlineData(0, "New Beginnings")]
	[InlineData(1, "Blitzkrieg")]
	[InlineData(2, "Out of the Frying Pan")]
	[InlineData(3, "Race Against Time")]
	[InlineData(4, "The Aftermath")]
	[InlineData(5, "Impending Doom")]
	[InlineData(7, "Battle Royale")]
	public void ExileMissionStartsFromItsCardAndMeetsItsFirstObjective(int n, string title)
	{
		using (Game game = Start("EXILES", n, title))
		{
			switch (n)
			{
			case 0:
				Play(game, FirstObjectiveMet, 120, KeyCode.Alpha1, KeyCode.Alpha2);
				Assert.True(Me.fighterCount >= 3 && Me.IsSkillEnabled(PlayerScript.skill.Bomber), Situation());
				break;
			case 1:
				// The Cyborgs start with sappers only; the script opens their roster after two minutes.
				Assert.False(Main.player2.OwnsSkill(PlayerScript.skill.Fighter) || Main.player2.OwnsSkill(PlayerScript.skill.Bomber));
				Me.metal += 500;
				Play(game, FirstObjectiveMet, 160, KeyCode.Alpha1, KeyCode.Alpha2);
				Assert.True(Time.timeSinceLevelLoad >= 120 && Me.IsSkillEnabled(PlayerScript.skill.DefensiveSupport), Situation());
				Assert.True(Main.player2.OwnsSkill(PlayerScript.skill.Fighter), Situation());
				break;
			case 2:
				Me.metal += 500;
				Research(game);
				Play(game, FirstObjectiveMet, 200, KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha5);
				Assert.True(Me.empCount >= 10 && Me.OwnsSkill(PlayerScript.skill.Ability2), Situation());
				break;
			case 3:
				Assert.Equal(6, Main.player2.turrets.Count);
				Me.metal += 500;
				Research(game);
				Play(game, FirstObjectiveMet, 100, KeyCode.Alpha1, KeyCode.Alpha6);
				Assert.True(Me.aoeCount >= 3, Situation());
				break;
			case 4:
				Me.metal += 1000;
				Me.autoEnergy = 20;
				for (int i = 0; i < 20 && !FirstObjectiveMet(); i++)
				{
					Play(game, () => false, 6, KeyCode.Alpha1, KeyCode.Alpha2);
					float[] enemies = Main.player2.ships.Values.Where(s => s != null && !(s is MinerScript)).Select(s => s.transform.position.x).OrderBy(x => x).ToArray();
					if (enemies.Length > 0)
					{
						CastAt(game, KeyCode.E, enemies[enemies.Length / 2]);
					}
				}
				Assert.True(Me.numBurned() >= 7, Situation());
				break;
			case 5:
				Assert.NotNull(GameObject.Find("PirateDestroyer(Player2)"));
				Me.metal += 500;
				Play(game, () => Me.IsSkillEnabled(PlayerScript.skill.Big), 40, KeyCode.Alpha1);
				Research(game);
				Play(game, FirstObjectiveMet, 100, KeyCode.Alpha1, KeyCode.Alpha7);
				Assert.True(Me.hasCreatedStarship, Situation());
				break;
			case 7:
				Assert.True(Main.DistanceMode && Me.minerLimit == 25, Situation());
				Win(game);
				break;
			}
			Assert.True(FirstObjectiveMet(), Situation());
			Assert.Equal(n == 7, Main.player2.mothership == null);
			Assert.Empty(Engine.Errors);
		}
	}

	[Theory]
	[InlineData("CYBORGS", "A Rock and a Hard Place")]
	[InlineData("EXILES", "Not on My Watch")]
	public void MissionSixWonRecordsProgressHighscoreAndPartsAndContinueOpensTheLastCard(string page, string title)
	{
		using (Game game = Start(page, 6, title))
		{
			bool exiles = page == "EXILES";
			ShipScript.Faction faction = exiles ? ShipScript.Faction.EXILES : ShipScript.Faction.PIRATES;
			// Cyborgs defend the Prime XIV from the rogue Cyborgs; Exiles win before the enemy harvests 1500 Zenith.
			GameObject prime = GameObject.Find("DummyMothershipPrefab(Clone)");
			Assert.Equal(!exiles, prime != null);
			Win(game);
			Assert.Equal(!exiles, prime != null);
			Assert.True(Main.player2.zenithMetal < 1500);
			Assert.DoesNotContain("Failed", game.Screen);
			int score = Mathf.RoundToInt(Main.scoreFinal);
			Assert.True(score > 0);
			Game.Reload();
			Assert.Equal(7, exiles ? PlayerStats.getExileProgress() : PlayerStats.getCyborgProgress());
			Assert.Equal(score, PlayerStats.getScore(faction, 6));
			Assert.Equal(3, PlayerStats.getParts());

			game.Click("CONTINUE");
			game.Wait(3);
			Assert.Equal("testMenu", Engine.CurrentScene);
			game.Click(page);
			Assert.Equal("COMPLETE", Cards[6]);
			Assert.Equal(exiles ? "COMPLETE" : "UNLOCKED", Cards[7]);
			Assert.True(game.Shows("HIGHSCORE   " + score));
			Assert.Contains(GUI.Controls, c => c.Style == "ResourcesText" && c.Text == "3");
			for (int i = 0; i < 7; i++)
			{
				game.Click("MissionScroll#2");
			}
			Assert.True(game.Enabled("START GAME"));
			Assert.Empty(Engine.Errors);
		}
	}
}
