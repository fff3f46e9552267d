using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The heal circle of the pirate drain ship (Medic): what the ship drains from its target is
/// given back to the friendly ships within healRange.
/// </summary>
public class DrainScript : MonoBehaviour
{
	public float healRange = 10f;
	private ShipScript ship;

	public void initWeapon(ShipScript ship) {
		this.ship = ship;
	}

	public void healShips(float amount) {
		if (ship == null || ship.player == null) return;
		foreach (KeyValuePair<int, ShipScript> pair in ship.player.ships) {
			ShipScript s = pair.Value;
			if (s == null || s == ship) continue;
			if (Vector3.Distance(ship.cachedTransform.position, s.cachedTransform.position) <= healRange) {
				s.heal(amount);
			}
		}
	}
}
