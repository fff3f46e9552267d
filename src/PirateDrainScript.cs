/*
 * A ship that beams its target with a laser, dealing damage and passing the same amount to
 * drainScript.healShips. Awake spawns the laser as a child and hides the aura. attack turns the
 * beam and aura on and starts a 0.25 s warm-up per firing run. It deals damage only once both the
 * warm-up and the cooldown allow, and only when the ship is not remote. stopFiring ends the run.
 * NetworkAct mirrors the beam on copies owned by another peer, based on the nAttacking flag.
 */
using UnityEngine;

public class PirateDrainScript : BattleshipScript {
	
	public DrainScript drainScript;
	private MiningLaserScript laser;
	private float laserWait;
	private bool laserTrip;
	public GameObject aura;
	/// <summary>
	/// The warm-up is in milliseconds and is divided by 1000 to compare with Time.time.
	/// </summary>
	private float laserDelay = 250f;
	
	// Use this for initialization
	void Awake () {
		initShip();
		drainScript.initWeapon(this);
		GameObject laserObj = (GameObject)Instantiate(Resources.Load("DrainLaserPrefab"), cachedTransform.position, cachedTransform.rotation);
		laser = (MiningLaserScript)laserObj.GetComponent("MiningLaserScript");
		laser.transform.parent = cachedTransform;
		laser.drainer = this;
		
		aura.renderer.enabled = false;
	}
	
	public override void NetworkAct() {
		//Network Instance
		if (MainScript.IsNetworkedGame() && networkView && !networkView.isMine) {
			if (drainScript) {
				drainScript.enabled = false;
				if (drainScript.collider) {
					drainScript.collider.enabled = false;
				}
			}
			if (nAttacking && laser && target && aura) {
				laser.Fire(cachedTransform, cachedTransform.position, target.cachedTransform);
				aura.renderer.enabled = true;
			}else{
				stopFiring();	
			}
			return;
		}
	}
	
	public override void SetRank(int weaponRank, int hullRank) {
		weaponPower *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		maxHealth *= PlayerScript.RANK_START + (hullRank * PlayerScript.RANK_MOD);
		
		if (player.playerNumber == 1) {
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_DEF) == 1) {
				maxHealth *= 1.1f;
				weaponPower *= 1.1f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_DEF) == 2) {
				maxHealth *= 1.15f;
				weaponPower *= 1.15f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_DEF) == 3) {
				maxHealth *= 1.25f;
				weaponPower *= 1.25f;
			}
		}
		
		if (player.getDifficulty() == 1) {
			maxHealth *= 1.15f;
			weaponPower *= 1.15f;
		}
		if (player.getDifficulty() == 2) {
			maxHealth *= 1.25f;
			weaponPower *= 1.25f;
		}
		currentHealth = maxHealth;
	}
	
	protected override void stopFiring() {
		laser.StopFire();
		// Clearing laserTrip makes the next run wait through the warm-up again.
		laserTrip = false;
		aura.renderer.enabled = false;
		nAttacking = false;
	}
	
	protected override void attack() {
		if (target == null) {
			return;
		}
		
		// Example: if a run starts at Time.time 10, damage can land only after 10.25.
		if (!laserTrip) {
			laserWait = Time.time + (laserDelay/1000);
			laserTrip = true;
		}
		laser.Fire(cachedTransform, cachedTransform.position, target.cachedTransform);
		aura.renderer.enabled = true;	
		
		nAttacking = true;
		
		// Remote ships show the beam but apply no damage or healing here.
		if (isShipRemote) {
			return;
		}
		
		if (!checkAndFireWeaponCooldown(getWeaponCooldown())) {
			return;
		}
		
		if (laserTrip && Time.time > laserWait) {
			target.damage(weaponPower, false);
			// Healing uses the same weaponPower that was just dealt as damage.
			drainScript.healShips(weaponPower);
		}
	}
}
