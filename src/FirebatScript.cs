using UnityEngine;
using System.Collections;

/// <summary>
/// Splash weapon that tracks every ship inside its trigger and damages them all at once.
/// </summary>
public class FirebatScript : MonoBehaviour {

	private ShipScript ship;
	public ArrayList ships;
	
	int playerNumber;
	
	public void initWeapon(ShipScript ship)
	{
		this.ship = ship;
		// Must be called before any trigger event, since the ship list is created here.
		ships = new ArrayList();
	}

	// Update is called once per frame
	void Update () {
	
		if (ship == null) {
			return;
		}
		// Only the owning side deals damage, so remote copies do not double-hit.
		if (ship.isShipRemote) return;
		
		
		if (ship.player) {
			if (ship.player.playerNumber == 1) {
				// Layers 12 and 13 separate the two players' weapons for collision.
				gameObject.layer = 12;		
			}
			if (ship.player.playerNumber == 2) {
				gameObject.layer = 13;		
			}
		}
	}
	
	
	// needs to be fast, so whenever possible it should work locally
	public void damageShips(float damage)
	{
	
		if (ship == null) {
			return;
		}
		if (ship.isShipRemote) return;

		// go through every ship in range and damage it, splash damage 
		foreach(ShipScript s in ships) {
			if (s != null) {
				
				s.damage(damage, false);
			}
		}

	}
		
	void OnTriggerEnter (Collider other) {
		
		ShipScript s = (other.gameObject.GetComponent<ShipScript>());
		if (s) 
		{
				// The list is not filtered by side, so friendly ships in range are damaged too.
				ships.Add(s);
			
		}
	}
	
	
	void OnTriggerExit (Collider other) {

		ShipScript s = (other.gameObject.GetComponent<ShipScript>());
		if (s && ships.Contains(s)) 
		{
				ships.Remove(s);
		}
	}
}
