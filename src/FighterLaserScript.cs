using UnityEngine;

/// <summary>
/// Line-renderer beam that follows two transforms each frame while enabled.
/// </summary>
public class FighterLaserScript : MonoBehaviour {
	
	public LineRenderer line;
	public Transform start;
	public Transform end;
	
	// effects
	public ParticleEmitter pe;	
	
	
	Vector3 point;
	
	public ShipScript fighter;
	
	void Awake()
	{
		line.enabled = false;
		if (pe) pe.emit = false;
	}

	void RotateToward(Transform target)
	{
		transform.rotation = Quaternion.LookRotation(target.position - transform.position);
	}

	void Update () {

		// When either end is destroyed, the beam and its effects switch themselves off.
		if ((start == null) || (end == null))
		{
			line.enabled = false;
			this.enabled = false;
			// turn off the effects
			if (pe) pe.emit = false;
			return;
		}
		
		// update line
		point = end.position;
		line.SetPosition(0, start.position);
		line.SetPosition(1, point);
	
		//update effects
		if (pe) pe.transform.position = end.position;
		transform.position = end.position;
		
	}
	
	public void Fire(Transform start, Transform end, int shipType = 0)
	{
	
		// Only both ends null cancels the shot; a single null end would throw on the position
		// reads below.
		if ((start == null) && (end == null))
		{
			line.enabled = false;
			this.enabled = false;
			return;
		}
		
		// update ships changed
		this.start = start;
		this.end = end;
	
		transform.position = end.position;
	
		// update line
		point = end.position;
		if (line != null)
		{
			line.SetPosition(0, start.position);
			line.SetPosition(1, point);
			line.enabled = true;
		}
		
		// update effects
		if (pe)
		{
			pe.transform.position = end.position;
			// Particles point back toward the shooter.
			RotateToward(start);
			pe.emit = true;
		}
		
		// Play laser sound if not already trigger
		// calling Fire repeatedly per frame has no point re-playing the laser if already playing
		if (!this.enabled)
		{
			string laserName = "FireFighter";
			// Set per ship type but never read afterwards.
			float delay = 0.7f;
			if (shipType == 1)
			{
				laserName = "FireMinion";
				delay = 0.35f;
			}
			// Type 2, the cloner beam, stays silent here; the cloner plays its own sound.
			if (shipType != 2) fighter.player.main.sfxScript.Play(laserName, start.position);
		}

		
		this.enabled = true;
		
	}
	
	public void StopFire()
	{
		if (line != null) line.enabled = false;
		start = null;
		if (pe) pe.emit = false;
		this.enabled = false;
	}
	

	
}
