using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The Cyborg and Exile campaigns, played from the menu as a player would. Every Cyborg and Exile mission is behind
/// the demo, so each test turns the trial off with its own call and saves the progress its card needs. Everything
/// else is play: keys, clicks and waits (Game.Play), with no metal, energy or health given.
/// </summary>
public class CampaignFactionsTests
{
	static readonly KeyCode[] Fleet = { KeyCode.Alpha2, KeyCode.Alpha3 };
	static readonly PlayerScript.skill[] Ranks = { PlayerScript.skill.Fighter, PlayerScript.skill.Bomber };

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

	/// <summary>Clicks the minimap to move the camera over the spot, selects the ability and clicks the spot.</summary>
	static void CastAt(Game game, KeyCode ability, Vector3 spot)
	{
		Press(game, spot.x + UnityEngine.Screen.width / 2, UnityEngine.Screen.height - 50);
		game.Key(ability);
		Vector3 at = Camera.main.WorldToScreenPoint(spot);
		Press(game, at.x, at.y);
	}

	static void Press(Game game, float x, float y)
	{
		Input.MoveMouse(x, y);
		Input.Mouse(0, true);
		game.Wait(0.1f);
		Input.Mouse(0, false);
		game.Wait(0.1f);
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
				game.Play(FirstObjectiveMet, 300, Fleet, Ranks);
				Assert.True(Me.OwnsSkill(PlayerScript.skill.Fighter) && !Me.minersHeal && !Me.disableResearch, Situation());
				game.Wait(1);
				Assert.Contains("text \"Collect ", game.Screen);
				break;
			case 1:
				game.Play(FirstObjectiveMet, 300, new[] { KeyCode.Alpha5 }, Ranks);
				Assert.True(Me.sapCount >= 5 && Me.OwnsSkill(PlayerScript.skill.Ability1), Situation());
				break;
			case 2:
				game.Play(FirstObjectiveMet, 300, new[] { KeyCode.Alpha4, KeyCode.Alpha2 }, Ranks);
				Assert.True(Me.medicCount >= 3 && Me.OwnsSkill(PlayerScript.skill.Ability2), Situation());
				break;
			case 3:
				// The energy is stored, not spent: at 1200 the enemy's mothership is weakened, at 1600 the objective is met.
				Assert.Equal(12000, Main.player2.mothership.maxHealth);
				game.Play(() => Me.energy >= 1200, 1200, Fleet, Ranks);
				Assert.True(Me.OwnsSkill(PlayerScript.skill.Aoe) && Main.player2.mothership.maxHealth == 3000, Situation());
				game.Play(FirstObjectiveMet, 400, Fleet, Ranks);
				break;
			case 4:
				// The Frigates come at 3:00; Assimilate opens once the camera has shown them.
				game.Play(FirstObjectiveMet, 300, Fleet, Ranks);
				Assert.True(Main.player2.frigate != null && Time.timeSinceLevelLoad >= 180 && Me.OwnsSkill(PlayerScript.skill.Ability3), Situation());
				// A stolen Frigate counts as its thief's ship, and no longer as the Exiles'.
				game.Play(() => Objectives[1] == 2, 60, Fleet, Ranks, () =>
				{
					ShipScript frigate = Main.player2.ships.Values.FirstOrDefault(s => s.skill == PlayerScript.skill.Big);
					if (frigate != null && !Me.OnCooldown(2) && Me.energy >= Me.GetSpellCost(PlayerScript.skill.Ability3))
					{
						CastAt(game, KeyCode.E, frigate.transform.position);
					}
				});
				Func<PlayerScript, int> frigates = p => p.ships.Values.Count(s => s.skill == PlayerScript.skill.Big);
				Assert.True(frigates(Me) > 0 && Me.shipCount[(int)PlayerScript.skill.Big] == frigates(Me), Situation());
				Assert.Equal(frigates(Main.player2), Main.player2.shipCount[(int)PlayerScript.skill.Big]);
				break;
			case 5:
				game.Play(FirstObjectiveMet, 600, Fleet, Ranks);
				Assert.True(Me.shipsKilled >= 20 && Me.IsSkillEnabled(PlayerScript.skill.Big), Situation());
				break;
			case 7:
				// Close quarters: the match is the whole mission.
				Assert.True(Main.CloseQuarters && Main.player2.mothership.weapon.range == 84);
				game.Wait(1);
				Assert.Contains("text \"Upgrades unlocked, command your forces to victory!\"", game.Screen);
				break;
			}
			Assert.True(n == 7 || FirstObjectiveMet(), Situation());
			Assert.Empty(Engine.Errors);
		}
	}

	[Theory]
	[InlineData(0, "New Beginnings")]
	[InlineData(1, "Blitzkrieg")]
	[InlineData(2, "Out of the Frying Pan")]
	[InlineData(3, "Race Against Time")]
	[InlineData(4, "The Aftermath")]
	[InlineData(7, "Battle Royale")]
	public void ExileMissionStartsFromItsCardAndMeetsItsFirstObjective(int n, string title)
	{
		using (Game game = Start("EXILES", n, title))
		{
			switch (n)
			{
			case 0:
				game.Play(FirstObjectiveMet, 120, new[] { KeyCode.Alpha2 }, Ranks);
				Assert.True(Me.fighterCount >= 3 && Me.IsSkillEnabled(PlayerScript.skill.Bomber), Situation());
				break;
			case 1:
				// The Cyborgs start with sappers only; the script opens their roster after two minutes.
				Assert.False(Main.player2.OwnsSkill(PlayerScript.skill.Fighter) || Main.player2.OwnsSkill(PlayerScript.skill.Bomber));
				game.Play(FirstObjectiveMet, 160, new[] { KeyCode.Alpha2 }, Ranks);
				Assert.True(Time.timeSinceLevelLoad >= 120 && Me.IsSkillEnabled(PlayerScript.skill.DefensiveSupport), Situation());
				Assert.True(Main.player2.OwnsSkill(PlayerScript.skill.Fighter), Situation());
				break;
			case 2:
				game.Play(FirstObjectiveMet, 300, new[] { KeyCode.Alpha5, KeyCode.Alpha2 }, Ranks);
				Assert.True(Me.empCount >= 10 && Me.OwnsSkill(PlayerScript.skill.Ability2), Situation());
				break;
			case 3:
				Assert.Equal(6, Main.player2.turrets.Count);
				game.Play(FirstObjectiveMet, 300, new[] { KeyCode.Alpha6, KeyCode.Alpha2 }, Ranks);
				Assert.True(Me.aoeCount >= 3, Situation());
				break;
			case 4:
				// Bogeys hold the line while Napalm's wall is cast across each knot of two enemy ships or more.
				game.Play(FirstObjectiveMet, 600, new[] { KeyCode.Alpha2 }, Ranks, () =>
				{
					float[] enemies = Main.player2.ships.Values.Where(s => !(s is MinerScript) && !(s is MothershipScript)).Select(s => s.transform.position.x).ToArray();
					float knot = enemies.OrderByDescending(x => enemies.Count(e => Mathf.Abs(e - x) < 8)).FirstOrDefault();
					if (enemies.Count(e => Mathf.Abs(e - knot) < 8) >= 2 && Me.energy >= Me.GetSpellCost(PlayerScript.skill.Ability3))
					{
						CastAt(game, KeyCode.E, new Vector3(knot, 0, 0));
					}
				});
				Assert.True(Me.numBurned() >= 7, Situation());
				break;
			case 7:
				Assert.True(Main.DistanceMode && Me.minerLimit == 25, Situation());
				game.Wait(1);
				Assert.Contains("text \"Destroy the enemy mothership!\"", game.Screen);
				break;
			}
			Assert.True(n == 7 || FirstObjectiveMet(), Situation());
			Assert.Empty(Engine.Errors);
		}
	}

	/// <summary>Plays the mission to its end with the given fleet, upgrading its ships, and checks the won score screen.</summary>
	static void Win(Game game, KeyCode[] fleet, PlayerScript.skill[] ranks)
	{
		game.Play(() => Main.player2.mothership == null, 1500, fleet, ranks);
		Assert.All(Objectives, s => Assert.Equal(2, s));
		// The score is tallied before the buttons open.
		for (int i = 0; i < 60 && !game.Enabled("CONTINUE"); i++)
		{
			game.Wait(1);
		}
		Assert.True(game.Shows("VICTORY"), Situation());
		Assert.True(game.Enabled("CONTINUE") && game.Enabled("EXIT TO MENU"));
	}

	[Fact]
	public void TheCyborgCampaignIsWonByPlayAndContinueOpensItsLastCard()
	{
		using (Game game = Start("CYBORGS", 6, "A Rock and a Hard Place"))
		{
			// The Prime XIV is defended from the rogue Cyborgs' sappers while the fleet wins the match.
			MothershipScript prime = GameObject.Find("DummyMothershipPrefab(Clone)").GetComponent<MothershipScript>();
			Win(game, Fleet, Ranks);
			Assert.True(prime != null);
			Assert.DoesNotContain("Failed", game.Screen);
			game.Click("CONTINUE");
			game.Wait(3);
			Assert.Equal("testMenu", Engine.CurrentScene);
			game.Click("CYBORGS");
			Assert.Equal(new[] { "COMPLETE", "UNLOCKED" }, Cards.Skip(6));
			for (int i = 0; i < 7; i++)
			{
				game.Click("MissionScroll#2");
			}
			Assert.True(game.Enabled("START GAME"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void ExileMissionFiveEndsWithTheDestroyerVanquishedThenTheMothership()
	{
		using (Game game = Start("EXILES", 5, "Impending Doom"))
		{
			Assert.NotNull(GameObject.Find("PirateDestroyer(Player2)"));
			// Frigates, researched once the plan opens at 0:20, take on the Destroyer.
			KeyCode[] fleet = { KeyCode.Alpha7, KeyCode.Alpha3, KeyCode.Alpha2 };
			game.Play(() => Objectives[2] == 2, 900, fleet, new[] { PlayerScript.skill.Big, PlayerScript.skill.Bomber });
			Assert.True(Me.hasCreatedStarship && Me.hasKilledDestroyer && Main.player2.mothership != null, Situation());
			Win(game, fleet, new[] { PlayerScript.skill.Big, PlayerScript.skill.Bomber });
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void ExileMissionSixIsWonBeforeTheZenithHarvestOrElseTheEnemyIsToldToFinishIt()
	{
		using (Game game = Start("EXILES", 6, "Not on My Watch"))
		{
			// The fleet crosses the Zenith asteroid on its way and shoots down the drones that harvest it.
			Win(game, Fleet, Ranks);
			Assert.True(Main.player2.zenithMetal < 1500);
			Assert.DoesNotContain("Prepare to die.", game.Screen);
			game.Click("CONTINUE");
			game.Wait(3);
			game.Click("EXILES");
			// Exile progress is capped at 7, so the last card reads complete once the sixth is won.
			Assert.Equal(new[] { "COMPLETE", "COMPLETE" }, Cards.Skip(6));
		}
		using (Game game = Start("EXILES", 6, "Not on My Watch"))
		{
			// Left alone, the drones bring in 1500 Zenith within a few minutes.
			game.Play(() => Main.player2.zenithMetal >= 1500, 400, new[] { KeyCode.Alpha1 }, Ranks);
			game.Wait(1);
			Assert.Contains("text \"Prepare to die.\"", game.Screen);
			Assert.True(Main.player2.crazyNuke, Situation());
			// The final barrage, a nuke on the mothership every 3 seconds, goes on until the end.
			game.Play(() => false, 900, new[] { KeyCode.Alpha1 }, Ranks);
			for (int i = 0; i < 60 && !game.Shows("DEFEAT"); i++)
			{
				game.Wait(1);
			}
			Assert.True(game.Shows("DEFEAT") && Main.player2.nukesCount >= 30, Situation());
			Assert.Empty(Engine.Errors);
		}
	}
}
