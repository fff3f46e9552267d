using UnityEngine;

/// <summary>
/// The Cyborg (pirate) big ship, the Carrier, spawned from the PirateBig prefab despite its name.
/// It carries no gun of its own: each weapon cooldown it deploys a set of minionCount drones at its
/// target, the same AllianceMinion drones (ExileMinionScript) that the Alliance mothership
/// launches. Each drone takes the carrier's weaponPower, flies out to the target, lands three laser
/// hits and flies back to the carrier, which removes it; a drone whose carrier is destroyed
/// explodes. Weapon rank therefore raises the damage of the deployed ships.
/// </summary>
public class ExileCarrierScript : BattleshipScript
{
	public int minionCount = 3; //drones deployed per weapon cooldown

	/// <summary>
	/// Degrees between the headings of two drones of one set, so a set fans out from the carrier.
	/// </summary>
	private float minionSpread = 30f;

	void Awake() {
		initShip();
		skill = PlayerScript.skill.Big;
	}

	public override void SetRank(int weaponRank, int hullRank) {
		weaponPower *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		maxHealth *= PlayerScript.RANK_START + (hullRank * PlayerScript.RANK_MOD);

		if (player.playerNumber == 1) {
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_BIG) == 1) {
				maxHealth *= 1.1f;
				weaponPower *= 1.1f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_BIG) == 2) {
				maxHealth *= 1.15f;
				weaponPower *= 1.15f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_BIG) == 3) {
				maxHealth *= 1.25f;
				weaponPower *= 1.25f;
			}
		}

		if (player.getDifficulty() == 1) {
			maxHealth *= 1.15f;
			weaponPower *= 1.15f;
		}
		if (player.getDifficulty() == 2) {
			maxHealth *= 1.25f;
			weaponPower *= 1.25f;
		}
		currentHealth = maxHealth;
	}

	protected override void attack() {
		if (target == null) {
			return;
		}
		if (!checkAndFireWeaponCooldown(getWeaponCooldown())) {
			return;
		}
		for (int i = 0; i < minionCount; i++) {
			// Headings fan out evenly around the carrier's own: -15 and +15 degrees for two, -30, 0
			// and +30 for three.
			float angle = (i - (minionCount - 1) / 2f) * minionSpread;
			Quaternion rotation = cachedTransform.rotation * Quaternion.Euler(0, angle, 0);
			deployMinion(rotation);
		}
	}

	/// <summary>
	/// Launches one drone as the Alliance mothership does (MothershipScript.attack). Networked
	/// drones are Network.Instantiated, so the peer sees them as ships of their own.
	/// </summary>
	private void deployMinion(Quaternion rotation) {
		GameObject prefab;
		if (Network.isClient || Network.isServer) {
			prefab = (GameObject)Network.Instantiate(Resources.Load("AllianceMinion"), cachedTransform.position, rotation, 0);
		} else {
			prefab = (GameObject)Instantiate(Resources.Load("AllianceMinion"), cachedTransform.position, rotation);
		}

		prefab.name = "AllianceMinion(Player" + player.playerNumber + ")";
		ExileMinionScript parts = (ExileMinionScript)prefab.GetComponent("ExileMinionScript");
		parts.SetPlayer(player);
		// SetPlayer turns the drone toward the enemy mothership; the set keeps its fan instead.
		parts.cachedTransform.rotation = rotation;
		parts.SetMat();

		parts.rotationDampening = 1f;
		parts.weapon.range = 10f;
		parts.weapon.targettingRange = weapon.range;
		parts.weaponPower = weaponPower;
		parts.weapon.canTargetPuller = true;
		parts.target = target;

		parts.firingShip = this;
	}

	protected override void stopFiring() {
	}
}
