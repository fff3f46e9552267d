using UnityEngine;

/// <summary>
/// Alliance bomber (Artillery): fires BomberBullets whose blast does bomberExplodePower splash
/// damage. For now it hits its target directly, once per weapon cooldown.
/// </summary>
public class BomberScript : BattleshipScript
{
	public float bomberExplodePower;
	public float bomberBulletSpeed;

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
