/*
 * Turns a friendly ship into a short-lived copy of itself. In act(), the ship claims one friendly
 * target through target.cloner, follows it at the target's own speed, and calls clone() once it is
 * inside weapon range and no longer accelerating. clone() picks a prefab by the target's name,
 * places it on alternating sides of the target, and registers it in player.ships. The laser shows
 * the beam, and stopFiring() puts status back to Sending. NetworkAct() only mirrors the beam on
 * copies the local machine does not own.
 */
using System;
using UnityEngine;


public class ExileCloneShipScript : ShipScript
{
	/// <summary>
	/// Base time between clone shots; getWeaponCooldown() multiplies it by berserkValue while
	/// berserked.
	/// </summary>
	public float weaponCooldown;
	/// <summary>
	/// Fraction of the target's maxHealth that a clone starts with, before the clone's own SetRank
	/// scales it further.
	/// </summary>
	public float cloneHealth;
	/// <summary>
	/// Offset along world z from the target's position at which a clone appears.
	/// </summary>
	public float spawnDistance;
	/// <summary>
	/// Copied into each clone's cloneExpireTime.
	/// </summary>
	public int cloneLife;
	
	public FighterLaserScript laser;
	
	protected Status status;
	/// <summary>
	/// Flips on every successful clone, so copies alternate between +z and -z of the target.
	/// </summary>
	private bool spawnUp = true;
	
	protected enum Status
	{
		Sending,
		Cloning,
	}
	

	void Awake()
	{
		initShip();
		// Lets the inherited weapon pick friendly ships, which acquireTarget() then claims as
		// clone sources.
		weapon.targetsFriendly = true;
		
		// The beam is parented to this ship so it moves with it; laser.fighter gives Fire() access
		// to player for sound.
		GameObject g = (GameObject)GameObject.Instantiate(Resources.Load("CloneLaserPrefab"), cachedTransform.position, cachedTransform.rotation);
		laser = (FighterLaserScript) g.GetComponent("FighterLaserScript");
		laser.transform.parent = cachedTransform;
		laser.fighter = this;
	}
	
	public override void SetRank(int weaponRank, int hullRank)
	{
		// Each stat is multiplied by RANK_START + rank * RANK_MOD, with weaponRank for clone
		// strength and speed and hullRank for hull. topspeed is later replaced by the target's
		// topspeed while cloning.
		cloneHealth *= PlayerScript.RANK_START + weaponRank * PlayerScript.RANK_MOD;
		topspeed *= PlayerScript.RANK_START + weaponRank * PlayerScript.RANK_MOD;
		maxHealth *= PlayerScript.RANK_START + hullRank * PlayerScript.RANK_MOD;
		
		if (player.playerNumber == 1)
		{
		    // Perk and difficulty bonuses stack. For example, perk level 3 and difficulty 2 give
		    // 1.25 * 1.25 = 1.5625 times maxHealth and cloneHealth.
		    if (PlayerStats.getPerk(PlayerStats.perk.EXILE_DEF) == 1) { maxHealth *= 1.10f; cloneHealth *= 1.10f; }
		    if (PlayerStats.getPerk(PlayerStats.perk.EXILE_DEF) == 2) { maxHealth *= 1.15f; cloneHealth *= 1.15f; }
		    if (PlayerStats.getPerk(PlayerStats.perk.EXILE_DEF) == 3) { maxHealth *= 1.25f; cloneHealth *= 1.25f; }
		}
	
		if (player.getDifficulty() == 1) { maxHealth *= 1.15f; cloneHealth *= 1.15f; }
		if (player.getDifficulty() == 2) { maxHealth *= 1.25f; cloneHealth *= 1.25f; }
		
		// Refills health to the scaled maximum.
		currentHealth = maxHealth;	
	}
	
	protected override void acquireTarget()
	{
		// only targeting friendlies
		if (target == null) {
			status = Status.Sending;
		}
		else if (target.cloner == null) { // found a friendly
			// Marks the target as owned by this cloner. act() drops any target whose cloner is
			// some other ship, so each target serves only one cloner.
			target.cloner = this;
			status = Status.Cloning;
		}
	}
	
	public override void NetworkAct()
	{
		// Remote copies only mirror the owner's nAttacking flag as a beam; the owning side returns
		// without doing anything here.
		if (MainScript.IsNetworkedGame() && networkView && !networkView.isMine) {
			if (nAttacking && laser && target)
			{
				laser.Fire(cachedTransform, target.cachedTransform, 2);
			}
			else stopFiring();
			
			return;
		}
	}
	
	protected override void act()	
	{
		if (player.enemy.mothership == null) {
			Deccel();
			return;
		}
		
		
		// If target exists but is "dead", stop targetting
 		if (target != null && target.cloner != this)
			target = null;
		
		
		
		if (target == null) {
			status = Status.Sending;	
			return;
		}
		
		else if (status == Status.Cloning) {
			// Copies the target's movement stats so it can keep pace, with decel set to 1.1 times
			// the target's topspeed so it can brake harder than the target moves.
			RotateToward(target.cachedTransform.position);
			accel = target.accel;
			decel = target.topspeed * 1.1f;
			topspeed = target.topspeed;
			
			float dist = Vector3.Distance(target.cachedTransform.position, cachedTransform.position);
			
			// Outside range it closes in. Inside range it follows only while the target
			// accelerates and is beyond half range, otherwise it brakes, and clone() runs only
			// once this ship has stopped accelerating.
			if (dist > weapon.range)
			{
				Accel();	
			}
			else {
				
				if (target.IsAccel() && dist > weapon.range / 2) Accel();
				else Deccel();
				
				if (!IsAccel()) {
					clone ();
				}
			}
		}
	}
	
	void clone()
	{		
		// if target is already dead or is a mothership
		if (target == null || target.name.Contains("Mothership")) {
			target = null;
			status = Status.Sending;
			return;
		}
		
		// can't fire yet, still on cooldown
		if (!checkAndFireWeaponCooldown(getWeaponCooldown())) return;
		
		// With spawnDistance 5 and the target at (10,0,0), the first clone appears at (10,0,5),
		// the next at (10,0,-5), and so on.
		Vector3 direction = new Vector3(0,0,1);
		if (!spawnUp) {
			spawnUp = true;
			direction = new Vector3(0,0,-1);
		}
		else {
			spawnUp = false;	
		}
		Vector3 spawnPoint = target.transform.position + direction * spawnDistance;
		// Names are tested in order, so a name containing both "Fighter" and "Clone" takes the
		// Fighter branch.
		if (target.name.Contains("Fighter"))
		{
		
			GameObject newS = null; 
			if (Network.isServer || Network.isClient) 
			{
				newS = (GameObject) Network.Instantiate(Resources.Load("ExileFighter"), spawnPoint, transform.rotation, 0);
			}
			else 
			{
				newS = (GameObject) Instantiate(Resources.Load("ExileFighter"), spawnPoint, transform.rotation);
			}
			
			newS.name = "CloneExileFighter(Player" + player.playerNumber +")";
			ExileFighterScript fScript = (ExileFighterScript) newS.GetComponent("ExileFighterScript");
			
		    // setCloneProperties runs before SetRank, so the clone's health becomes
		    // target.maxHealth * cloneHealth and is then multiplied by rank, perk and difficulty;
		    // SetRank also refills currentHealth.
		    setCloneProperties(fScript);
			fScript.SetPlayer(player);
			fScript.SetMat();
			fScript.SetRank(
					player.GetRank(PlayerScript.skill.Fighter, false),
					player.GetRank(PlayerScript.skill.Fighter, true)
				);
			// Set after SetRank, so the clone deals no damage whatever its rank, and it fires at
			// half the rate.
			fScript.weaponPower = 0;
			fScript.weaponCooldown *= 2;
		
			// Each clone is keyed by its shipId in the player's ship table.
			player.ships.Add(fScript.shipId, fScript);
			
		} else if (target.name.Contains("Bomber"))
		{
		
			GameObject newS = null; 
			if (Network.isServer || Network.isClient) 
			{
				newS = (GameObject) Network.Instantiate(Resources.Load("ExileBomber"), spawnPoint, transform.rotation, 0);
			}
			else 
			{
				newS = (GameObject) Instantiate(Resources.Load("ExileBomber"), spawnPoint, transform.rotation);
			}
			
			newS.name = "CloneExileBomber(Player" + player.playerNumber +")";
			ExileBomberScript fScript = (ExileBomberScript) newS.GetComponent("ExileBomberScript");
			
		    setCloneProperties(fScript);
			fScript.SetPlayer(player);
			fScript.SetMat();
			fScript.SetRank(
					player.GetRank(PlayerScript.skill.Bomber, false),
					player.GetRank(PlayerScript.skill.Bomber, true)
				);
			fScript.weaponPower = 0;
			fScript.weaponCooldown *= 2;
		
			player.ships.Add(fScript.shipId, fScript);
			
		} else if (target.name.Contains("Inhibitor"))
		{
		
			GameObject newS = null; 
			if (Network.isServer || Network.isClient) 
			{
				newS = (GameObject) Network.Instantiate(Resources.Load("ExileOffensiveSupport"), spawnPoint, transform.rotation, 0);
			}
			else 
			{
				newS = (GameObject) Instantiate(Resources.Load("ExileOffensiveSupport"), spawnPoint, transform.rotation);
			}
			
			newS.name = "CloneExileInhibitor(Player" + player.playerNumber +")";
			ExileInhibitorScript fScript = (ExileInhibitorScript) newS.GetComponent("ExileInhibitorScript");
			
		    setCloneProperties(fScript);
			fScript.SetPlayer(player);
			fScript.SetMat();
			fScript.SetRank(
					player.GetRank(PlayerScript.skill.OffensiveSupport, false),
					player.GetRank(PlayerScript.skill.OffensiveSupport, true)
				);
			// Zeroed after SetRank so the clone's stun blast has no radius.
			fScript.stunRadius = 0;
		
			player.ships.Add(fScript.shipId, fScript);
			
		}
		else if (target.name.Contains("Clone"))
		{
			print ("SHOULD NOT BE TARGETTING CLONER");
			return;
		}
		else if (target.name.Contains("Aoe"))
		{
		
			GameObject newS = (GameObject) Instantiate(Resources.Load("ExileAoe"), spawnPoint, transform.rotation);
			
			newS.name = "CloneExileAoe(Player" + player.playerNumber +")";
			ExileAoeScript fScript = (ExileAoeScript) newS.GetComponent("ExileAoeScript");
			
		    setCloneProperties(fScript);
			fScript.SetPlayer(player);
			fScript.SetMat();
			fScript.SetRank(
					player.GetRank(PlayerScript.skill.Aoe, false),
					player.GetRank(PlayerScript.skill.Aoe, true)
				);
			fScript.weaponPower = 0;
			fScript.weaponCooldown *= 5;
		
			player.ships.Add(fScript.shipId, fScript);
			
		}
		else if (target.name.Contains("Big"))
		{
			print ("SHOULD NOT BE TARGETTING CARRIER");
			return;
		}
		
		
		// Reached by every name that does not return early, including one that matches no branch;
		// the cooldown has already been spent by then. shipType 2 makes Fire() skip its own laser
		// sound, and "FireClone" is played instead.
		nAttacking = true;
		laser.Fire(cachedTransform, target.cachedTransform, 2);
		
		player.main.sfxScript.Play("FireClone", cachedTransform.position);
	}
	
	/// <summary>
	/// Works for any ShipScript subtype. The clone's weapon and its collider are switched off, and
	/// range is fixed at 20.
	/// </summary>
	private void setCloneProperties(ShipScript cloneScript)
	{
		cloneScript.isClone = true;
		cloneScript.cloneExpireTime = cloneLife;
		cloneScript.maxHealth = target.maxHealth * cloneHealth;
		cloneScript.currentHealth = cloneScript.maxHealth;
		cloneScript.weapon.range = 20f;
		cloneScript.weapon.enabled = false;	
		cloneScript.weapon.collider.enabled = false;
	}
	
	private float getWeaponCooldown() 
	{
		if (isBerserked()) return weaponCooldown * berserkValue;
		return weaponCooldown;
	}
	
	protected override void stopFiring() 
	{
			// Dropping back to Sending makes the next act() call look for a target again.
			status = Status.Sending;
			laser.StopFire();
			nAttacking = false;
	}
	
	public void SetLaserColor()
	{
		if (MainScript.IsNetworkedGame()) {
			// The beam is blue when the ship belongs to the local side (player 2 on a client,
			// player 1 on a server, or player 1 off the network) and red otherwise.
			if (Network.isClient && player.playerNumber == 2 || Network.isServer && player.playerNumber == 1) {
				Color cBlue = new Color(41f/255f, 171f/255f, 226f/255f);
				laser.line.SetColors(cBlue, cBlue);
			}
			else laser.line.SetColors(Color.red, Color.red);
		}
		else {
			if (player.playerNumber == 1) {
				Color cBlue = new Color(41f/255f, 171f/255f, 226f/255f);
				laser.line.SetColors(cBlue, cBlue);
			}
			else laser.line.SetColors(Color.red, Color.red);	
		}
	}

}
