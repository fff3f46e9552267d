/*
 * Draws a flickering beam between two endpoints for a short life and applies one hit of damage
 * halfway through it. A spawner calls a SetPositions overload to fix the endpoints, with a ship or
 * a fixed Transform as the start and a ship as the end, then calls SetDamage. Each frame, Update
 * then tracks the ships and alternates mat1 and mat2 every flipRate ms. It destroys the object
 * after lifeMillis. Copies marked isRemote only draw and never deal damage.
 */
using UnityEngine;

public class LaserMarkerScript : MonoBehaviour {
	private float spawnTime;	
	public long  lifeMillis = 750;
	public int flipRate = 100;	
	private ShipScript ship1;
	private ShipScript ship2;
	
	private Vector3 position1;
	private Vector3 position2;
	
	private Transform staticLoc;
	
	private LineRenderer line;
	
	private float damage;
	
	private bool damageDone = false;
	
	public Material mat1;
	public Material mat2;
	
	public float flipTimer;
	
	public bool isRemote = false;
	// Use this for initialization
	void Awake () {
		spawnTime = Time.time;
		line = this.GetComponent<LineRenderer> ();
		line.material = mat1;
		line.enabled = false;
	}
	// Update is called once per frame
	void Update () {
		float currentTime = Time.time - spawnTime;
		float millis = currentTime * 1000f;
		// With lifeMillis 750 the object is destroyed after 0.75 s, and its damage lands once past
		// 375 ms.
		if (millis > lifeMillis) {
			Destroy (this.gameObject);
		}
		// damageDone limits this to one hit, and no hit lands if the target ship is already gone.
		if ((!isRemote) && (millis > lifeMillis / 2) && (!damageDone) && (ship2)) {
			ship2.damage(damage,false);
			damageDone = true;
		}
		if (Time.time > flipTimer) {
			flipTimer = Time.time + (flipRate) / 1000.0f;
			
			// The name is matched with Contains because a renderer's material instance can carry a
			// suffix on its name.
			if (line.material.name.Contains(mat1.name)) {				
				line.material = mat2;
			} else {				
				line.material = mat1;
				
			}
		}
		// With no fixed start Transform, the beam hides once either ship is gone.
		if (staticLoc == null) {
			if (ship1 == null || ship2 == null) {
				line.enabled = false;
			}
		}
		if (ship1) {
			line.SetPosition(0, ship1.cachedTransform.position);
			position1 = ship1.cachedTransform.position;
		} else {	
			if (staticLoc) {
				line.SetPosition (0, staticLoc.position);
				position1 = staticLoc.position;
			} else {
				// A lost endpoint stays at its last cached position, so the beam end freezes
				// instead of jumping.
				line.SetPosition (0, position1);
			}
		}
		if (ship2) {
			line.SetPosition (1, ship2.cachedTransform.position);
			position2 = ship2.cachedTransform.position;
		} else {
			line.SetPosition (1, position2);
		}
	}

	internal void SetPositions(Transform laserLoc1, ShipScript b) {
		// If either argument is missing nothing is set, and the line stays disabled from Awake.
		if (laserLoc1 && b) {
			staticLoc = laserLoc1;
			ship2 = b;
			
			position1 = staticLoc.position;
			position2 = ship2.cachedTransform.position;
			
			line.SetPosition(0, staticLoc.position);
			line.SetPosition(1, ship2.cachedTransform.position);
			line.enabled = true;
		}
	}

	internal void SetPositions(ShipScript a, ShipScript b) {
		if (a && b) {
			ship1 = a;
			ship2 = b;
			position1 = ship1.cachedTransform.position;
			position2 = ship2.cachedTransform.position;
			
			line.SetPosition (0, ship1.cachedTransform.position);
			line.SetPosition (1, ship2.cachedTransform.position);
			line.enabled = true;
			}
	}
	
	internal void SetDamage(float weaponPower) {
		// On remote copies damage stays 0.
		if (!isRemote) {
			damage = weaponPower;
		}
	}
}
