/*
 * A battleship whose attack is a chained laser. It hits its target, then hops to as many as
 * laserNumHops further enemies, each the nearest live non-minion within maxHopRange of the
 * previous hop. SetRank scales weapon power and health by rank, by a perk level for player 1, and
 * by AI difficulty, and adds hops per weapon rank. attack spawns one LaserMarker per link of the
 * chain. In networked games it sends the ids of this ship and of up to five chain targets through
 * RPC_Chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LaserShipScript : BattleshipScript {
	public int laserNumHops = 0;
	
	public int laserPowerChange = 0;
	
	public float maxHopRange = 0;
	// Use this for initialization
	void Awake () {
		initShip();
		lockInPlace = false;
	}

	public override void SetRank (int weaponRank, int hullRank) {
		weaponPower *= PlayerScript.RANK_START + weaponRank * PlayerScript.RANK_MOD;
		// Weapon rank 1 adds no hops; rank 3 adds two.
		laserNumHops += weaponRank - 1;
		
		maxHealth *= PlayerScript.RANK_START + hullRank * PlayerScript.RANK_MOD;
		
		// The multipliers stack: perk level 3 with difficulty 2 gives 1.25 × 1.25 = 1.5625 on both
		// health and weapon power.
		if (player.playerNumber == 1) {
			if ( PlayerStats.getPerk( PlayerStats.perk.ALLIANCE_AOE ) == 1 )
			{
				maxHealth *= 1.1f;
				weaponPower *= 1.1f;
			}
			if ( PlayerStats.getPerk( PlayerStats.perk.ALLIANCE_AOE ) == 2 )
			{
				maxHealth *= 1.15f;
				weaponPower *= 1.15f;
			}
			if ( PlayerStats.getPerk( PlayerStats.perk.ALLIANCE_AOE ) == 3 )
			{
				maxHealth *= 1.25f;
				weaponPower *= 1.25f;
			}
		}
		// scale damage per AI difficulty
		if (player.getDifficulty() == 1)
		{
			maxHealth *= 1.15f;
			weaponPower *= 1.15f;		
		}
		if (player.getDifficulty() == 2)
		{
			maxHealth *= 1.25f;
			weaponPower *= 1.25f;
		}
		// The ship starts each rank setting at full, scaled health.
		currentHealth = maxHealth;
	}


	protected override void attack()
	{
		if (target==null)
		{
			return;
		}
		// While the cooldown runs, nothing fires.
		if ( ! checkAndFireWeaponCooldown(getWeaponCooldown()) ) {
			return ;
		}	
		System.Collections.ArrayList targetList = getTargetList(target);	
				
		ShipScript lastShip = target;
		
		ShipScript previousHop = null;
		
		GameObject newLaser = (GameObject) Instantiate(Resources.Load("LaserMarker"), lastShip.cachedTransform.position, lastShip.cachedTransform.rotation);
		
		LaserMarkerScript laser1 = (LaserMarkerScript) newLaser.GetComponent("LaserMarkerScript");			
		
		// The first link runs from this ship to the target at full weaponPower.
		laser1.SetPositions(this, lastShip);
		
		laser1.SetDamage(weaponPower);
		
		previousHop = lastShip;
		
		player.main.sfxScript.Play("Electricity", transform.position);
		
		int firstTarget = lastShip.shipId;
		
		int secondTarget = -1;
		
		int thirdTarget = -1;
		
		int fourthTarget = -1;
		
		int fifthTarget = -1;
		
		int i = 1;
		
		foreach (ShipScript s in targetList)
		{
			
			if (s==null) {
				continue;
			}
			
			// Only the first four hops are recorded for the network call; any later hops still
			// fire locally.
			if (secondTarget==-1) secondTarget = s.shipId;
			else if (thirdTarget==-1) thirdTarget = s.shipId;
			else if (fourthTarget==-1) fourthTarget = s.shipId;
			else if (fifthTarget==-1) fifthTarget = s.shipId;
			
			newLaser = (GameObject) Instantiate(Resources.Load("LaserMarker"), s.cachedTransform.position, s.cachedTransform.rotation);
			
			laser1 = (LaserMarkerScript)newLaser.GetComponent("LaserMarkerScript");			
			
			// Each link starts at the previous hop, so the beams form one connected chain.
			laser1.SetPositions(previousHop,s);
			
			// With weaponPower 20 and laserPowerChange 3, hop 1 deals 17 and hop 2 deals 14.
			laser1.SetDamage(weaponPower - (i * laserPowerChange));
			
			previousHop = s;
			
			i++;
		
			lastShip =  s;
		}
		
		if (Network.isClient || Network.isServer) {			
			player.RPC_Chain(shipId, firstTarget, secondTarget, thirdTarget, fourthTarget, fifthTarget);
		}
	}
	
	protected override void stopFiring() {
	}

	/// <summary>
	/// Builds the chain greedily. Each step picks the enemy closest to the previous hop, skipping
	/// ships already chosen, the current hop and the first target. It stops early when no candidate
	/// is in range, and returns an empty list when laserNumHops is 0.
	/// </summary>
	private System.Collections.ArrayList getTargetList(ShipScript firstHop)
	{
		System.Collections.ArrayList returnList = new System.Collections.ArrayList();
		
		ShipScript s = firstHop;
				
		for (int i = 0; i < laserNumHops; i++)
		{
			// Starting at the largest float lets the first valid candidate win.
			float minDist = System.Single.MaxValue;
			
			ShipScript targetShip = null;
			
			if (player==null) {print ("player!");}
			if ((player.enemy)==null) {print ("enemy!");}
			if ((player.enemy.ships)==null) {print ("ships!");}

			foreach (KeyValuePair<int,ShipScript> pair in player.enemy.ships) {
				ShipScript candidate = pair.Value;
				if ((candidate == null) || (!(candidate.isAlive())) || (candidate.isMinion)) {
					continue;
				}
				float distance = Vector3.Distance(s.cachedTransform.position, candidate.cachedTransform.position);
				// A candidate farther than maxHopRange from the current hop can never be chosen.
				if (returnList.Contains(candidate) || distance > maxHopRange || candidate.Equals(s) || candidate.Equals(firstHop)) {
					continue;
				}
				if (distance < minDist) {
					targetShip = candidate;
					minDist = distance;
				}
			}
			if (targetShip != null)
			{
				returnList.Add(targetShip);
				s = targetShip;
			}
			else
			{
				break;		
			}
		}		
		
		return returnList;
	}
}
