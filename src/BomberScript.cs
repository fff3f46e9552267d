using UnityEngine;

/// <summary>
/// Alliance bomber (Artillery): a long range ship that lobs BomberBullet shells at its target, one
/// per weapon cooldown. A shell hits for weaponPower and bursts for bomberExplodePower within
/// bomberExplodeRadius. Weapon rank raises the shell's speed, damage and splash radius.
/// </summary>
public class BomberScript : BattleshipScript
{
	public float bomberExplodePower;
	public float bomberBulletSpeed;
	public float bomberExplodeRadius;

	void Awake() {
		initShip();
	}

	public override void SetRank(int weaponRank, int hullRank) {
		weaponPower *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		bomberExplodePower *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		bomberBulletSpeed *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		bomberExplodeRadius *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		maxHealth *= PlayerScript.RANK_START + (hullRank * PlayerScript.RANK_MOD);

		if (player.playerNumber == 1) {
			if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_BOMBER) == 1) {
				maxHealth *= 1.1f;
				weaponPower *= 1.1f;
				bomberExplodePower *= 1.1f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_BOMBER) == 2) {
				maxHealth *= 1.15f;
				weaponPower *= 1.15f;
				bomberExplodePower *= 1.15f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_BOMBER) == 3) {
				maxHealth *= 1.25f;
				weaponPower *= 1.25f;
				bomberExplodePower *= 1.25f;
			}
		}

		if (player.getDifficulty() == 1) {
			maxHealth *= 1.15f;
			weaponPower *= 1.15f;
			bomberExplodePower *= 1.15f;
		}
		if (player.getDifficulty() == 2) {
			maxHealth *= 1.25f;
			weaponPower *= 1.25f;
			bomberExplodePower *= 1.25f;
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
		// The peer builds its own copy of the shell (rpc_bullet "ab") from the same rotation.
		if (Network.isClient || Network.isServer) {
			player.RPC_FireBullet("ab", shipId, cachedTransform.rotation);
		}
		GameObject bullet = (GameObject)Instantiate(Resources.Load("BomberBullet"), cachedTransform.position, cachedTransform.rotation);
		bullet.name = "Bullet(BomberBullet" + player.playerNumber + ")";
		BomberBulletScript bulletScript = (BomberBulletScript)bullet.GetComponent("BomberBulletScript");
		bulletScript.target = target;
		bulletScript.speed = bomberBulletSpeed;
		bulletScript.damage = weaponPower;
		bulletScript.explodeDamage = bomberExplodePower;
		bulletScript.explodeRadius = bomberExplodeRadius;
		bulletScript.firingShip = this;

		player.main.sfxScript.Play("AllianceBomberFire", cachedTransform.position);
	}

	protected override void stopFiring() {
	}
}
