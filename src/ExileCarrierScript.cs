using UnityEngine;

/// <summary>
/// The Cyborg (pirate) big ship, the Carrier, spawned from the PirateBig prefab despite its name.
/// For now it hits its target directly, once per weapon cooldown.
/// </summary>
public class ExileCarrierScript : BattleshipScript
{
	void Awake() {
		initShip();
		skill = PlayerScript.skill.Big;
	}

	protected override void attack() {
		if (target == null) return;
		if (!checkAndFireWeaponCooldown(getWeaponCooldown())) return;
		target.damage(weaponPower, false);
	}

	protected override void stopFiring() {
	}
}
