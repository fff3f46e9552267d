/*
 * Homing rocket that accelerates to a top speed, steers toward its target while still
 * accelerating, and expires after a delay given in milliseconds. On trigger contact it damages any
 * ship it touched, spawns hit effects and sound, and places either a poison cloud or an explosive
 * damage area sized from its fields. firingShip must be set before the first Update, since the
 * layer choice and the hit sound read through it.
 */
using UnityEngine;

public class RocketScript : MonoBehaviour {
	public ShipScript target;
	public ShipScript firingShip;

	public float throttle;
	public float topspeed;
	public float accel;

	private Transform cachedTransform;

	public float rotationDampening = 1.0F;

	public float damage;

	private float timer;

	public float delay;

	public bool poisonCloud;
	public float explosionDamage;
	public float explodeRadius;

	public int firingShipNumber;

	public bool ignoreDestroy;
	
	public bool isRemoteRocket;

	void Awake () {
		cachedTransform = this.transform;

		// Delay is in milliseconds: 2500 gives a lifetime of 2.5 seconds.
		timer = Time.time + delay / 1000;
	}
	
	// Update is called once per frame
	void Update () {
		// Layers 12 and 13 separate the rockets of players 1 and 2; other player numbers keep the
		// current layer.
		if (firingShip.player.playerNumber == 1) { this.gameObject.layer = 12; }
		if (firingShip.player.playerNumber == 2) { this.gameObject.layer = 13; }

		if(Time.time > timer) {
			Destroy(this.gameObject);
			return;
		}

		Accel();
		// Steering stops once throttle reaches topspeed, so a rocket at full speed flies straight.
		if(target != null && throttle < topspeed) {
			RotateToward(target.cachedTransform.position);
		}
		if (isRemoteRocket) {
			// Remote copies travel 5% faster than local ones.
			cachedTransform.Translate(Vector3.forward * throttle * Time.deltaTime*1.05f);
		} else {
			cachedTransform.Translate(Vector3.forward * throttle * Time.deltaTime);
		}
	}

	public void Accel () {
		if(throttle < topspeed) {
			throttle += accel * Time.deltaTime;
		}

		if(throttle > topspeed) {
			throttle = topspeed;
		}
	}
	
	protected void RotateToward(Vector3 loc) {
		if (loc == cachedTransform.position) {
			return;
		}
		
		Quaternion q = Quaternion.LookRotation(loc - cachedTransform.position);
		
		if(throttle > 0) {
			// Dividing by throttle makes faster rockets turn more slowly: at throttle 10 and
			// dampening 1 the blend is deltaTime/10 per frame.
			cachedTransform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * rotationDampening/throttle);
		}
	}

	void OnTriggerEnter(Collider other) {
		GameObject otherObject = other.gameObject;

		//double check if hit a groundunit
		ShipScript groundShip = otherObject.GetComponent<ShipScript>();
		if(groundShip && firingShip)
		{
			// Only the side where the firing ship is local applies direct damage.
			if(!firingShip.isShipRemote) {
				groundShip.damage(damage, false);
			}
		}

		//all explosions here
		Instantiate(Resources.Load("ExplosionSmall"), transform.position, transform.rotation);
		firingShip.player.main.sfxScript.Play("BomberHit", transform.position);

		if (poisonCloud) {
			// poison explosion effects if exists
			otherObject = (GameObject)Instantiate(Resources.Load("PoisonDamagePrefab"), transform.position, transform.rotation);
			if(otherObject)
			{
				ExplosionScript es = otherObject.GetComponent<ExplosionScript>();
				if(es)
				{
				if (isRemoteRocket) {
						// A remote rocket's cloud carries zero damage.
						explosionDamage = 0;
					}
					es.explosionDamage = explosionDamage;
					es.firingShip = firingShip;
					es.firingShipNumber = firingShipNumber;
					es.collider.GetComponent<SphereCollider>().radius = explodeRadius;
				}
			}
		} else {
			// explosion effects, if exists
			GameObject go = (GameObject)Instantiate(Resources.Load("ExplosiveDamagePrefab"), transform.position, transform.rotation);
			ExplosionScript ex = go.GetComponent<ExplosionScript>();
			ex.explosionDamage = explosionDamage;
			ex.firingShip = firingShip;
			go.collider.GetComponent<SphereCollider>().radius = explodeRadius;
		}

		// With ignoreDestroy set, the rocket survives contacts and can trigger again until its
		// lifetime ends.
		if (!ignoreDestroy) {
			Destroy(this.gameObject);
		}
	}
}
