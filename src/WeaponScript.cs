using UnityEngine;

/// <summary>
/// This script is attached to the Detection Circle. It is given the size of 
/// its weapons targetting range then targets the approriate enemy.
/// </summary>
public class WeaponScript : MonoBehaviour {
	
	private ShipScript ship;
	public float targettingRange;
	public float range;
	private int playerNumber;
	public bool targetsFriendly;
	public bool isPuller;
	public bool canTargetPuller;
	
	/*
	 * Key points:
	 * 	- Changes the range of the detection circle to the ship weapon's targetting range
	 */ 
	public void initWeapon (ShipScript ship)
    {
		this.ship = ship;
		// The trigger sphere's radius equals targettingRange. The range field is not used here.
		GetComponent<SphereCollider> ().radius = targettingRange;
	}
	
	// Initialized in this Update because sometimes indexing PlayerScript too early
	// in some scripts causes them to load before PlayerScript is initialized leading
	// to weird null pointer behavior.
	private void Update ()
	{
		// A playerNumber of 0 means not yet resolved. It is worked out once, after which the
		// component disables itself.
		if (playerNumber == 0) {
			if (ship.player == null) {
				return;
			}
			if (targetsFriendly) {
				playerNumber = ship.player.playerNumber;
			} else {
				playerNumber = ship.player.enemy.playerNumber;
			}
		
			// Layers 10 and 11 are tied to players 2 and 1. A value other than 1 or 2 leaves the
			// layer unchanged.
			if (playerNumber == 2) {
				gameObject.layer = 10;
			}
			if (playerNumber == 1) {
				gameObject.layer = 11;
			}
			enabled = false;
		}
	}
	
	/*
	 * This script does not check by ship type when seeking a potential target.
	 */
	private void OnTriggerStay (Collider other)
    {
		// Until resolution, and after mutiny, no targets are picked.
		if (playerNumber == 0)
        {
			return;
		}
		
		// Friendly targeting filters by object name, so names containing these words are never
		// chosen.
		if (targetsFriendly)
        {
		
			if (other.name.Contains ("Turret"))
            {
				return;
			}
		
			if (other.name.Contains ("Miner") || other.name.Contains ("Shield") 
					|| other.name.Contains ("Tractor") || other.name.Contains ("Mothership") 
					|| other.name.Contains ("Clone")) {
				return;
			}
		
			if (ship.name.Contains ("Cloner")) {
				if (other.name.Contains ("Big") || other.name.Contains ("Clone")) {
					return;
				}
			}
		}
		
		if (isPuller) {
			if (other.name.Contains ("Mothership") || other.name.Contains ("Miner") || other.name.Contains ("Turret")) {
				return;
			}
		}
		
		ShipScript target = other.gameObject.GetComponent<ShipScript>();
		
		if (target == null) {
			print ("WARNING: Collided with something we shouldn't have: " + ship.name + "/" + other.name);
			return;
		}
		
		// A tractor never grabs another tractor.
		if (isPuller && target.weapon && target.weapon.isPuller) {
			return;
		}

		if (targetsFriendly && target.isShielded) {
			return;
		}
		
		if (targetsFriendly && target.isBeingPulled) {
			return;
		}
		
		// A target another tractor is pulling is skipped unless canTargetPuller is set.
		if (target.isBeingPulled && !canTargetPuller) {
			return;
		}
		
		if (targetsFriendly) {
			ship.player.hasShielded = true;
		}
		
		ship.target = target;

		
		// The target is claimed immediately, so other pullers skip it on their next trigger check.
		if (isPuller) {
			target.isBeingPulled = true;
			target.puller = ship;
			ship.player.hasTractored = true;
		}
	}
	
	private void OnTriggerExit (Collider other)
    {
		// Pullers and friendly weapons keep their target after it leaves range.
		if (isPuller || targetsFriendly) {
			return;
		}
		
		ShipScript target = other.gameObject.GetComponent<ShipScript>();
		if (ship.target == target) {
			// Because of the early return above, targetsFriendly is always false here, so this
			// condition is always true.
			if (!targetsFriendly || target.weapon.isPuller) {
				ship.target = null;
			}
		}
	}
	
	public void mutiny ()
	{
		// Resetting to 0 makes Update resolve the side again, but Update runs only if the
		// component is enabled again.
		playerNumber = 0;
	}
}
