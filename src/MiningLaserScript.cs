/*
 * Draws a beam from a start transform to either a fixed end point or a moving end transform, with
 * optional dust and glow emitters at the impact point. Fire and StopFire flip a firing flag, so
 * repeated calls in the same state do nothing. Update follows the endpoints each frame and
 * disables the component once StopFire has cleared start.
 */
using UnityEngine;

public class MiningLaserScript : MonoBehaviour
{
    public ParticleEmitter dust;
	public ParticleEmitter glow;
	public LineRenderer line;
	
	public Transform start;
	public Vector3 end;
	private Vector3 point;
	
	private Transform endTransform;

	private bool firing;
	
	public PirateDrainScript drainer;
	
	void Awake()
	{
		if (dust) {
			dust.emit = false;
		}
		if (glow) {
			glow.emit = false;
		}
		// The beam stays hidden until Fire enables it.
		line.enabled = false;
	}
	
	void Update()
	{
		// StopFire nulls start, so the first Update afterwards turns the component off.
		if (this.start == null) {
			this.enabled = false;
			return;
		}
	
		//animate impact point
		if (this.endTransform) {
			point = this.endTransform.position;
		}
		if (dust) {
			this.dust.transform.position = point;
		}
		if (glow) {
			this.glow.transform.position = point;
			// Glow particles move at half the beam length; for example, a 10-unit beam gives a
			// speed of 5.
			this.glow.localVelocity = Vector3.forward * Vector3.Distance(start.position, point)/2;
		}
		
		//update line
		this.line.SetPosition(0, start.position);
		if (this.endTransform) {
			this.line.SetPosition(1, this.endTransform.position);
		} else {
			this.line.SetPosition(1, this.end);
		}
		
		//update
		this.transform.position = point;
		this.RotateToward (this.start);
	}
	
	void RotateToward(Transform target){
		this.transform.rotation = Quaternion.LookRotation(target.position - this.transform.position);
	}
	
	public void Fire(Transform start, Vector3 end, Transform endTransform=null)
	{
		if (this.firing) {
			return;
		}
		this.firing = true;
		
		if (start == null) {
			return;
		}
	
		this.start = start;
		this.endTransform = endTransform;
		this.end = end;

		transform.position = end;
		if (endTransform) {
			this.point = endTransform.position;
		} else {
			this.point = end;
		}
		if (dust != null) {
			dust.emit = true;
		}
		if (glow != null) {
			glow.renderer.enabled = true;
			glow.emit = true;
		}
		if (light != null) {
			light.enabled = true;
		}
		if (line != null) {
			// Both points start at the source, so the beam appears only once Update sets the real
			// end.
			line.SetPosition(0, start.position);
			line.SetPosition(1, start.position);
			line.enabled = true;
		}
		
		//first fire, play sound
		if (!enabled && this.drainer != null) {
			drainer.player.main.sfxScript.Play("FireDrain", start.position);
		}
		
		enabled = true;
	}
	
	public void StopFire()
	{
		if (!this.firing) {
			return;
		}
		this.firing = false;
		
		if (dust != null) {
			dust.emit = false;
		}
		if (glow != null) {
			glow.renderer.enabled = false;
			glow.emit = false;
		}
		if (light != null) {
			light.enabled = false;
		}
		if (line != null) {
			this.line.enabled = false;
		}
		this.start = null;
	}
	
}
