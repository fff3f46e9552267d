using UnityEngine;

/// <summary>
/// The computer opponent. Every half second it builds miners up to the limit, then works through a
/// fixed build order of the ships it owns, waiting until it can pay for the next one. Spare metal
/// goes into researching new ship plans and upgrading the ships it has. It casts each ability it owns
/// as soon as it is off cooldown and paid for. Difficulty only changes its build cooldowns, through
/// getCooldownFactor.
/// </summary>
public class BotController
{
	private PlayerScript player;
	private float nextThink;
	private float thinkDelay = 0.5f;
	private int buildIndex;
	private bool upgradeHull;

	/// <summary>
	/// Fighters make up the bulk of the fleet; the other types are built in turn when owned.
	/// </summary>
	private static PlayerScript.skill[] buildOrder = {
		PlayerScript.skill.Fighter,
		PlayerScript.skill.Bomber,
		PlayerScript.skill.Fighter,
		PlayerScript.skill.OffensiveSupport,
		PlayerScript.skill.DefensiveSupport,
		PlayerScript.skill.Fighter,
		PlayerScript.skill.Aoe,
		PlayerScript.skill.Bomber,
		PlayerScript.skill.Big,
	};

	/// <summary>
	/// Plans are researched cheapest first.
	/// </summary>
	private static PlayerScript.skill[] researchOrder = {
		PlayerScript.skill.Fighter,
		PlayerScript.skill.Bomber,
		PlayerScript.skill.DefensiveSupport,
		PlayerScript.skill.OffensiveSupport,
		PlayerScript.skill.Aoe,
		PlayerScript.skill.Big,
	};

	/// <summary>
	/// The abilities whose area is friendly (isFriendly in its script or prefab), by faction
	/// [Alliance, Pirate, Exile] and slot: Repair, High Voltage and Last Stand.
	/// </summary>
	private static bool[][] friendlyAbilities = {
		new bool[] { true, false, false },
		new bool[] { true, false, false },
		new bool[] { false, true, false },
	};

	public BotController(PlayerScript player) {
		this.player = player;
	}

	/// <summary>
	/// Multiplies the bot's build cooldowns: slower on easy, faster on hard.
	/// </summary>
	public float getCooldownFactor() {
		int difficulty = player.getDifficulty();
		if (difficulty == (int)AIScript.difficulty.Easy) return 4f;
		if (difficulty == (int)AIScript.difficulty.Hard) return 0.75f;
		return 1f;
	}

	public void controlBot() {
		if (player == null || player.mothership == null) return;
		if (Time.time < nextThink) return;
		nextThink = Time.time + thinkDelay;

		castAbilities();

		// Miners come first. While the miner cooldown runs, ships may be bought only with metal
		// beyond the price of the next miner.
		float reserve = 0;
		if (player.OwnsSkill(PlayerScript.skill.Miner) && player.minerCount < player.minerLimit) {
			if (!player.OnCooldown(PlayerScript.skill.Miner)) {
				player.CreateMiner();
				return;
			}
			reserve = player.GetPrice(PlayerScript.skill.Miner);
		}

		if (buildShip(reserve)) return;

		if (!player.disableResearch) {
			if (research()) return;
			upgrade();
		}
	}

	/// <summary>
	/// Builds the next ship of the build order, skipping types it does not own. If the next ship
	/// cannot be paid for yet, it waits for it rather than buying something cheaper.
	/// </summary>
	private bool buildShip(float reserve) {
		for (int i = 0; i < buildOrder.Length; i++) {
			PlayerScript.skill s = buildOrder[buildIndex];
			if (!player.OwnsSkill(s)) {
				buildIndex = (buildIndex + 1) % buildOrder.Length;
				continue;
			}
			if (player.metal - reserve < player.GetPrice(s) || player.OnCooldown(s)) {
				return false;
			}
			// The order moves on before the build, so a ship type that fails to build (its
			// prefab missing, say) cannot hold up the rest of the order.
			buildIndex = (buildIndex + 1) % buildOrder.Length;
			return createShip(s);
		}
		return false;
	}

	private bool createShip(PlayerScript.skill s) {
		if (s == PlayerScript.skill.Fighter) return player.CreateFighter();
		if (s == PlayerScript.skill.Bomber) return player.CreateBomber();
		if (s == PlayerScript.skill.DefensiveSupport) return player.CreateDefensiveSupport();
		if (s == PlayerScript.skill.OffensiveSupport) return player.CreateOffensiveSupport();
		if (s == PlayerScript.skill.Aoe) return player.CreateAOEShip();
		if (s == PlayerScript.skill.Big) return player.CreateStarship();
		return false;
	}

	/// <summary>
	/// Buys the first plan that is enabled for this match but not yet owned, once it has at least
	/// as many ships out as plans. Plans that are not enabled are never bought.
	/// </summary>
	private bool research() {
		if (player.GetShipcount() < player.GetNumUnlockedShips()) return false;
		foreach (PlayerScript.skill s in researchOrder) {
			if (!player.IsSkillEnabled(s) || player.plans[(int)s] || player.IsPurchasing(s)) continue;
			if (player.CanPurchase(s)) {
				return player.PurchaseSkill(s);
			}
			// Saves up for this plan before looking at more expensive ones.
			return false;
		}
		return false;
	}

	/// <summary>
	/// Upgrades the best ship it owns first, alternating weapon and hull, once the fleet has a few
	/// ships.
	/// </summary>
	private void upgrade() {
		if (player.GetShipcount() < 4) return;
		for (int i = (int)player.GetHighestTierShip(); i >= (int)PlayerScript.skill.Fighter; i--) {
			PlayerScript.skill s = (PlayerScript.skill)i;
			if (!player.OwnsSkill(s)) continue;
			if (player.StartUpgrade(s, upgradeHull)) {
				upgradeHull = !upgradeHull;
				return;
			}
			if (player.StartUpgrade(s, !upgradeHull)) {
				return;
			}
		}
	}

	/// <summary>
	/// Casts every ability it owns that is off cooldown and paid for, the way the player does:
	/// selects it, then casts it at a point. A friendly area goes on its own ship nearest the
	/// enemy's mothership, any other on the enemy's ship nearest its own mothership; with no such
	/// ship it waits. While crazyNuke is set the third ability goes on the enemy's mothership.
	/// </summary>
	private void castAbilities() {
		for (int slot = 0; slot < 3; slot++) {
			PlayerScript.skill s = player.GetAbilityByInt(slot);
			if (!player.OwnsSkill(s) || player.OnCooldown(slot) || player.GetSpellCost(s) > player.energy) continue;
			ShipScript target;
			if (slot == 2 && player.crazyNuke) {
				target = player.enemy.mothership;
			} else if (friendlyAbilities[(int)player.GetFaction(s)][slot]) {
				target = nearestShip(player, player.enemy.mothership);
			} else {
				target = nearestShip(player.enemy, player.mothership);
			}
			if (target == null) continue;
			if (slot == 0) player.UseAbility1();
			else if (slot == 1) player.UseAbility2();
			else player.UseAbility3();
			player.castSpell(target.transform.position);
		}
	}

	/// <summary>
	/// The owner's ship nearest the given mothership, leaving out miners and motherships.
	/// </summary>
	private static ShipScript nearestShip(PlayerScript owner, MothershipScript to) {
		ShipScript nearest = null;
		foreach (ShipScript s in owner.ships.Values) {
			if (s == null || s is MinerScript || s is MothershipScript) continue;
			if (nearest == null || Vector3.Distance(s.transform.position, to.transform.position) < Vector3.Distance(nearest.transform.position, to.transform.position)) {
				nearest = s;
			}
		}
		return nearest;
	}
}
