using UnityEngine;

/// <summary>
/// Exile bomber (Rocketeer): a long range railgunner. Each weapon cooldown it fires two rails
/// (ExilesRailgunPrefab, RailgunScript), one from each muzzle loc1 and loc2, at weaponSpeed. A
/// rail deals weaponPower to every ship it pierces on its way; unlike the Frigate's it does not
/// knock them back.
/// </summary>
public class ExileBomberScript : BattleshipScript
{
	public Transform loc1, loc2; //muzzle positions
	public float weaponSpeed;

	void Awake() {
		initShip();
	}

	public override void SetRank(int weaponRank, int hullRank) {
		weaponPower *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		maxHealth *= PlayerScript.RANK_START + (hullRank * PlayerScript.RANK_MOD);

		if (player.playerNumber == 1) {
			if (PlayerStats.getPerk(PlayerStats.perk.EXILE_BOMBER) == 1) {
				maxHealth *= 1.1f;
				weaponPower *= 1.1f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.EXILE_BOMBER) == 2) {
				maxHealth *= 1.15f;
				weaponPower *= 1.15f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.EXILE_BOMBER) == 3) {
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
		// The peer builds its own pair of rails (rpc_bullet "eb") from the same rotation.
		if (Network.isClient || Network.isServer) {
			player.RPC_FireBullet("eb", shipId, cachedTransform.rotation);
		}
		fireRail(loc1);
		fireRail(loc2);

		player.main.sfxScript.Play("FireFrigate", cachedTransform.position);
	}

	private void fireRail(Transform muzzle) {
		GameObject pierce = (GameObject)Instantiate(Resources.Load("ExilesRailgunPrefab"), muzzle.position, cachedTransform.rotation);
		RailgunScript pierceScript = pierce.GetComponent<RailgunScript>();
		pierceScript.damage = weaponPower;
		pierceScript.target = target;
		pierceScript.firingShip = this;
		pierceScript.speed = weaponSpeed;
		pierceScript.knockBackAmount = 0;
		pierceScript.knockBackDelay = 0;
	}

	protected override void stopFiring() {
	}
}
