/*
 * A suicide ship that flies at its target and detonates. act replaces the usual movement. With no
 * enemy mothership the ship slows down, and when idle it heads for that mothership at normal
 * speed. When attacking, it closes in at 1.5 times speed and calls attack once inside weapon
 * range. attack spawns an explosion carrying this ship's damage, radius and player, counts the sap
 * and destroys the ship. OnDestroy then lowers the ship count and plays the death effects.
 */
using UnityEngine;

public class PirateSapperScript : BattleshipScript {
	
	public float explodeDamage;
	public float explodeRadius;
	private float normalSpeed;
	private bool isShuttingDown;

	// Use this for initialization
	void Awake () {
		initShip();
		// Captured after initShip so act can restore it after the 1.5x attack boost.
		normalSpeed = topspeed;
		skill = PlayerScript.skill.OffensiveSupport;
	}
	
	/// <summary>
	/// Only the explosion stats and health scale, and weaponPower is left untouched. Values
	/// multiply in place, so this runs once per ship.
	/// </summary>
	public override void SetRank(int weaponRank, int hullRank) {
		explodeRadius *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		explodeDamage *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		maxHealth *= PlayerScript.RANK_START + (hullRank * PlayerScript.RANK_MOD);
		
		if (player.playerNumber == 1) {
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_OFF) == 1) {
				maxHealth *= 1.1f;
				explodeDamage *= 1.1f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_OFF) == 2) {
				maxHealth *= 1.15f;
				explodeDamage *= 1.15f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_OFF) == 3) {
				maxHealth *= 1.25f;
				explodeDamage *= 1.25f;
			}
		}
		
		if (player.getDifficulty() == 1) {
			maxHealth *= 1.15f;
			explodeDamage *= 1.15f;
		}
		if (player.getDifficulty() == 2) {
			maxHealth *= 1.25f;
			explodeDamage *= 1.25f;
		}
		currentHealth = maxHealth;
	}
	
	protected override void act() {
		if (player.enemy.mothership == null) {
			Deccel();
			return;
		}
		if (status == Status.Idle) {
			topspeed = normalSpeed;
			stopFiring();
			if (player.enemy.mothership != null) {
				RotateToward(player.enemy.mothership.cachedTransform.position);	
			}
			Accel();
			Drift();
		} else if (status == Status.Attacking && target != null) {
			// Example: a base top speed of 10 becomes 15 while chasing.
			topspeed = normalSpeed*1.5f;
			RotateToward(target.cachedTransform.position);
			if (Vector3.Distance(cachedTransform.position, target.cachedTransform.position) > weapon.range) {
				Accel();
			} else {
				attack();
				// Destroy takes effect at the end of the frame, so this still runs on the dying
				// ship.
				Deccel();
			}
		}
	}
	
	protected override void stopFiring() {
	}
	
	protected override void attack()
	{
		if (target == null) {
			return;
		}
		GameObject explodeDamageObj = (GameObject)Instantiate(Resources.Load("ExplosiveDamagePrefab"), transform.position, transform.rotation);

		ExplosionScript explodeDamageScript = explodeDamageObj.GetComponent<ExplosionScript>();
		explodeDamageScript.explosionDamage = explodeDamage;
		explodeDamageScript.player = player;

		// The collider radius sets the blast area.
		explodeDamageObj.collider.GetComponent<SphereCollider>().radius = explodeRadius;
		player.sapCount++;
		if (MainScript.IsNetworkedGame()) {
			// Network.Destroy removes the ship on every peer in networked games.
			Network.Destroy(gameObject);
		}else{
			Destroy(gameObject);
		}
	}
	
	void OnDestroy() {
		player.DecShipCount(skill);
		// Unity calls OnApplicationQuit before OnDestroy when quitting, so no explosion or sound
		// is spawned during shutdown. The ship count is still lowered in either case.
		if (!isShuttingDown) {
			Instantiate (Resources.Load("ExplosionLarge"), cachedTransform.position, cachedTransform.rotation);
			if (sfxScript) {
				sfxScript.Play("NormalExplosion", cachedTransform.position);
			}
		}
	}

	void OnApplicationQuit() {
        isShuttingDown = true;
    }
}
