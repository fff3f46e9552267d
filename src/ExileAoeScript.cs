using UnityEngine;

/// <summary>
/// Exile AOE ship (Tempest): fires a slow shock bullet that pulses damage within shockRadius every
/// shockPulse seconds. For now it hits its target directly, once per weapon cooldown.
/// </summary>
public class ExileAoeScript : BattleshipScript
{
	public float shockBulletSpeed;
	public float shockRadius;
	public float shockPulse;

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
