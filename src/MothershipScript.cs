/*
 * Controls a mothership: it applies perk and difficulty stat bonuses, regenerates out of combat,
 * slides back and forth while facing the world origin, and attacks in a faction-specific way.
 * Awake sets the faction from substrings of the object name. Alliance spawns a minion, Pirate
 * fires rockets cycling through its launch points, and Exile fires a chain laser that hops between
 * nearby enemies. Networked games mirror attacks through Network.Instantiate or player RPCs.
 */
using UnityEngine;
using System.Collections.Generic;

public class MothershipScript : BattleshipScript {
	
	/// <summary>
	/// More than one flag can be true, in which case attack runs every matching branch.
	/// </summary>
	private bool alliance=false, pirate=false, exile=false;
	

	public Transform[] rocketPositions;
	private int rocketIndex;
	
	/// <summary>
	/// laserNumHops is the maximum number of extra chain targets, laserPowerChange is the damage
	/// lost per hop, and maxHopRange is the largest distance from one hop to the next.
	/// </summary>
	public int laserNumHops;
	public int laserPowerChange;
	public float maxHopRange;
	public Transform laserLoc1;
	
	/// <summary>
	/// driftRange bounds world z in both directions; driftRate is speed in units per second.
	/// </summary>
	public int driftRange=2;
	public float driftRate=0.15f;
	public bool driftDirection;
	
	public bool enableAttack=true;
	
	/// <summary>
	/// Health regained per second while out of combat; 0 turns regeneration off.
	/// </summary>
	public float regenOOC;
	public bool allowDrift=true;

	// Use this for initialization
	void Awake () {
		initShip();
		if (name.Contains("Alliance")) this.alliance = true;
		if (name.Contains("Pirate")) this.pirate = true;
		if (name.Contains("Exile")) this.exile = true;
	}
	
	/// <summary>
	/// For example, maxHealth 1000 with alliance perk 3 and difficulty 2 gives 1000 * 1.25 * 1.25 =
	/// 1562.5. currentHealth is refilled after each step, and weaponPower scales the same way.
	/// </summary>
	public void SetupPerks() {
		if (this.player.playerNumber == 1) {
			if (this.alliance) {
				if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_MOTHERSHIP) == 1) {
					this.maxHealth *= 1.1f;
					this.currentHealth = this.maxHealth;
					this.weaponPower *= 1.1f;
				} else if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_MOTHERSHIP) == 2) {
					this.maxHealth *= 1.15f;
					this.currentHealth = this.maxHealth;
					this.weaponPower *= 1.15f;
				} else if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_MOTHERSHIP) == 3) {
					this.maxHealth *= 1.25f;
					this.currentHealth = this.maxHealth;
					this.weaponPower *= 1.25f;
				}
			}
			
			if (this.exile) {
				if (PlayerStats.getPerk(PlayerStats.perk.EXILE_MOTHERSHIP) == 1) {
					this.maxHealth *= 1.1f;
					this.currentHealth = this.maxHealth;
					this.weaponPower *= 1.1f;
				} else if (PlayerStats.getPerk(PlayerStats.perk.EXILE_MOTHERSHIP) == 2) {
					this.maxHealth *= 1.15f;
					this.currentHealth = this.maxHealth;
					this.weaponPower *= 1.15f;
				} else if (PlayerStats.getPerk(PlayerStats.perk.EXILE_MOTHERSHIP) == 3) {
					this.maxHealth *= 1.25f;
					this.currentHealth = this.maxHealth;
					this.weaponPower *= 1.25f;
				}
			}
			
			if (this.pirate) {
				if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_MOTHERSHIP) == 1) {
					this.maxHealth *= 1.1f;
					this.currentHealth = this.maxHealth;
					this.weaponPower *= 1.1f;
				} else if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_MOTHERSHIP) == 2) {
					this.maxHealth *= 1.15f;
					this.currentHealth = this.maxHealth;
					this.weaponPower *= 1.15f;
				} else if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_MOTHERSHIP) == 3) {
					this.maxHealth *= 1.25f;
					this.currentHealth = this.maxHealth;
					this.weaponPower *= 1.25f;
				}
			}
		}
		
		if (this.player.getDifficulty() == 1) {
			this.maxHealth *= 1.15f;
			this.currentHealth = this.maxHealth;
			this.weaponPower *= 1.15f;
		} else if (this.player.getDifficulty() == 2) {
			this.maxHealth *= 1.25f;
			this.currentHealth = this.maxHealth;
			this.weaponPower *= 1.25f;
		}
	}
	
	/// <summary>
	/// The remote copy uses the enemy material and a fixed shipId of 1.
	/// </summary>
	public override void NetworkAct() {
		renderer.material = matEnemy;
		this.shipId = 1;
	}
	
	protected override void act() {
		if (player && MainScript.IsNetworkedGame() && networkView && networkView.isMine) {
			renderer.material = this.matYou;
		}

		//regenerate when out of combat
		if (this.regenOOC > 0f && !this.isInCombat()) {
			// For example, regenOOC 5 gives back 5 health per second, capped at maxHealth.
			this.currentHealth += Time.deltaTime * this.regenOOC;
			if (this.currentHealth > this.maxHealth) {
				this.currentHealth = this.maxHealth;
			}
		}


		MothershipDrift();
	
		if (this.status == Status.Idle)	{
			this.stopFiring();
		} else if (this.status == Status.Attacking && this.target != null){
			// The target is dropped once it is beyond weapon.range.
			float distance = Vector3.Distance(this.cachedTransform.position, this.target.cachedTransform.position);

			//check if we're still within range of target
			if (distance < weapon.range) {
				attack();
			} else {
				target = null;
			}
		}
	}
	
	void MothershipDrift()
	{
		// Faces the origin every frame, even when drift is off.
		cachedTransform.rotation = Quaternion.LookRotation(Vector3.zero - cachedTransform.position);
		
		//do not drift if healing
		if (this.player.minersHeal || !this.allowDrift) return;
	
		// Translate moves in local space, and the turn points are checked on world z; reaching
		// +driftRange or -driftRange reverses the direction. Player 2 uses mirrored directions.
		if (this.driftDirection) {
			Vector3 direction;
			if (this.player.playerNumber != 2) direction = Vector3.left;
			else direction = Vector3.right;
			cachedTransform.Translate(direction * Time.deltaTime * this.driftRate);
			if (this.cachedTransform.position.z > this.driftRange) {
				this.driftDirection = false;
			}
		} else {
			Vector3 direction;
			if (this.player.playerNumber != 2) direction = Vector3.right;
			else direction = Vector3.left;
			cachedTransform.Translate(direction * Time.deltaTime * this.driftRate);
			if (this.cachedTransform.position.z < -this.driftRange) {
				this.driftDirection = true;
			}
		}		
	}
	
	/// <summary>
	/// Does nothing, so the Idle branch of act has no effect for motherships.
	/// </summary>
	protected override void stopFiring() {

	}
	
	protected override void attack(){

		// Remote copies return here; they receive attacks through the RPCs sent below.
		if (MainScript.IsNetworkedGame() && networkView && !networkView.isMine) return;
	
		if (this.target == null || this.enableAttack == false) return;
		
		if (!this.checkAndFireWeaponCooldown(this.getWeaponCooldown())) {
			return;
		}
		
		GameObject prefab;
		if (alliance){
			// minion funnel
			prefab = null;
	 		if (Network.isClient || Network.isServer) {
				// Network.Instantiate makes the minion exist on every peer.
				prefab = (GameObject) Network.Instantiate(Resources.Load("AllianceMinion"), cachedTransform.position, cachedTransform.rotation, 0);
			} else {
				prefab = (GameObject) Instantiate(Resources.Load("AllianceMinion"), transform.position, transform.rotation);
			}
			
			prefab.name = "AllianceMinion(Player" + this.player.playerNumber + ")";
			ExileMinionScript parts = (ExileMinionScript) prefab.GetComponent("ExileMinionScript");
			parts.SetPlayer(this.player);	
			parts.transform.rotation = new Quaternion(transform.rotation.x, Random.value, transform.rotation.z, Random.value);
 			parts.SetMat();
 			
 			//modify drone slightly
 			parts.rotationDampening = 1f;
 			parts.weapon.range = 10f;
 			parts.weapon.targettingRange = this.weapon.range;
 			parts.weaponPower = this.weaponPower;
 			parts.weapon.canTargetPuller = true;
 			parts.target = target;
 			
 			parts.firingShip = this;
		}
		
		if (pirate){
			// Wraps before use, so the index is valid whenever the array is not empty.
			if (this.rocketIndex >= this.rocketPositions.Length) {
				this.rocketIndex = 0;
			}
			prefab = (GameObject) Instantiate(Resources.Load("MothershipRocketPrefab"), this.rocketPositions[this.rocketIndex].position, this.rocketPositions[this.rocketIndex].rotation);
			RocketScript rocketScript = (RocketScript) prefab.GetComponent("RocketScript");
			rocketScript.firingShip = this;
			rocketScript.target = this.target;
			rocketScript.damage = this.weaponPower;

 			if (Network.isClient || Network.isServer) {
 				this.player.remote_firerocket(this.shipId, this.target.shipId, this.rocketPositions[this.rocketIndex].position, this.rocketPositions[this.rocketIndex].rotation);	
			}
			this.rocketIndex++;
		}
		
		if (exile){
			// The first marker runs from laserLoc1 to the target at full power. Each later hop
			// runs from the previous hop and loses index * laserPowerChange. For example, power
			// 100 with a change of 20 gives 100, 80, 60 and 40.
			List<ShipScript> tList = this.getTargetList(this.target);
			ShipScript prev = this.target;
			ShipScript previousHop = null;
			
			//first hop
			prefab = (GameObject) Instantiate(Resources.Load("ExileLaserMarker"), prev.cachedTransform.position, prev.cachedTransform.rotation);
			LaserMarkerScript marker = (LaserMarkerScript) prefab.GetComponent("LaserMarkerScript");
			marker.SetPositions(this.laserLoc1, prev);
			marker.SetDamage(this.weaponPower);
			previousHop = prev;
			int id1 = prev.shipId;
			
			int id2 = -1;
			int id3 = -1;
			int id4 = -1;
			int id5 = -1;
			
			int index = 1;
			foreach (ShipScript t in tList) {
				if (t == null) 
					continue;
				// Minions stay in the hop list but get no marker; the next marker links from the
				// last hop that was not a minion.
				if (t.name.Contains("Minion")) {
					continue;
				}
				
				// Only the first four extra hop ids go into the RPC; any further hops are drawn
				// only locally.
				if (id2 == -1) {
					id2 = t.shipId;
				} else if (id3 == -1) {
					id3 = t.shipId;
				} else if (id4 == -1) {
					id4 = t.shipId;
				} else if (id5 == -1) {
					id5 = t.shipId;
				}
				
				prefab = (GameObject) Instantiate(Resources.Load("ExileLaserMarker"), t.cachedTransform.position, t.cachedTransform.rotation);
				marker = (LaserMarkerScript) prefab.GetComponent("LaserMarkerScript");
				marker.SetPositions(previousHop, t);
				marker.SetDamage(this.weaponPower - (index*this.laserPowerChange));
				previousHop = t;
				index++;
				prev = t;
			}
			if (Network.isClient || Network.isServer) {
 				this.player.RPC_Chain(this.shipId, id1, id2, id3, id4, id5);	
			}
		}
	}
	
	/// <summary>
	/// Builds the chain greedily. Each step picks the nearest living enemy within maxHopRange of
	/// the previous hop that is not already chosen and is not the first target. It stops early when
	/// none is left and returns at most laserNumHops ships.
	/// </summary>
	List<ShipScript> getTargetList(ShipScript firstHop) {
		List<ShipScript> ret = new List<ShipScript>();
		ShipScript closest;
		ShipScript prev = firstHop;
		float dist;
		
		for (int i=0;i<this.laserNumHops;i++) {
			dist = float.MaxValue;
			closest = null;
			if (player == null) print ("player!");
			if (player.enemy == null) print ("enemy!");
			if (player.enemy.ships == null) print ("ships!");
			foreach (KeyValuePair<int, ShipScript> kvp in player.enemy.ships) {
				ShipScript s = kvp.Value;
				
				//validate
				if (s == null || !s.isAlive()) continue;
				float distToPrev = Vector3.Distance(prev.cachedTransform.position, s.cachedTransform.position);
				if (ret.Contains(s) || distToPrev > maxHopRange || s.Equals(prev) || s.Equals(firstHop)) {
					continue;
				}
				if (distToPrev < dist) {
					closest = s;
					dist = distToPrev;
				}
			}
			if (closest != null) { //found target, add to list and continue search
				ret.Add(closest);
				prev = closest;
			} else { //no valid targets left
				break;
			}
 		}
		return ret;
	}
	
	public void disableAttack() {
		enableAttack = false;
	}
	
	/// <summary>
	/// Scales maxHealth and refills current health to the new maximum.
	/// </summary>
	public void modifyMaxHealth(float f) {
		maxHealth *= f;
		currentHealth = maxHealth;
	}
}
