using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The ships and abilities of the three factions, played in a skirmish against the computer: ship
/// types are researched and built from the build bar, abilities selected, placed and cast with the
/// mouse, and what each one does is watched in the match. Tests give metal and energy only to skip
/// the waiting, and seed the random numbers so that a match plays the same each run.
/// </summary>
public class ShipsTests
{
	static readonly string[] Skills = { "Miner", "Fighter", "Bomber", "DefensiveSupport", "OffensiveSupport", "Aoe", "Big" };

	static Game Match(string faction, string computer)
	{
		Game game = new Game().Boot();
		UnityEngine.Random.InitState(7);
		game.Click("SKIRMISH");
		game.Click(faction);
		game.Click(computer + "#2");
		game.Click("START GAME");
		game.Wait(4);
		return game;
	}

	static PlayerScript P1
	{
		get { return GameObject.Find("Player1").GetComponent<PlayerScript>(); }
	}

	static IEnumerable<T> All<T>() where T : Component
	{
		return Engine.Objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();
	}

	static IEnumerable<ShipScript> Ships(bool mine)
	{
		return All<ShipScript>().Where(s => s.player != null && (s.player == P1) == mine && !s.name.Contains("Mothership") && !s.name.Contains("Miner"));
	}

	/// <summary>
	/// Runs the match until every check has held once and returns those that never did. Like a
	/// player, it sends another ship of each combat type every 15 seconds.
	/// </summary>
	static string[] Watch(float seconds, params (string name, Func<bool> holds)[] checks)
	{
		HashSet<string> open = new HashSet<string>(checks.Select(c => c.name));
		for (int frame = 0; frame * Engine.FrameTime < seconds && open.Count > 0; frame++)
		{
			if (frame % 450 == 449)
			{
				P1.metal = 1000;
				for (int i = 1; i < 7; i++)
				{
					Input.Key(KeyCode.Alpha1 + i, true);
					Input.Key(KeyCode.Alpha1 + i, false);
				}
			}
			Engine.Step();
			foreach (var c in checks.Where(c => open.Contains(c.name) && c.holds()))
			{
				open.Remove(c.name);
			}
		}
		return open.ToArray();
	}

	/// <summary>Buys the five locked ship types in the research window, as their unlocks allow.</summary>
	static void ResearchAll(Game game, string f)
	{
		P1.metal = 1000;
		Assert.False(game.Enabled(f + "BomberBW"));
		game.Click("RESEARCH");
		Assert.True(game.Shows("Requires 3  Unlocks"));
		foreach (int round in new[] { 2, 2, 1 })
		{
			for (int i = 0; i < round; i++)
			{
				game.Click("PURCHASE");
			}
			game.Wait(10.5f);
		}
		game.Key(KeyCode.Escape);
		Assert.All(P1.plans.Take(7), Assert.True);
	}

	/// <summary>Builds two of each ship type: one by its button, one by its hotkey.</summary>
	static void BuildAll(Game game, string f)
	{
		P1.metal = 1000;
		foreach (string skill in Skills)
		{
			game.Click(f + skill);
		}
		game.Wait(1.1f);
		for (int i = 0; i < 7; i++)
		{
			game.Key(KeyCode.Alpha1 + i);
		}
		Assert.Equal(new[] { 2, 2, 2, 2, 2, 2 }, P1.shipCount.Skip(1));
		Assert.Equal(2, P1.minerCount);
	}

	static bool Hurt(ShipScript s)
	{
		return s != null && s.currentHealth < s.maxHealth;
	}

	[Fact]
	public void AllianceShipsAreResearchedBuiltAndEachActs()
	{
		using (Game game = Match("ALLIANCE", "CYBORGS"))
		{
			ResearchAll(game, "Alliance");
			BuildAll(game, "Alliance");
			PlayerScript p1 = P1;
			ShipScript towed = null;
			float towedFrom = 0;
			string[] failed = Watch(120,
				("miners bring metal", () => p1.metalTotalCollected > 0),
				("Fighter lasers its target", () => All<FighterLaserScript>().Any(l => l.fighter is FighterScript && l.line.enabled && Hurt(l.fighter.target))),
				("Artillery shells burst on the enemy", () => All<ExplosionScript>().Any(e => e.firingShip is BomberScript && e.explosionDamage > 0)),
				("Vanguard shields a friend from part of the damage", () => Ships(true).Where(s => s.shielder is ShieldShipScript).Any(s =>
				{
					float before = s.currentHealth;
					s.damage(10);
					return Math.Abs(before - s.currentHealth - 7) < 0.01f;
				})),
				("Tractor tows an enemy toward the mothership", () =>
				{
					if (towed == null || !towed.isBeingPulled)
					{
						towed = Ships(false).FirstOrDefault(s => s.isBeingPulled && s.puller is TractorShipScript);
						towedFrom = towed == null ? 0 : towed.transform.position.x;
					}
					return towed != null && towed.transform.position.x < towedFrom - 10;
				}),
				("Hurricane's bolt hops to a second ship", () =>
				{
					var lines = All<LaserMarkerScript>().Where(m => m.name == "LaserMarker(Clone)").Select(m => m.GetComponent<LineRenderer>()).ToList();
					return lines.Any(a => lines.Any(b => a != b && (a.positions[1] - b.positions[0]).magnitude < 0.01f));
				}),
				("Starship shells burst on the enemy", () => All<ExplosionScript>().Any(e => e.firingShip is StarshipScript && e.explosionDamage > 0)));
			Assert.Empty(failed);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void CyborgShipsAreResearchedBuiltAndEachActs()
	{
		using (Game game = Match("CYBORGS", "EXILES"))
		{
			ResearchAll(game, "Pirate");
			BuildAll(game, "Pirate");
			PlayerScript p1 = P1;
			string[] failed = Watch(120,
				("miners bring metal", () => p1.metalTotalCollected > 0),
				("Dragon burns its target", () => All<PirateFighterScript>().Any(f => f.player == p1 && f.peFlame.emit && Hurt(f.target))),
				("Bombardier's rocket bursts on the enemy", () => All<ExplosionScript>().Any(e => e.firingShip is PirateBomberScript && e.explosionDamage > 0)),
				("Medic drains an enemy and heals its friends", () => p1.totalRepaired > 0 && All<MiningLaserScript>().Any(l => l.drainer != null && l.line.enabled)),
				("Sapper charges and blows up", () => p1.sapCount > 0),
				("Bane's rocket leaves a poison cloud", () => All<ExplosionScript>().Any(e => e.name == "PoisonDamagePrefab(Clone)" && e.firingShip is PirateAoeScript)),
				("Carrier deploys ships that shoot", () => All<ExileMinionScript>().Any(m => m.firingShip is ExileCarrierScript && m.laser.line.enabled)));
			Assert.Empty(failed);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void ExileShipsAreResearchedBuiltAndEachActs()
	{
		using (Game game = Match("EXILES", "ALLIANCE"))
		{
			ResearchAll(game, "Exile");
			BuildAll(game, "Exile");
			PlayerScript p1 = P1;
			var knockBack = typeof(ShipScript).GetField("KnockBackTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			var hits = typeof(BulletScript).GetField("alreadyHit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			string[] failed = Watch(120,
				("miners bring metal", () => p1.metalTotalCollected > 0),
				("Bogey guns its target", () => All<ExileFighterScript>().Any(f => f.player == p1 && !f.isClone && Hurt(f.target))),
				("Rocketeer's rail pierces two ships", () => All<RailgunScript>().Any(r => r.firingShip is ExileBomberScript && r.damage > 0 && ((System.Collections.ICollection)hits.GetValue(r)).Count > 1)),
				("Deceiver makes harmless clones of friends", () => Ships(true).OfType<BattleshipScript>().Any(s => s.isClone && s.name.StartsWith("CloneExile") && s.weaponPower == 0)),
				("Inhibitor stuns enemies", () => p1.empCount > 0),
				("Tempest's bullet shocks enemies", () => All<AOEShockScript>().Any(a => a.firingShip is ExileAoeScript) && All<LaserMarkerScript>().Any(m => m.name == "ExileLaserMarker2(Clone)")),
				("Frigate's railgun knocks enemies back", () => Ships(false).Any(s => (float)knockBack.GetValue(s) > Time.time)));
			Assert.Empty(failed);
			Assert.Empty(Engine.Errors);
		}
	}

	/// <summary>Presses a mouse button at a screen point; runs the frame it goes down in, then two more.</summary>
	static void Press(int button, Vector3 screen, Action whenDown = null)
	{
		Input.MoveMouse(screen.x, screen.y);
		Input.Mouse(button, true);
		Input.Mouse(button, false);
		Engine.Step();
		whenDown?.Invoke();
		Engine.Run(2 * Engine.FrameTime);
	}

	/// <summary>
	/// Selects the ability by its button and cancels it with the right button, selects it by its
	/// digit and cancels it with its letter, selects it again, scrolls the camera to the ship with
	/// the minimap and casts it with the left button where the ship is (plus an offset): it costs the
	/// energy shown under its button (kill bounties may come in meanwhile) and then cools down.
	/// Returns the point it was cast at.
	/// </summary>
	static Vector3 Cast(Game game, string f, int slot, ShipScript ship, Vector3 offset = default)
	{
		PlayerScript p1 = P1;
		string button = f + "Ability" + (slot + 1);
		int cost = 30 + 15 * slot;
		KeyCode digit = new[] { KeyCode.Alpha8, KeyCode.Alpha9, KeyCode.Alpha0 }[slot], letter = new[] { KeyCode.Q, KeyCode.W, KeyCode.E }[slot];
		Assert.Contains(GUI.Controls, c => c.Style == "EnergyCost" && c.Text == cost.ToString());
		game.Click(button);
		Assert.Equal(slot, p1.selectedSpell);
		Assert.True(game.Enabled(button + "Active"));
		Press(1, new Vector3(640, 400, 0));
		Assert.Equal(-1, p1.selectedSpell);
		game.Key(digit);
		Assert.Equal(slot, p1.selectedSpell);
		game.Key(letter);
		Assert.Equal(-1, p1.selectedSpell);
		game.Key(letter);
		Press(0, new Vector3(640 + ship.transform.position.x, 760, 0));
		Assert.Equal(slot, p1.selectedSpell);
		float energy = p1.energy;
		Vector3 at = ship.transform.position + offset;
		Press(0, Camera.main.WorldToScreenPoint(at), () => Assert.InRange(energy - p1.energy, cost - 4, cost));
		Assert.Equal(-1, p1.selectedSpell);
		game.Key(digit);
		Assert.Equal(-1, p1.selectedSpell);
		Assert.Contains(GUI.Controls, c => c.Style == button + "BW" && !c.Enabled);
		return at;
	}

	/// <summary>
	/// A skirmish with a few fighters out and energy to spare. A skirmish owns only the first
	/// ability (the campaign hands out the others), so the test gives the plans of the other two.
	/// </summary>
	static Game AbilityMatch(string faction, string computer)
	{
		Game game = Match(faction, computer);
		P1.metal = 1000;
		P1.plans[8] = P1.plans[9] = true;
		for (int i = 0; i < 4; i++)
		{
			game.Key(KeyCode.Alpha2);
			game.Wait(1);
		}
		P1.energy = 1000;
		return game;
	}

	/// <summary>Runs the match until a ship of the side is out where the fight is and meets the condition.</summary>
	static ShipScript Find(bool mine, Func<ShipScript, bool> condition)
	{
		ShipScript found = null;
		for (int i = 0; i < 3000 && found == null; i++)
		{
			Engine.Step();
			found = Ships(mine).FirstOrDefault(s => Math.Abs(s.transform.position.x) < 140 && condition(s));
		}
		Assert.NotNull(found);
		return found;
	}

	[Fact]
	public void AllianceAbilitiesRepairDisableAndBlastTheShipsInTheirArea()
	{
		using (Game game = AbilityMatch("ALLIANCE", "CYBORGS"))
		{
			PlayerScript p1 = P1;
			int repaired = p1.totalRepaired;
			ShipScript friend = Find(true, Hurt);
			Cast(game, "Alliance", 0, friend);
			Assert.True(p1.totalRepaired >= repaired + 30);

			Cast(game, "Alliance", 1, Find(false, s => true));
			game.Wait(0.5f);
			Assert.True(p1.empCount > 0);

			ShipScript enemy = Find(false, s => s.currentHealth > 75);
			float health = enemy.currentHealth;
			Cast(game, "Alliance", 2, enemy);
			game.Wait(0.5f);
			Assert.True(enemy == null || enemy.currentHealth <= health - 75);
			game.Wait(5);
			Assert.True(game.Enabled("AllianceAbility1") && game.Enabled("AllianceAbility2") && game.Enabled("AllianceAbility3"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void CyborgAbilitiesSpeedUpFriendsDreadAndAssimilateEnemies()
	{
		using (Game game = AbilityMatch("CYBORGS", "EXILES"))
		{
			ShipScript friend = Find(true, s => true);
			Cast(game, "Pirate", 0, friend);
			Assert.True(friend.isBerserked());

			ShipScript enemy = Find(false, s => true);
			Cast(game, "Pirate", 1, enemy);
			Assert.True(enemy.isDreaded());

			enemy = Find(false, s => s.skill != PlayerScript.skill.Big);
			Cast(game, "Pirate", 2, enemy);
			Assert.Equal(P1, enemy.player);
			Assert.Contains("Player1", enemy.name);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void ExileAbilitiesPullEnemiesSaveFriendsAndBurnAcrossTheField()
	{
		using (Game game = AbilityMatch("EXILES", "ALLIANCE"))
		{
			PlayerScript p1 = P1;
			ShipScript enemy = Find(false, s => !s.IsAccel());
			Vector3 well = Cast(game, "Exile", 0, enemy, new Vector3(0, 0, 6));
			game.Wait(0.5f);
			Assert.True(Vector3.Distance(enemy.transform.position, well) < 3);

			ShipScript friend = Find(true, s => true);
			Cast(game, "Exile", 1, friend);
			Assert.True(friend.isLastStanded());
			friend.damage(1000);
			Assert.Equal(1, friend.currentHealth);
			Assert.True(p1.lastStandSave);

			enemy = Find(false, s => true);
			Cast(game, "Exile", 2, enemy);
			game.Wait(2);
			Assert.Contains(enemy, p1.burnedShips.Cast<ShipScript>());
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void ShopPerksStrengthenTheShipsBuiltAndCheapenTheAbility()
	{
		using (Game game = new Game())
		{
			PlayerStats.setParts(6);
			PlayerStats.SavePerks();
			game.Boot();
			game.Click("UPGRADES");
			game.Click("UPGRADE#4");
			Assert.True(game.Shows("EXILES  UPGRADES"));
			foreach (int row in new[] { 9, 6, 2 })
			{
				game.Click("PerkButton#" + row);
			}
			Assert.Equal(0, PlayerStats.getParts());
			game.Click("BACK");
			game.Click("BACK");
			game.Click("SKIRMISH");
			game.Click("EXILES");
			game.Click("START GAME");
			game.Wait(4);
			Assert.Contains(GUI.Controls, c => c.Style == "EnergyCost" && c.Text == "28");
			ResearchAll(game, "Exile");
			P1.metal = 1000;
			game.Key(KeyCode.Alpha3);
			game.Key(KeyCode.Alpha6);
			foreach (string ship in new[] { "ExileBomber", "ExileAoe" })
			{
				BattleshipScript built = GameObject.Find(ship + "(Player1)").GetComponent<BattleshipScript>();
				BattleshipScript prefab = ((GameObject)Resources.Load(ship)).GetComponent<BattleshipScript>();
				Assert.Equal(prefab.maxHealth * 1.1f, built.maxHealth, 0.01f);
				Assert.Equal(prefab.weaponPower * 1.1f, built.weaponPower, 0.01f);
			}
		}
	}
}
