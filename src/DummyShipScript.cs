using UnityEngine;

/// <summary>
/// An unarmed ship that only flies: the fleeing scout of the first alliance scenario. It takes no
/// targets and heads for moveTo (its own mothership); once there it is home and leaves the field
/// without counting as a loss. On the way it can still be shot down.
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
			// Home: it leaves its player first, so OnDestroy books no kill and no loss.
			player.ships.Remove(shipId);
			player = null;
			Destroy(gameObject);
		}
	}

	protected override void stopFiring() {
	}
}
