using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The heal aura of the Cyborg Medic (PirateDrainScript). It sits on its own child of the ship with
/// a trigger sphere, like the weapon's detection circle, but it looks for its own side's ships:
/// layer 11 touches player 1's ships and layer 10 player 2's. It keeps the ships inside the sphere,
/// and each time the Medic's beam drains its target, healShips gives every friendly ship in the
/// aura the amount drained. The Medic itself and motherships are not healed.
/// </summary>
public class DrainScript : MonoBehaviour {

	private ShipScript ship;
	public float healRadius;
	private List<ShipScript> inRange = new List<ShipScript>();

	/// <summary>
	/// Sizes the sphere to healRadius, as WeaponScript.initWeapon does with targettingRange.
	/// </summary>
	public void initWeapon(ShipScript ship) {
		this.ship = ship;
		GetComponent<SphereCollider>().radius = healRadius;
	}

	// The layer follows the ship's side every frame, so after a mutiny the aura heals the new
	// side.
	private void Update() {
		if (ship == null || ship.player == null) {
			return;
		}
		if (ship.player.playerNumber == 1) {
			gameObject.layer = 11;
		}
		if (ship.player.playerNumber == 2) {
			gameObject.layer = 10;
		}
	}

	private void OnTriggerEnter(Collider other) {
		ShipScript s = other.gameObject.GetComponent<ShipScript>();
		if (s != null && !inRange.Contains(s)) {
			inRange.Add(s);
		}
	}

	private void OnTriggerExit(Collider other) {
		ShipScript s = other.gameObject.GetComponent<ShipScript>();
		if (s != null) {
			inRange.Remove(s);
		}
	}

	/// <summary>
	/// Ships destroyed inside the aura are dropped here; a ship that has changed sides is skipped.
	/// </summary>
	public void healShips(float amount) {
		if (ship == null || ship.player == null) {
			return;
		}
		for (int i = inRange.Count - 1; i >= 0; i--) {
			ShipScript s = inRange[i];
			if (s == null) {
				inRange.RemoveAt(i);
				continue;
			}
			if (s == ship || s.player != ship.player || s.name.Contains("Mothership")) {
				continue;
			}
			s.heal(amount);
		}
	}
}
