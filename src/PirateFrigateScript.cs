/*
 * A ship that fires railgun slugs which knock their target back. Awake sets its skill, and SetRank
 * scales power and health and raises the knockback. attack spawns one slug per cooldown tick,
 * copying speed, damage and knockback from this ship. In a networked game it announces the shot to
 * peers first.
 */
using UnityEngine;

public class PirateFrigateScript : BattleshipScript {
	
	public float weaponSpeed;
	public float knockBackAmount;
	public float knockBackDelay;
	
	void Awake () {
		initShip();
		skill = PlayerScript.skill.Big;
	}
	
	public override void SetRank(int weaponRank, int hullRank) {
		weaponPower *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		// Knockback grows by addition, not by a factor: weapon rank 3 adds 2 + 3 = 5 to the
		// inspector value, and a second call would add it again.
		knockBackAmount += 2 + weaponRank;
		maxHealth *= PlayerScript.RANK_START + (hullRank * PlayerScript.RANK_MOD);
		
		if (player.playerNumber == 1) {
			if (PlayerStats.getPerk(PlayerStats.perk.EXILE_BIG) == 1) {
				maxHealth *= 1.1f;
				weaponPower *= 1.1f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.EXILE_BIG) == 2) {
				maxHealth *= 1.15f;
				weaponPower *= 1.15f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.EXILE_BIG) == 3) {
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
		// Set after all multipliers so the ship starts at full health.
		currentHealth = maxHealth;
	}
	
	protected override void attack() {
		if (target == null) {
			return;
		}
		if (!checkAndFireWeaponCooldown(getWeaponCooldown())) {
			return;
		}
		if (Network.isClient || Network.isServer) {
			// The tag string is passed through as it stands, and the spawn point comes from this
			// ship on each peer.
			player.RPC_FireBullet("es", shipId, cachedTransform.rotation);
		}
		GameObject BulletObj = (GameObject)Instantiate(Resources.Load("RailgunPrefab"), cachedTransform.position, cachedTransform.rotation);
		RailgunScript Railgun = (RailgunScript)BulletObj.GetComponent("RailgunScript");
		Railgun.damage = weaponPower;
		Railgun.target = target;
		Railgun.firingShip = this;
		Railgun.speed = weaponSpeed;
		Railgun.knockBackAmount = knockBackAmount;
		Railgun.knockBackDelay = knockBackDelay;
		
		player.main.sfxScript.Play("FireFrigate", cachedTransform.position);
	}
	
	protected override void stopFiring() {
	}
}
