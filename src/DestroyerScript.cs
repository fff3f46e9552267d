using UnityEngine;

/// <summary>
/// The Destroyer (the "Dreadnaught" of the exile scenario 5): a slow, heavy battleship that the
/// scenario spawns for the enemy, neither bought nor ranked. Like the cyborg mothership it fires
/// splashing rockets (MothershipRocketPrefab), from its launch points in turn, one per weapon
/// cooldown. It flags itself as the destroyer, so its killer's hasKilledDestroyer is set.
/// </summary>
public class DestroyerScript : BattleshipScript
{
	public Transform[] rocketPositions;
	private int rocketIndex;

	void Awake() {
		initShip();
		isDestroyer = true;
	}

	protected override void attack() {
		if (target == null) return;
		if (!checkAndFireWeaponCooldown(getWeaponCooldown())) return;

		Transform from = cachedTransform;
		if (rocketPositions != null && rocketPositions.Length > 0) {
			if (rocketIndex >= rocketPositions.Length) rocketIndex = 0;
			from = rocketPositions[rocketIndex];
			rocketIndex++;
		}
		GameObject rocket = (GameObject)Instantiate(Resources.Load("MothershipRocketPrefab"), from.position, from.rotation);
		RocketScript rocketScript = (RocketScript)rocket.GetComponent("RocketScript");
		rocketScript.firingShip = this;
		rocketScript.target = target;
		rocketScript.damage = weaponPower;
	}

	protected override void stopFiring() {
	}
}
