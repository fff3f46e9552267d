/*
 * Sets the stats and attack for a ship that fires poison rockets. SetRank scales the base
 * inspector values by weapon and hull rank, then by perk level for player 1 and by difficulty, and
 * finally refills health. attack spawns a configured rocket whenever the weapon cooldown allows.
 * In networked games it also tells the other peers to spawn theirs.
 */
using UnityEngine;

public class PirateAoeScript : BattleshipScript {

	public float explosionDamage;
	public float explodeRadius;
	
	// Use this for initialization
	void Awake () {
		initShip();
	}
	
	/// <summary>
	/// Multipliers apply in place, so this must run once per ship, because a second call compounds
	/// them. Example: perk level 2 and difficulty 2 give 1.15 × 1.25 = 1.4375 on top of the rank
	/// factor.
	/// </summary>
	public override void SetRank(int weaponRank, int hullRank) {
		skill = PlayerScript.skill.Aoe;
		weaponPower *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		explodeRadius *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		explosionDamage *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		maxHealth *= PlayerScript.RANK_START + (hullRank * PlayerScript.RANK_MOD);
		// Hull ranks 2 and 3 get an extra health factor of 1.2 or 1.5 on top of the rank formula.
		if (hullRank == 2) {
			maxHealth *= 1.2f;
		}
		if (hullRank == 3) {
			maxHealth *= 1.5f;
		}
		
		//perk bonus
		if (player.playerNumber == 1) {
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_AOE) == 1) {
				maxHealth *= 1.1f;
				weaponPower *= 1.1f;
				explosionDamage *= 1.1f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_AOE) == 2) {
				maxHealth *= 1.15f;
				weaponPower *= 1.15f;
				explosionDamage *= 1.15f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_AOE) == 3) {
				maxHealth *= 1.25f;
				weaponPower *= 1.25f;
				explosionDamage *= 1.25f;
			}
		}
		
		if (player.getDifficulty() == 1) {
			maxHealth *= 1.15f;
			weaponPower *= 1.15f;
			explosionDamage *= 1.15f;
		}
		if (player.getDifficulty() == 2) {
			maxHealth *= 1.25f;
			weaponPower *= 1.25f;
			explosionDamage *= 1.25f;
		}
		// Set last so the ship starts at full scaled health.
		currentHealth = maxHealth;
	}
	
	protected override void attack() {
		if (target == null) {
			return;
		}
		if (!checkAndFireWeaponCooldown(getWeaponCooldown())) {
			return;
		}
		// Other peers are told about the shot before the local rocket spawns.
		if (Network.isClient || Network.isServer) {
			player.remote_firerocket_poison(shipId, target.shipId, cachedTransform.rotation);
		}
		GameObject RocketObj = (GameObject)Instantiate(Resources.Load("PoisonRocketPrefab"), cachedTransform.position, cachedTransform.rotation);
		RocketScript Rocket = (RocketScript)RocketObj.GetComponent("RocketScript");
		Rocket.firingShip = this;
		Rocket.firingShipNumber = player.playerNumber;
		Rocket.target = target;
		Rocket.damage = weaponPower;
		Rocket.poisonCloud = true;
		Rocket.explosionDamage = explosionDamage;
		Rocket.explodeRadius = explodeRadius;
		Rocket.ignoreDestroy = true;
		
		player.main.sfxScript.Play("AllianceBomberFire", cachedTransform.position);
	}
	
	protected override void stopFiring() {
	}
}
