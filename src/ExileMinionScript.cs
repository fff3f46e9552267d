/*
 * Runs a minion launched by firingShip. It flies toward the enemy mothership, attacks targets
 * within weapon range, and flies back to be destroyed once near firingShip. act() picks one branch
 * per call: self-destruct if firingShip is gone, return home, set off home if the enemy mothership
 * is gone, advance while Sending, or chase while Attacking. attack() ends the sortie after a set
 * number of hits.
 */
using UnityEngine;


public class ExileMinionScript : BattleshipScript
{
	
	public bool isReturning;
	public ShipScript firingShip;
	/// <summary>
	/// Distance to firingShip at which a returning minion is destroyed.
	/// </summary>
	public float removeProximity;

	public FighterLaserScript laser;

	
	private float laserWait;
	private bool laserTrip;
	private float laserDelay = 0.7f;
	/// <summary>
	/// Hits left before returning. A hit at 2 leaves 1, the next leaves 0, and a third hit at 0
	/// sets isReturning, so three hits are landed in total.
	/// </summary>
	private int attackCount = 2;
	
	void Awake()
	{
		initShip();
		
		
		GameObject g = (GameObject) GameObject.Instantiate(Resources.Load("MinionLaserPrefab"), cachedTransform.position, cachedTransform.rotation);
		laser = (FighterLaserScript) g.GetComponent("FighterLaserScript");
		laser.transform.parent = cachedTransform;
		laser.fighter = this;
		
		isMinion = true;
	}
	
	public override void SetRank(int weaponRank, int hullRank)
	{
		
		// Only ranks 2 and 3 change anything, and results are rounded to whole values. For
		// example, weaponPower 7 at rank 2 gives 8.4, which rounds to 8.
		if (weaponRank == 2) weaponPower = Mathf.RoundToInt(weaponPower * 1.2f);
		if (weaponRank == 3) weaponPower = Mathf.RoundToInt(weaponPower * 1.5f);
		
		if (hullRank == 2) maxHealth = Mathf.RoundToInt(maxHealth * 1.2f);
		if (hullRank == 3) maxHealth = Mathf.RoundToInt(maxHealth * 1.5f);
	
		currentHealth = maxHealth;
	}
	
	protected override void act()	
	{
		// if the ship has been destroyed, just kill itself
		if (firingShip == null) {
			// Health below zero is left for the base class to act on; this branch repeats on every
			// call while firingShip is null.
			currentHealth = -1f;
			Instantiate(Resources.Load("ExplosionSmall"), transform.position, transform.rotation);
			return;
		}
		
		// if returning to mothership
		if (isReturning)
		{
			// Turning eases toward a dampening value of 8 on the way home, and toward 4 while
			// attacking.
			rotationDampening = Mathf.Lerp(rotationDampening, 8, Time.deltaTime * 0.5f);
			RotateToward(firingShip.cachedTransform.position);
			Accel();
			laser.StopFire();
			laserTrip = false;
			
			// close enough to remove
			if (Vector3.Distance(cachedTransform.position, firingShip.cachedTransform.position) <= removeProximity)
			{
				if (Network.isClient || Network.isServer) Network.Destroy(gameObject);
				else if (gameObject) Destroy(gameObject);
			}
			return;
		}
		
		if (player.enemy.mothership == null) {
			isReturning = true;
			return;
		}
	
		if (status == Status.Sending)
		{
			
			if (player.enemy.mothership != null)
			{
				RotateToward(player.enemy.mothership.cachedTransform.position);
			}
			
			// Acts as a leash: once the minion is at least firingShip's weapon range away from it,
			// it heads home.
			if (Vector3.Distance(cachedTransform.position, firingShip.cachedTransform.position) >= firingShip.weapon.range) 
			{
				isReturning = true;
			}
			
			Accel();
		}
		
		else if (status == Status.Attacking) {
			
			rotationDampening = Mathf.Lerp(rotationDampening, 4, Time.deltaTime * 0.5f);
					
			if (target != null) {
				Accel();
				RotateToward(target.cachedTransform.position);
				if (Vector3.Distance(cachedTransform.position, target.cachedTransform.position) <= weapon.range) 
				{
					attack();
				}
			}
		}
	}
	
	public override void NetworkAct()
	{
		if (MainScript.IsNetworkedGame() && networkView && !networkView.isMine) {
			if (nAttacking && laser && target)
			{
				// Remote copies show the beam only within half weapon range, which is stricter
				// than the owner's full range.
				if (Vector3.Distance(cachedTransform.position, target.cachedTransform.position) <= weapon.range / 2) {
					laser.Fire(cachedTransform, target.cachedTransform, 2);
				}
				else {
					stopFiring();
				}
			}
			else stopFiring();
			
			return;
		}
	}
	
	protected override void attack()	
	{
	
		if (target == null) return;
		
		
		if (!checkAndFireWeaponCooldown(getWeaponCooldown())) return;
			
			
		// Optimize accuracy with delay before contacting target
		
		if (!laserTrip) {
			// 0.7 s pass from the first cooldown-passing shot before any damage is dealt.
			laserWait = Time.time + laserDelay;
			laserTrip = true;
		}
	
		laser.Fire(cachedTransform, target.cachedTransform, 1);
		
		nAttacking = true;
		
		
		if (laserTrip && Time.time > laserWait) {
			target.damage(weaponPower, false);
			if (attackCount <= 0) isReturning = true;
			else attackCount--;
			// Resets turning to 1 after each hit; act() then eases it back toward 4.
			rotationDampening = 1;
		}
	}
	
	protected override void stopFiring() 
	{
		laser.StopFire();
		laserTrip = false;
		nAttacking = false;
	}
}
