/*
 * Moves a timed bullet forward each frame and, at a fixed interval, spawns an area shock at its
 * position. Update checks the lifetime deadline and the horizontal bounds, moves the bullet, then
 * asks the cooldown check whether a pulse is due. Each shock gets this bullet's radius, damage and
 * owner, plus its transform.
 */
using UnityEngine;

public class ShockBulletScript : MonoBehaviour {

	public float shockRadius;
	public ParticleEmitter pe1, pe2;

	// Bullet behavior
	public float speed;
	public float damage;
	public ShipScript firingShip;

	/// <summary>
	/// Starting at -1 makes the first check see Time.time + 1, so a shockPulse under one second
	/// fires a pulse on the first frame.
	/// </summary>
	protected float lastFired = -1;
	/// <summary>
	/// An absolute Time.time deadline, not a duration.
	/// </summary>
	public float timer;

	public float shockPulse;
    //Update is called once per frame
    protected void Update() {
		if (Time.time > timer) {
			killBullet();
		}

		// Kill bullet if outside screen bounds
		if (transform.position.x > 250 || transform.position.x < -250) {
			killBullet();
		}

		// Move the bullet
		transform.Translate (Vector3.forward * speed * Time.deltaTime);

		if (checkAndFireWeaponCooldown ()) {
			shock();
		}
	}

	private void shock() {

		GameObject shock = (GameObject)Instantiate(Resources.Load("AOEShockPrefab"), transform.position, transform.rotation);

		AOEShockScript script = shock.GetComponent<AOEShockScript>();
		script.damageRadius = shockRadius;
		script.damageAmount = damage;
		script.player = firingShip.player;
		script.firingShip = firingShip;
		script.bulletLoc = transform;
	}
	
	private void killBullet()
	{
		Destroy(this.gameObject);
	}
	
	protected void RotateToward(Vector3 loc) {
		Quaternion targetRotation = Quaternion.LookRotation(loc-transform.position);
		transform.rotation = Quaternion.Slerp (transform.rotation, targetRotation, Time.deltaTime * 8.0f);
	}

	private bool checkAndFireWeaponCooldown() {
		float timeSinceLastFire = Time.time - lastFired;

		// A pulse of 0.5 fires on roughly every frame that comes at least half a second after the
		// previous shock.
		if (timeSinceLastFire > shockPulse) {
			lastFired = Time.time;
			return true;
		}

		return false;
	}
}
