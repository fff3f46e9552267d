/*
 * Drives a tractor ship that hovers near the enemy mothership until its weapon trigger assigns a
 * target, then pulls that target back toward its own mothership. acquireTarget turns having a
 * target into the Pulling status, and act moves the ship according to that status. pulling and
 * stopFiring keep the laser and the target's isBeingPulled and puller fields in step. nAttacking
 * records the beam state so remote copies in a networked game can mirror it in NetworkAct.
 */
using UnityEngine;

/// <summary>
/// The Tractor class. Similar to a Fighter, except it pulls targets toward it. 
/// For more details see ShipScript.
/// </summary>
public class TractorShipScript : ShipScript
{
	protected enum Status {Sending, Pulling};
	public float mothershipHoverRange;
    public float range;
	protected Status status = Status.Sending;

	private TractorLaserScript laser;
	
	private void Awake ()
    {
        initShip();
        // Makes the detection circle skip motherships, miners, turrets and other pullers, and mark
        // whatever it targets as pulled by this ship.
        weapon.isPuller = true;
        cachedTransform.rotation = new Quaternion(cachedTransform.rotation.x, Random.value, cachedTransform.rotation.z, cachedTransform.rotation.w);
        status = Status.Sending;

        GameObject o = (GameObject)Instantiate(Resources.Load("TractorLaserPrefab"), cachedTransform.position, cachedTransform.rotation);
        laser = (TractorLaserScript)o.GetComponent("TractorLaserScript");
        laser.tractor = this;
        
        laser.transform.parent = cachedTransform;
	}

    public override void NetworkAct()
    {
        // Only remote copies are driven here; for the owning copy the method does nothing.
        if (MainScript.IsNetworkedGame() && networkView && !networkView.isMine)
        {
            if (nAttacking && laser && target)
            {
                pulling();
            }
            else
            {
                stopFiring();
            }

            return;
        }
    }
	
	public override void SetRank (int weaponRank, int hullRank)
	{
		// Weapon rank scales both speed and range; hull rank scales only health.
		topspeed *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
        range *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		maxHealth *= PlayerScript.RANK_START + (hullRank * PlayerScript.RANK_MOD);
		
		if (player.playerNumber == 1) 
		{
			// Perk levels 1, 2 and 3 give 10, 15 and 25 percent, and difficulty multiplies on top
			// of that, so perk 3 at difficulty 2 gives 1.25 × 1.25 = 1.5625 times health and
			// speed.
			if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_OFF) == 1) {
				maxHealth *= 1.1f;
				topspeed *= 1.1f;
			}
		
			if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_OFF) == 2) {
				maxHealth *= 1.15f;
				topspeed *= 1.15f;
			}
		
			if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_OFF) == 3) {
				maxHealth *= 1.25f;
				topspeed *= 1.25f;
			}
		}
		
		if (player.getDifficulty() == 1) {
			maxHealth *= 1.15f;
			topspeed *= 1.15f;
		}
		
		if (player.getDifficulty() == 2) {
			maxHealth *= 1.25f;
			topspeed *= 1.25f;
		}
		
		currentHealth = maxHealth;
	}

	// Sets our status depending on whether we have a target
	protected override void acquireTarget ()
	{
		if (target == null) {
			status = Status.Sending;
		} else {
			// If we do have one, start pulling it
			status = Status.Pulling;
		}
	}
	
	// Decides what action to take
	protected override void act ()
	{
		// Stop if the enemy mothership is missing
		if (!player.enemy.mothership) {
			Deccel ();
			return;
		}
		
		// Our default state, hover near the enemy mothership until a target comes along
		if (status == Status.Sending) {
            stopFiring();

            if (player.enemy.mothership)
            {
                RotateToward(player.enemy.mothership.cachedTransform.position);
            }

			if (Vector3.Distance (cachedTransform.position, player.enemy.mothership.cachedTransform.position)
					< mothershipHoverRange) {
				Deccel ();
			} else {
				Accel ();
				Drift ();
			}

		// If we have a target attempt to pull it to us
		} else if (status == Status.Pulling) {
			if (target == null || !target.isAlive ()) {
				status = Status.Sending;
                stopFiring();
			} else {
				// Another tractor has claimed this target, so this ship drops it; on the next act
				// the null target sets status back to Sending and stops the beam.
				if (target.puller != this)
                {
					target = null;
					return;
				}
				
                if (player.mothership)
                {
                    if (Vector3.Distance(cachedTransform.position, player.mothership.cachedTransform.position) > mothershipHoverRange)
                    {
                        RotateToward(player.mothership.cachedTransform.position);
                        Accel();
                    }
                    else
                    {
                        Deccel();
                        Drift();
                    }
                }
				pulling ();
			}
		}
	}
	
	private void pulling ()
	{
		if (target) {
			laser.Fire (cachedTransform, target.cachedTransform);
			target.isBeingPulled = true;
			target.puller = this;
		}
        nAttacking = true;
	}
	
	protected override void stopFiring ()
	{
		if (target != null) {
			target.isBeingPulled = false;
			target.puller = null;
		}
        nAttacking = false;
		laser.StopFire ();
	}
}
