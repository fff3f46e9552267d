/*
 * Draws the tractor beam as a two-point LineRenderer with particles at the target end. Fire hooks
 * it to two transforms and turns the line and particles on. Update then tracks those transforms
 * each frame and switches everything off once either is destroyed. StopFire clears them and
 * disables the component.
 */
using UnityEngine;

/// <summary>
/// The beam that pulls objects toward the Tractor.
/// </summary>
public class TractorLaserScript : MonoBehaviour {
	
	public LineRenderer line;
	public Transform start;
	public Transform end;
	public ParticleEmitter pe;
    public TractorShipScript tractor;

	// Use this for initialization
	void Awake ()
	{
		line.enabled = false;
	}

	// Update is called once per frame
	void Update ()
	{
		// Stop if we don't see the start and end
		if (!start || !end) {
			line.enabled = false;
			enabled = false;
			
			pe.emit = false;
			pe.useWorldSpace = true;
			pe.enabled = false;
			
			pe.renderer.enabled = false;
			return;
		}
		
		line.SetPosition (0, start.position);
		line.SetPosition (1, end.position);
		
		if (pe != null) {
			pe.transform.position = 
				new Vector3 (end.position.x, -0.1f, end.position.z);
			pe.transform.rotation = end.rotation;
		}
		
		transform.position = end.position;
	}
	
	public void Fire (Transform start, Transform end)
	{
		if (!start && !end) {
			line.enabled = false;
			enabled = false;
			
			pe.emit = false;
			pe.useWorldSpace = true;
			return;
		}
		
		this.start = start;
		this.end = end;

		transform.position = end.position;
		
		if (line != null) {
			line.SetPosition (0, start.position);
			line.SetPosition (1, end.position);
			line.enabled = true;
		}
		
		if (pe != null) {
			pe.transform.position = 
				new Vector3 (end.position.x, -0.1f, end.position.z);
			// Local-space particles follow the emitter while the beam is on; StopFire switches
			// them back to world space.
			pe.useWorldSpace = false;
			pe.emit = true;
			pe.enabled = true;
			pe.renderer.enabled = true;
		}
		
		// enabled is false only on the first Fire after a stop, so the sound plays once per beam
		// rather than on every repeated call.
		if (!enabled) {
			tractor.player.main.sfxScript.Play ("FireTractor", start.position);
		}
		
		enabled = true;
	}
	
	public void StopFire ()
	{	
		if (line != null) {
			line.enabled = false;
		}
		
		if (pe != null) {
			pe.emit = false;
			pe.useWorldSpace = true;
			pe.enabled = false;
			
			pe.renderer.enabled = false;
		}
		
		start = null;
		end = null;
		
		enabled = false;
	}
}
