/*
 * A support ship that escorts a friendly ship and shields it instead of attacking. act drives
 * local play: with no target it flies back toward its own mothership and hovers within weapon
 * range, and with a target it matches the target's speed, follows it, and calls shield with
 * shieldBoost while showing a laser beam and a particle bubble on it. NetworkAct redraws the same
 * beam and bubble on copies this client does not own, using the synced nAttacking flag. Both paths
 * first build the emitters through MakeShield, which is retried each frame until it succeeds.
 */
using UnityEngine;

public class ShieldShipScript : ShipScript {
	
	public float shieldBoost;
	public float hoverRange;
	
	public LineRenderer laser;
	
	ParticleEmitter shieldPE;
	
	public Material shieldMatEnemy;
	public Material shieldMatFriendly;
	
	bool madeShield;
	
	protected enum Status {
		Sending,
		Shielding
	}
	protected Status status;
	
	void Awake () {
		initShip();
		// The weapon picks friendly ships, so its target is the ship to shield.
		weapon.targetsFriendly = true;
	}
	
	public override void NetworkAct() {
	
		if (!madeShield) {
			MakeShield();
			return;
		}
		
	
		if (MainScript.IsNetworkedGame()) {
		
			// if you're the client, use your own stats
			if (!networkView || networkView.isMine) {
				// Owned or non-networked copies are driven by act, so only remote copies continue.
				return;
			}
			
			
			if (nAttacking && laser && target) {
		    	if (!target.isShielded) {
		    		laser.SetPosition(0, cachedTransform.position);
					laser.SetPosition(1, target.cachedTransform.position);
					target.shield(this, shieldBoost);
					laser.enabled = true;
		    	}
		 	}
		 	else {
		 		stopFiring();
		 	}
			
			// The beam and bubble are repositioned every frame while the laser stays on, so they
			// track the moving target.
			if (laser.enabled) {
				laser.SetPosition(0, cachedTransform.position);
				laser.SetPosition(1, target.cachedTransform.position);
				
				shieldPE.transform.position = target.cachedTransform.position;
				
				shieldPE.renderer.enabled = true;
				shieldPE.emit = true;
			
				// The bubble is 6 units wide on ships whose name contains "Big" and 4 on others.
				if (target.name.Contains("Big")) {
					shieldPE.minSize = 6f;
					shieldPE.maxSize = 6f;
				}
				else {
					shieldPE.minSize = 4f;
					shieldPE.maxSize = 4f;
				}
			}
			
			return;
		
		}
	}
	
	void MakeShield () {
		// needed hack for other clients
		if (player == null) {
			return;
		}
		
		// The "Enemy" variant is used for ships not on the local side: player 1 seen from a
		// client, player 2 seen from the server, or player 2 offline.
		string shieldUsed = "ShieldBubble";
		
		if (Network.isClient || Network.isServer) {
			if (Network.isClient && player.playerNumber == 1) {
				shieldUsed += "Enemy";
			}
			
			if (Network.isServer && player.playerNumber == 2) {
				shieldUsed += "Enemy";
			}
		}
		else {
			if (player.playerNumber == 2) {
				shieldUsed += "Enemy";
			}
		}

		// This first bubble is later moved onto the target and starts hidden.
		GameObject shieldObj = (GameObject)Instantiate(Resources.Load(shieldUsed));
			
		shieldPE = shieldObj.GetComponent<ParticleEmitter>();
		shieldPE.transform.parent = transform;
		shieldPE.emit = false;
		
		// This second bubble sits on this ship at a fixed size of 2.5 and always emits.
		shieldObj = (GameObject)Instantiate(Resources.Load(shieldUsed), transform.position, Quaternion.identity);
		
		ParticleEmitter ownShieldPE = shieldObj.GetComponent<ParticleEmitter>();
		ownShieldPE.minSize = 2.5f;
		ownShieldPE.maxSize = 2.5f;
		ownShieldPE.transform.parent = transform;
		ownShieldPE.emit = true;
		
		// Set only after both emitters exist, so an early return above makes act and NetworkAct
		// try again next frame.
		madeShield = true;
	}
	
	public override void SetRank(int weaponRank, int hullRank) {
		shieldBoost *= PlayerScript.RANK_START + (weaponRank*PlayerScript.RANK_MOD);
		maxHealth *= PlayerScript.RANK_START + (hullRank*PlayerScript.RANK_MOD);

		// The perk bonus applies only to player 1's ships; perk and difficulty multiply together,
		// e.g. perk level 3 with difficulty 2 gives 1.25 × 1.25 = 1.5625 times the ranked values.
		if (player.playerNumber == 1) {
			// alliance perk check
			if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_DEF) == 1) {
				maxHealth *= 1.10f;
				shieldBoost *= 1.10f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_DEF) == 2) {
				maxHealth *= 1.15f;
				shieldBoost *= 1.15f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_DEF) == 3) {
				maxHealth *= 1.25f;
				shieldBoost *= 1.25f;
			}
		}
		
		if (player.getDifficulty() == 1) {
			maxHealth *= 1.15f;
			shieldBoost *= 1.15f;
		}
		if (player.getDifficulty() == 2) {
			maxHealth *= 1.25f;
			shieldBoost *= 1.25f;
		}
		
		// Health is refilled to the new maximum.
		currentHealth = maxHealth;
	}
	
	protected override void acquireTarget() {

		if (target == null) {
			status = Status.Sending;
		}
		else {
			status = Status.Shielding;
		}
	}
	
	protected override void act() {
	
		// don't do anything until we've made the shield particle emitter
		if (!madeShield) {
			MakeShield();
			return;
		}
		
		// Once the enemy mothership is gone the ship just slows down.
		if (player.enemy.mothership == null) {
			Deccel();
			return;
		}
		
		// unshield when no target or target is being pulled
		if (target == null || target.isPulling()) {
			status = Status.Sending;
			laser.enabled = false;
			shieldPE.renderer.enabled = false;
			shieldPE.emit = false;
			target = null;
		}
		
		// The ship accelerates while farther than weapon.range from home and slows inside it, so
		// it hovers within that radius.
		if (status == Status.Sending && !isBeingPulled) {
			RotateToward(player.mothership.cachedTransform.position);
			float distToHome = Vector3.Distance(player.mothership.cachedTransform.position, cachedTransform.position );
			if (distToHome > weapon.range) {
				Accel();
			}
			else {
				Deccel();
			}
			return;
		}
		
		if (status == Status.Shielding) {
			// if we're in the middle of accepting a shield from another ship
			if (target.shielder != null && target.shielder != this) {
				// Another ship is already shielding this target, so this one lets it go.
				target = null;
				return;
			}
			RotateToward(target.cachedTransform.position);
			
			// Copying the target's speeds, with decel slightly above its top speed, lets the
			// escort keep pace.
			accel = target.accel;
			decel = target.topspeed*1.1f;
			
			topspeed = target.topspeed;

			float distToTarget = Vector3.Distance( target.cachedTransform.position, cachedTransform.position );
			
			// For example, with range 10 the ship chases at distance 11 but drops the shield once
			// past 12.
			if (distToTarget > weapon.range) {
				Accel();
				
				// if we've caught up, no need to shield target
				if (target.isShielded && distToTarget > weapon.range + 2f) {
					nAttacking = false;
					target.unShield();
				
					laser.enabled = false;
					shieldPE.renderer.enabled = false;
					shieldPE.emit = false;
				}
			}
			else {
				// Inside range it keeps pace only while the target accelerates and is over half
				// the range away.
				if (target.IsAccel() && distToTarget > weapon.range / 2f) {
					Accel();
				}
				else {
					Deccel();
				}
				
				
				// shield regardless of distance
				if (!target.isShielded) {
					laser.SetPosition(0, cachedTransform.position);
					laser.SetPosition(1, target.cachedTransform.position);
					nAttacking = true;
					target.shield(this, shieldBoost);
					
					laser.enabled = true;
				
					// The sound plays only on the frame shielding starts, since it is guarded by
					// !isShielded.
					player.main.sfxScript.Play("FireShield", cachedTransform.position);
				}
			}
		}
		
		if (laser.enabled) {
			laser.SetPosition(0, cachedTransform.position);
			laser.SetPosition(1, target.cachedTransform.position);
			
			shieldPE.transform.position = target.cachedTransform.position;
			
			shieldPE.renderer.enabled = true;
			shieldPE.emit = true;
			
			if (target.name.Contains("Big")) {
				shieldPE.minSize = 6f;
				shieldPE.maxSize = 6f;
			}
			else {
				shieldPE.minSize = 4f;
				shieldPE.maxSize = 4f;
			}
		}
	}
	
	/// <summary>
	/// The null checks let this run before MakeShield has created the emitter.
	/// </summary>
	protected override void stopFiring() {
		// unshield target
		if (target != null) {
			nAttacking = false;
			
			target.unShield();
			target.isShielded = false;
		}
		
		status = Status.Sending;
		
		if (laser) {
			laser.enabled = false;
		}
		
		if (shieldPE) {
			shieldPE.renderer.enabled = false;
			shieldPE.emit = false;
		}
	}
	
	public void SetLaserColor() {
		// Player 1's ships, and every ship on a client, get a blue beam; others get red, both
		// fading to white.
		if (player.playerNumber==1 || Network.isClient) {
			Color newColor = new Color(41f/255f,171f/255f,226f/255f);
			laser.SetColors(newColor, Color.white);
		}
		else {
			laser.SetColors(Color.red, Color.white);
		}
	}
}
