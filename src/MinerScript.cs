/*
 * Drives a miner ship through a repeating cycle in act: Sending flies to the target chosen by
 * acquireTarget, Mining stays put and fires the laser until totalMineTime has passed, and
 * Returning flies back to player.minerSpawnPos(), where resources are recorded and Sending starts
 * again. Node ownership is shared with MiningNodeScript through its current and waiting fields.
 * acquireTarget claims a free slot, and finishing or destruction calls freeMining to release the
 * node or hand it on. When player.minersHeal is set and the mothership is damaged, the mothership
 * becomes the target and act switches to healMotherAction. In networked games, nFiringLaser and
 * the player's start and stop RPCs keep other screens' lasers in step.
 */
using UnityEngine;

public class MinerScript : ShipScript {
	
	/// <summary>
	/// Phase of the cycle: arriving at a node moves Sending to Mining, passing totalMineTime moves
	/// Mining to Returning, and reaching the spawn position moves Returning back to Sending.
	/// </summary>
	enum Status {Sending, Returning, Mining};

	public MiningNodeScript node;
	public MiningLaserScript laser;

	public float totalMineTime; //seconds
	private float startMineTime;
	
	/// <summary>
	/// Holds a node transform, the mothership transform while healing, or null; when it is null,
	/// act only decelerates.
	/// </summary>
	public Transform miningTarget;
	private Status status;
	
	//debug
	public int status1;
	
	/// <summary>
	/// A zenith miner keeps zenithNode between trips, may start mining without holding the node's
	/// current slot, and records zenith instead of metal.
	/// </summary>
	public bool minesZenith;
	public MiningNodeScript zenithNode;
	
	/// <summary>
	/// Sets the orbit direction while healing; false negates the spin rate.
	/// </summary>
	public bool rotateClock = true;

	// Use this for initialization
	void Awake () {
		initShip();
		
		status = Status.Sending;
		
		GameObject laserPrefab = (GameObject) Instantiate(Resources.Load("MiningLaserPrefab"), cachedTransform.position, cachedTransform.rotation);
		this.laser = (MiningLaserScript) laserPrefab.GetComponent("MiningLaserScript");
		this.laser.transform.parent = transform;
	}
	
	/// <summary>
	/// The factors multiply together. For example, totalMineTime 10 with perk level 3 and
	/// difficulty 2 gives 10 * 0.75 * 0.75 = 5.625 seconds. The perk applies only to player 1, and
	/// other perk or difficulty values leave the time unchanged.
	/// </summary>
	public void SetupPerks() {
		if (this.player.playerNumber == 1) {
			if (PlayerStats.getPerk(PlayerStats.perk.MINING_TIME) == 1) {
				this.totalMineTime *= 0.9f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.MINING_TIME) == 2) {
				this.totalMineTime *= 0.85f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.MINING_TIME) == 3) {
				this.totalMineTime *= 0.75f;
			}
		}
		
		if (this.player.getDifficulty() == 1) {
			this.totalMineTime *= 0.85f;
		} else if (this.player.getDifficulty() == 2) {
			this.totalMineTime *= 0.75f;
		}
	}
	
	/// <summary>
	/// Shows or hides the laser at endLaserLoc according to the mirrored nFiringLaser flag.
	/// </summary>
	public override void NetworkAct() {
		if (this.nFiringLaser) {
			this.laser.Fire(this.cachedTransform, this.endLaserLoc, null);
		} else {
			this.stopFiring();
		}
	}
	
	public override void SetRank(int weaponRank, int hullRank) {
		//not applicable
	}
	
	/// <summary>
	/// The zenith path returns early, so it never shows floating text. The metal floater appears
	/// only for player 1 while the GUI is visible.
	/// </summary>
	void recordResources() {
		if (minesZenith) {
			player.addZenith();
			print ("new zenith: " + player.zenithMetal);
			return;
		}
		player.addResources();
		if (!this.player.main.hideGUI && this.player.playerNumber == 1) {
			GameObject metalFloaterGO = (GameObject)Instantiate(Resources.Load("sct_metalPrefab"), cachedTransform.position, cachedTransform.rotation);
			ScrollingCombatText metalFloater = (ScrollingCombatText) metalFloaterGO.GetComponent("ScrollingCombatText");
			metalFloater.shipTransform = this.cachedTransform;
			metalFloater.Activate(player.metalStack);
		}
	}

	protected override void act() {
		this.name = "Miner(Player" + this.player.playerNumber + ")";
	
		//cleanup if mothership destroyed.
		if (this.player.mothership == null) {
			Destroy(this.gameObject);
			return;
		}
	
		// Copies the state into status1 as an int so it can be inspected.
		this.status1 = (int) this.status;

		if (this.miningTarget != null)
		{
			//heal mothership
			if (this.player.minersHeal && !minesZenith && this.miningTarget == this.player.mothership.transform) {
				healMotherAction();
				return;
			}
		
			if (this.status == Status.Sending) { //move toward mining node
				//catch node lost bug
				if (this.node != null && this.node.current != this && this.node.waiting != this && !minesZenith) {
					print ("Miner bad state, dropped target");
					this.node = null;
					this.miningTarget = null;
					return;
				}
				this.RotateToward(this.miningTarget.transform.position);
				// The arrival radius is 8 units. A miner holding only the waiting slot decelerates
				// here and retries every frame until freeMining moves it into current.
				if (Vector3.Distance(this.cachedTransform.position, this.miningTarget.position) < 8) {
					//only begin mining if we are current, not waiting
					if (this.node != null && (this.node.current == this || minesZenith)) {
						player.main.sfxScript.Play("MinerLaserFire", cachedTransform.position);
						this.status = Status.Mining;
						this.startMineTime = Time.time;
					}
					this.Deccel ();
				} else {
					this.Accel ();
				}
				// Keeps the laser off for the whole outbound flight.
				this.stopFiring();
			} else if (this.status == Status.Returning) { //return to docking bay
				// Non-zenith miners drop node and target at once. Steering uses minerSpawnPos
				// directly, and this branch runs on later frames only while miningTarget is set
				// again, which acquireTarget's Returning branch does.
				if (!minesZenith) {
					this.node = null;
					this.miningTarget = null;
				}
				this.RotateToward(player.minerSpawnPos());
				this.Accel ();
				// Within 2 units of the spawn position, the load is deposited and the next trip
				// begins.
				if (Vector3.Distance (this.cachedTransform.position, player.minerSpawnPos()) < 2) {
					recordResources();
					this.status = Status.Sending;
				}
			} else if (this.status == Status.Mining) { //mine
				float miningTime = Time.time - this.startMineTime;
				
				this.Deccel ();
				this.Drift();
				this.RotateToward(miningTarget.transform.position);
				
				// freeMining passes the node to its waiting miner, if there is one, before this
				// miner lets go of it.
				if (miningTime > this.totalMineTime) { //finished mining
					this.status = Status.Returning;	
					if (this.node) this.node.freeMining();
					this.miningTarget = null;
					this.node = null;
					this.stopFiring();
				} else {
					
					//update other screens
	 				if (Network.isClient || Network.isServer) {
						// The flag makes the start RPC go out once per mining session; stopFiring
						// clears it.
						if (!this.nFiringLaser) {
							this.player.RPC_StartMining(this.shipId, this.miningTarget.position);
							this.nFiringLaser = true;
						}
					}
					
					//fire laser to gather
					this.laser.Fire(this.cachedTransform, this.miningTarget.position);
				}
			}
		} else {
			this.Deccel();
		}
	}
	
	/// <summary>
	/// startMineTime is reused as the heal timer, giving 10 health every 3 seconds. If it was set
	/// long ago, the first 10 points land on the first frame. At full health the miner goes back to
	/// Sending and stops its laser.
	/// </summary>
	void healMotherAction() {
		if (mothership.currentHealth >= mothership.maxHealth) {
			this.status = Status.Sending;
			stopFiring();
			return;
		}
		
		int spinRate = 4;
		
		float miningTime = Time.time - this.startMineTime;
		if (miningTime > 3f) {
			//mine
			mothership.currentHealth += 10f;
			startMineTime = Time.time;
		}
				
		if (!rotateClock) spinRate *= -1;
 		// Faces the mothership, then orbits its position around world up at spinRate degrees per
 		// second; at 4, one full circle takes 90 seconds.
 		this.cachedTransform.LookAt(mothership.transform);
		this.cachedTransform.RotateAround(mothership.transform.position, Vector3.up, spinRate * Time.deltaTime);
		
		this.laser.Fire(this.cachedTransform, mothership.transform.position);
	}
	
	/// <summary>
	/// Priority order: repairing the mothership, then (while Sending) the closest node with a free
	/// current slot, then the closest node with a free waiting slot. While Returning the target is
	/// the mothership. miningTarget changes only when a new target is found.
	/// </summary>
	protected override void acquireTarget() {
		//reparing mothership first
		if (player.minersHeal && player.mothership.currentHealth < player.mothership.maxHealth) {
			this.miningTarget = player.mothership.transform;
			return;
		}
	
		Transform newTarget = null;
		
		if (this.status == Status.Sending) {
			if (this.mothership != null && this.miningTarget == this.mothership.cachedTransform.transform) {
				this.miningTarget = null;
				this.stopFiring();
			}
			
			if (this.node == null) {
				if (minesZenith) {
					node = zenithNode;
				} else {
					//mine closest available node
					this.node = this.GetClosestNode();
					if (this.node != null && this.node.current == null) {
						this.node.current = this;	
					} else {
						this.node = null;
					}
				}

				// Also used by a zenith miner whose zenithNode is null.
				if (node == null){
					//mine closest available waiting node
					this.node = this.GetClosestWaitingNode();
					if (this.node != null && this.node.waiting == null) {
						this.node.waiting = this;	
					} else {
						this.node = null;
					}
				}
			}
			if (this.node != null) {
				newTarget = this.node.transform;
			}
		} else if (this.status == Status.Returning) {
			if (this.mothership) newTarget = this.mothership.transform;
		}

		if (newTarget != null) {
			this.miningTarget = newTarget;
		}
	}
	
	/// <summary>
	/// Does a linear scan that skips destroyed entries and keeps the nearest node with an empty
	/// current slot. Returns null if every node is taken or the list is empty.
	/// </summary>
	MiningNodeScript GetClosestNode() {
		MiningNodeScript closest = null;
		foreach(MiningNodeScript node in this.player.GetNodes()) {
			if (node == null)
				continue;
			if (closest == null) {
				if (node.current == null) closest = node;
			} else if ((Vector3.Distance(this.cachedTransform.position, node.transform.position) < Vector3.Distance(this.cachedTransform.position, closest.transform.position)) && node.current == null) {
				closest = node;
			}
		}
		
		return closest;
	}
	
	/// <summary>
	/// Works the same way as GetClosestNode, but tests the waiting slot.
	/// </summary>
	MiningNodeScript GetClosestWaitingNode() {
		MiningNodeScript closest = null;
		foreach(MiningNodeScript node in this.player.GetNodes()) {
			if (node == null)
				continue;
			if (closest == null) {
				if (node.waiting == null) closest = node;
			} else if ((Vector3.Distance(this.cachedTransform.position, node.transform.position) < Vector3.Distance(this.cachedTransform.position, closest.transform.position)) && node.waiting == null) {
				closest = node;
			}
		}
		
		return closest;
	}
	
	/// <summary>
	/// Only the owning copy in a networked game sends the stop RPC, and only once, because the flag
	/// is cleared afterwards. The local laser is stopped in every case.
	/// </summary>
	protected override void stopFiring() {
		//update other screens
	 	if (MainScript.IsNetworkedGame() && this.networkView && this.networkView.isMine && this.player && this.nFiringLaser){
			this.player.RPC_StopMining(shipId);
			nFiringLaser = false;
		}   
	
		this.laser.StopFire();
	}
	
	/// <summary>
	/// Releasing the node promotes any waiting miner. Remote copies that are not shutting down
	/// spawn their own explosion and sound.
	/// </summary>
	void OnDestroy() {
		//free node
		if (this.node != null) {
			this.node.freeMining();	
		}	
		
		if (this.player) {
			this.player.zenithMiners.Remove(this);
			this.player.minerCount--;
			this.player.enemy.shipsKilled++;
			this.player.shipsLost++;
		}	
		
		if (MainScript.IsNetworkedGame() && this.networkView && !this.networkView.isMine && !this.shuttingDown && !player.main.isShuttingDown) {
			// local explosion
			Instantiate(Resources.Load("Explosion"), this.cachedTransform.position, this.cachedTransform.rotation);
			if (this.sfxScript) {
				this.sfxScript.Play("NormalExplosion", this.cachedTransform.position);
			}
		}
	}
	
}
