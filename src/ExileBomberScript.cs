using UnityEngine;

/// <summary>
/// Exile bomber (Rocketeer): fires two rails, from loc1 and loc2, at weaponSpeed. For now it hits
/// its target directly, once per weapon cooldown.
/// </summary>
public class ExileBomberScript : BattleshipScript
{
	public Transform loc1, loc2; //muzzle positions
	public float weaponSpeed;

	void Awake() {
		initShip();
	}

	protected override void attack() {
		if (target == null) return;
		if (!checkAndFireWeaponCooldown(getWeaponCooldown())) return;
		target.damage(weaponPower, false);
	}

	protected override void stopFiring() {
	}
}
