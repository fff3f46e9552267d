using UnityEngine;

/// <summary>
/// Exile AOE ship (Tempest): each weapon cooldown it fires a slow ShockBullet along its heading.
/// For its 5 s of flight the bullet sends a static shock (AOEShockPrefab) every shockPulse seconds
/// that deals weaponPower to each enemy ship within shockRadius. Weapon rank widens the shocks and
/// makes them more frequent.
/// </summary>
public class ExileAoeScript : BattleshipScript
{
	public float shockBulletSpeed;
	public float shockRadius;
	public float shockPulse; //seconds between two shocks of one bullet

	/// <summary>
	/// Seconds a shock bullet flies; the peer's copy (rpc_bullet "ea") lives as long.
	/// </summary>
	private float shockBulletLife = 5f;

	void Awake() {
		initShip();
	}

	public override void SetRank(int weaponRank, int hullRank) {
		shockRadius *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		shockPulse /= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		maxHealth *= PlayerScript.RANK_START + (hullRank * PlayerScript.RANK_MOD);

		if (player.playerNumber == 1) {
			if (PlayerStats.getPerk(PlayerStats.perk.EXILE_AOE) == 1) {
				maxHealth *= 1.1f;
				weaponPower *= 1.1f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.EXILE_AOE) == 2) {
				maxHealth *= 1.15f;
				weaponPower *= 1.15f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.EXILE_AOE) == 3) {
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
		// The peer builds its own harmless copy of the bullet (rpc_bullet "ea").
		if (Network.isClient || Network.isServer) {
			player.RPC_FireBullet("ea", shipId, cachedTransform.rotation);
		}
		GameObject shock = (GameObject)Instantiate(Resources.Load("ShockBullet"), cachedTransform.position, cachedTransform.rotation);
		ShockBulletScript shockScript = (ShockBulletScript)shock.GetComponent("ShockBulletScript");
		shockScript.speed = shockBulletSpeed;
		shockScript.damage = weaponPower;
		shockScript.shockRadius = shockRadius;
		shockScript.firingShip = this;
		shockScript.timer = Time.time + shockBulletLife;
		shockScript.shockPulse = shockPulse;
	}

	protected override void stopFiring() {
	}
}
