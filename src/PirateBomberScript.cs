/*
 * Sets the stats and attack for a ship that fires explosive rockets at its target. SetRank scales
 * the base values by rank, by perk level (player 1 only) and by difficulty before refilling
 * health. attack fires one rocket per cooldown tick, and in a networked game it mirrors the shot
 * to the other peers.
 */
using UnityEngine;

public class PirateBomberScript : BattleshipScript {
	
	public float explodeRadius;
	/// <summary>
	/// Scaled by weapon rank, perk and difficulty just like weaponPower. For example, at difficulty
	/// 2 with no perk it becomes 6 × rank factor × 1.25.
	/// </summary>
	public float explodeDamage = 6;
	
	// Use this for initialization
	void Awake () {
		initShip();
	}
	
	/// <summary>
	/// Hull rank has no extra bonus step here. Values multiply in place, so this must run only once
	/// per ship.
	/// </summary>
	public override void SetRank(int weaponRank, int hullRank) {
		weaponPower *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		explodeRadius *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		explodeDamage *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		maxHealth *= PlayerScript.RANK_START + (hullRank * PlayerScript.RANK_MOD);
		
		if (player.playerNumber == 1) {
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_BOMBER) == 1) {
				maxHealth *= 1.1f;
				weaponPower *= 1.1f;
				explodeDamage *= 1.1f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_BOMBER) == 2) {
				maxHealth *= 1.15f;
				weaponPower *= 1.15f;
				explodeDamage *= 1.15f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_BOMBER) == 3) {
				maxHealth *= 1.25f;
				weaponPower *= 1.25f;
				explodeDamage *= 1.25f;
			}
		}
		
		if (player.getDifficulty() == 1) {
			maxHealth *= 1.15f;
			weaponPower *= 1.15f;
			explodeDamage *= 1.15f;
		}
		if (player.getDifficulty() == 2) {
			maxHealth *= 1.25f;
			weaponPower *= 1.25f;
			explodeDamage *= 1.25f;
		}
		// Refilled after scaling so the ship spawns at full health.
		currentHealth = maxHealth;
	}
	
	protected override void attack() {
		if (target == null) {
			return;
		}
		if (!checkAndFireWeaponCooldown(getWeaponCooldown())) {
			return;
		}
		// The remote call carries both position and rotation, so peers spawn the rocket at the
		// same pose.
		if (Network.isClient || Network.isServer) {
			player.remote_firerocket(shipId, target.shipId, cachedTransform.position, cachedTransform.rotation);
		}
		GameObject RocketObj = (GameObject)Instantiate(Resources.Load("RocketPrefab"), cachedTransform.position, cachedTransform.rotation);
		RocketScript Rocket = (RocketScript)RocketObj.GetComponent("RocketScript");
		Rocket.firingShip = this;
		Rocket.target = target;
		Rocket.damage = weaponPower;
		Rocket.explosionDamage = explodeDamage;
		Rocket.explodeRadius = explodeRadius;

		player.main.sfxScript.Play("PirateBomberFire", cachedTransform.position);
	}
	
	protected override void stopFiring() {
	}
}
