/*
 * Flashes two muzzle sprites and bullet particles while a gun fires. Play starts the effect and
 * plays a sound at most once per soundCooldown, Stop hides it, and Update swaps the two flashes
 * every rate seconds.
 */
using UnityEngine;

public class MuzzleScript : MonoBehaviour
{
	public GameObject flash1, flash2;
	public ParticleEmitter bullets;
	private float time;
	public float rate = 0.5f;
	private bool pause = true;
	public BattleshipScript fighter;

	private float lastFired = -1.0f;
	public float soundCooldown = 0.5f;

	// Use this for initialization
	void Awake()
	{
		enabled = false;
	}
	
	public void Play()
	{
		if (!enabled || Time.time - lastFired > soundCooldown) {
			fighter.player.main.sfxScript.Play("FireGun", fighter.cachedTransform.position);
			lastFired = Time.time;
		}
		enabled = true;

		// The first Play after Stop shows flash1 but leaves the component disabled; the next Play
		// enables Update.
		if (pause) {
			flash1.renderer.enabled = true;
			pause = false;
			enabled = false;
		}
	}
	
	public void Stop()
	{
		flash1.renderer.enabled = false;
		flash2.renderer.enabled = false;
		pause = true;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (pause) {
			bullets.emit = false;
			return;
		}
		
		bullets.emit = true;
		if (Time.time > time) {
			time = Time.time + rate;
			// Flipping both at once alternates the two flashes, because they start in opposite
			// states.
			flash1.renderer.enabled = !flash1.renderer.enabled;
			flash2.renderer.enabled = !flash2.renderer.enabled;
		}
	}
}
