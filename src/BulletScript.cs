using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the projectiles a ship fires at its target: railguns (RailgunScript) and shells
/// (BomberBulletScript). The firing code sets damage, target, firingShip and speed right after
/// Instantiate; a peer's copy of a networked shot also sets isRemoteBullet and deals no damage.
///
/// The bullet sits on a trigger collider. Like rockets it takes layer 12 (player 1) or 13 (player
/// 2), so it only touches the enemy's ships, and every enemy ship it touches is hit: hit() is
/// called with that ship and the firing ship.
///
/// A piercing bullet (the railguns) is aimed at its target once, at launch, then flies straight on
/// through every ship in its path, hitting each one once, until its lifetime runs out. Any other
/// bullet (a shell) homes on its target while the target lives, and is used up by its first hit;
/// with no target (a peer's copy of a shell) it flies straight along the rotation it was fired
/// with.
/// </summary>
public class BulletScript : MonoBehaviour
{
	public float damage;
	public ShipScript target;
	public ShipScript firingShip;
	public float speed;
	public bool isRemoteBullet;

	/// <summary>
	/// Seconds of flight before the bullet is removed without hitting anything.
	/// </summary>
	public float lifeTime = 4;
	public bool piercing;

	protected Transform cachedTransform;
	/// <summary>
	/// The side that fired, kept from the first frame on so the bullet still knows it once its
	/// ship is gone.
	/// </summary>
	protected PlayerScript firingPlayer;
	private float timer;
	private bool launched;
	private List<ShipScript> alreadyHit = new List<ShipScript>();

	void Awake() {
		cachedTransform = transform;
		timer = Time.time + lifeTime;
	}

	void Update() {
		if (firingShip != null && firingShip.player != null) {
			firingPlayer = firingShip.player;
		}
		// Set every frame from the firing side, as rockets do: 12 touches player 2's ships and 13
		// player 1's.
		if (firingPlayer != null) {
			if (firingPlayer.playerNumber == 1) { gameObject.layer = 12; }
			if (firingPlayer.playerNumber == 2) { gameObject.layer = 13; }
		}

		if (Time.time > timer) {
			Destroy(gameObject);
			return;
		}

		bool homing = !piercing && target != null && target.isAlive() && target.player != firingPlayer;
		if (!launched) {
			// A railgun leaves its muzzle pointed at the target and keeps that line.
			if (target != null && target.cachedTransform != null) {
				AimAt(target.cachedTransform.position);
			}
			launched = true;
		} else if (homing) {
			AimAt(target.cachedTransform.position);
		}

		float step = speed * Time.deltaTime;
		// A shell that would reach its target within this frame's flight hits it here, so a fast
		// shell cannot pass through its target between two physics steps.
		if (homing && Vector3.Distance(cachedTransform.position, target.cachedTransform.position) <= step) {
			cachedTransform.position = target.cachedTransform.position;
			strike(target);
			return;
		}
		cachedTransform.Translate(Vector3.forward * step);
	}

	void OnTriggerEnter(Collider other) {
		ShipScript ship = other.gameObject.GetComponent<ShipScript>();
		if (ship != null) {
			strike(ship);
		}
	}

	/// <summary>
	/// Ships of the firing side are passed over (a ship that changed sides in flight); a piercing
	/// bullet hits each ship once and flies on, any other bullet is used up by its first hit.
	/// </summary>
	private void strike(ShipScript ship) {
		if (ship == null || alreadyHit.Contains(ship)) {
			return;
		}
		if (firingPlayer != null && ship.player == firingPlayer) {
			return;
		}
		alreadyHit.Add(ship);
		hit(ship, firingShip);
		if (!piercing) {
			Destroy(gameObject);
		}
	}

	private void AimAt(Vector3 loc) {
		if (loc == cachedTransform.position) {
			return;
		}
		cachedTransform.rotation = Quaternion.LookRotation(loc - cachedTransform.position);
	}

	/// <summary>
	/// The direct hit: damage to the ship that was hit. Only the side that owns the shot deals it,
	/// and a shot whose firing ship is gone deals nothing.
	/// </summary>
	protected virtual void hit(ShipScript hit, ShipScript firingShip) {
		if (hit == null || firingShip == null) {
			return;
		}
		if (!isRemoteBullet) {
			hit.damage(damage, false);
		}
	}
}
