using UnityEngine;

/// <summary>
/// An unarmed scout of the first alliance scenario. It takes no targets and flies to moveTo,
/// leaving the field once it gets there.
/// </summary>
public class DummyShipScript : ShipScript
{
	public Transform moveTo;
	public float arriveRange = 8f;

	void Awake() {
		initShip();
		SetDummy();
	}

	public override void SetRank(int weaponRank, int hullRank) {
		//not applicable
	}

	protected override void acquireTarget() {
	}

	protected override void act() {
		if (moveTo == null) {
			Deccel();
			return;
		}
		RotateToward(moveTo.position);
		Accel();
		if (Vector3.Distance(cachedTransform.position, moveTo.position) < arriveRange) {
			Destroy(gameObject);
		}
	}

	protected override void stopFiring() {
	}
}
