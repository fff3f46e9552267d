using UnityEngine;

/// <summary>
/// Base of every combat ship. With no target the ship flies toward the enemy mothership; once its
/// weapon circle offers a target it closes to within weapon.range and calls attack(), which each
/// subclass implements with its own cooldown check.
/// </summary>
public abstract class BattleshipScript : ShipScript
{
	/// <summary>
	/// Idle: has not had a target yet. Attacking: holds a target. Sending: lost or dropped its
	/// target and is heading for the enemy mothership again.
	/// </summary>
	public enum Status { Idle, Attacking, Sending }

	public Status status = Status.Idle;
	public float weaponPower;
	public float weaponCooldown; //seconds between shots

	/// <summary>
	/// Berserk scales the interval itself, so a berserkValue below 1 fires faster.
	/// </summary>
	protected float getWeaponCooldown() {
		if (isBerserked()) return weaponCooldown * berserkValue;
		return weaponCooldown;
	}

	protected abstract void attack();

	/// <summary>
	/// The target itself is picked by the weapon's trigger circle (WeaponScript); this only sets
	/// the status from it. A ship that loses its target goes back to Sending, while one that never
	/// had a target stays Idle.
	/// </summary>
	protected override void acquireTarget() {
		if (target != null && !target.isAlive()) {
			target = null;
		}
		if (target != null) {
			status = Status.Attacking;
		} else if (status == Status.Attacking) {
			status = Status.Sending;
		}
	}

	protected override void act() {
		// With the enemy mothership gone there is nothing left to fly at.
		if (player.enemy.mothership == null) {
			stopFiring();
			Deccel();
			return;
		}

		if (status == Status.Attacking && target != null) {
			float range = 0;
			if (weapon != null) range = weapon.range;

			RotateToward(target.cachedTransform.position);
			if (Vector3.Distance(cachedTransform.position, target.cachedTransform.position) > range) {
				// Close in on the target; nothing fires until it is within range.
				stopFiring();
				Accel();
			} else {
				// In range: hold position, keep facing the target and fire.
				Deccel();
				Drift();
				attack();
			}
		} else {
			// Idle or Sending: head for the enemy mothership until the weapon finds a target.
			stopFiring();
			RotateToward(player.enemy.mothership.cachedTransform.position);
			Accel();
			Drift();
		}
	}

	/// <summary>
	/// Default rank scaling: each rank multiplies weapon power and health by RANK_START + rank *
	/// RANK_MOD, then the computer's difficulty adds 15% or 25%. Health is refilled afterwards.
	/// </summary>
	public override void SetRank(int weaponRank, int hullRank) {
		weaponPower *= PlayerScript.RANK_START + weaponRank * PlayerScript.RANK_MOD;
		maxHealth *= PlayerScript.RANK_START + hullRank * PlayerScript.RANK_MOD;

		if (player != null) {
			if (player.getDifficulty() == 1) { maxHealth *= 1.15f; weaponPower *= 1.15f; }
			if (player.getDifficulty() == 2) { maxHealth *= 1.25f; weaponPower *= 1.25f; }
		}

		currentHealth = maxHealth;
	}
}
