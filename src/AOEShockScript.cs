using UnityEngine;

/// <summary>
/// Chain shock that damages each ship and draws a laser marker from bulletLoc to it.
/// </summary>
public class AOEShockScript : AOEScript {
	
	public float damageAmount;
	public float damageRadius;
	public Transform bulletLoc;
	private float lastSound = -1;
	private float soundCD = 0.3f;
	
	protected override void effect(ShipScript s){
		// Without a bulletLoc the shock does nothing.
		if (bulletLoc != null){
			s.damage(damageAmount, false);
			GameObject laserMarker = (GameObject)Instantiate(Resources.Load("ExileLaserMarker2"),s.cachedTransform.position, s.cachedTransform.rotation);
			LaserMarkerScript laserMarkerScript = (LaserMarkerScript)laserMarker.GetComponent("LaserMarkerScript");
			laserMarkerScript.SetPositions(bulletLoc, s);
			// Limits the sound to one every 0.3 s when many ships are hit together. lastSound
			// starts at -1, so the first hit plays.
			if( Time.time - lastSound > soundCD ){
				player.main.sfxScript.Play("FireShock",bulletLoc.transform.position);
				lastSound = Time.time;
			}
		}
	}
	protected override void kill(){
		Destroy(gameObject);
	}

	void Awake(){
		timer = Time.time + time;
	}
	
	// The radius is applied in Start: ShockBulletScript sets damageRadius only after Instantiate
	// has run Awake, so in Awake it would still be the prefab's value.
	void Start(){
		collider.GetComponent<SphereCollider>().radius = damageRadius;
	}
}
