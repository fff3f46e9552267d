using UnityEngine;

/// <summary>
/// The scripted Destroyer of the exile scenario: a battleship that is neither bought nor ranked.
/// For now it hits its target directly, once per weapon cooldown.
/// </summary>
public class DestroyerScript : BattleshipScript
{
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
