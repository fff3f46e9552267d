/*
 * Runs the standard fighter. After the inherited cooldown check, attack() shows a laser beam and
 * applies weaponPower once a 0.25 s delay has passed since the engagement began. stopFiring()
 * hides the beam and disarms the delay. Remote copies mirror the beam from nAttacking, and
 * SetLaserColor() tints it by the local side.
 */
using UnityEngine;

public class FighterScript : BattleshipScript
{
	
	private float laserWait;
	private bool laserTrip;
	/// <summary>
	/// Milliseconds, divided by 1000 where it is used, giving 0.25 s.
	/// </summary>
	private float laserDelay = 250f;
	
	public FighterLaserScript laser;
	
	void Awake()
	{
		initShip();
		
		GameObject l = (GameObject) GameObject.Instantiate(Resources.Load("FighterLaserPrefab"), cachedTransform.position, cachedTransform.rotation);
		laser = (FighterLaserScript) l.GetComponent("FighterLaserScript");
		laser.fighter = this;
		laser.transform.parent = cachedTransform;
	}
	
	public override void NetworkAct()
	{
		// Unlike the Exile ships, this check does not first test MainScript.IsNetworkedGame(); any
		// copy with a networkView it does not own only mirrors the beam.
		if (networkView && !networkView.isMine) {
			if (nAttacking && laser && target)
			{
				// The default shipType 0 makes Fire() play "FireFighter" when the beam was not
				// already active.
				laser.Fire(cachedTransform, target.cachedTransform);
			}
			else stopFiring();
			
			return;
		}
	}
	
	public override void SetRank(int weaponRank, int hullRank)
	{
		weaponPower *= PlayerScript.RANK_START + weaponRank * PlayerScript.RANK_MOD;
		maxHealth *= PlayerScript.RANK_START + hullRank * PlayerScript.RANK_MOD;
		
		if (player.playerNumber == 1)
		{
		    // Perk bonuses apply only to player 1 and stack with difficulty. For example, perk
		    // level 2 and difficulty 1 give 1.15 * 1.15 = 1.3225 times.
		    if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_FIGHTER) == 1) { maxHealth *= 1.10f; weaponPower *= 1.10f; }
		    if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_FIGHTER) == 2) { maxHealth *= 1.15f; weaponPower *= 1.15f; }
		    if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_FIGHTER) == 3) { maxHealth *= 1.25f; weaponPower *= 1.25f; }
		}
		
		if (player.getDifficulty() == 1) { maxHealth *= 1.15f; weaponPower *= 1.15f; }
		if (player.getDifficulty() == 2) { maxHealth *= 1.25f; weaponPower *= 1.25f; }
		
		currentHealth = maxHealth;
	}
	
	protected override void stopFiring() 
	{
		nAttacking = false;
		laser.StopFire();
		laserTrip = false;
	}
	
	protected override void attack()	
	{
	
		if (target == null) return;
		
		
		if (!checkAndFireWeaponCooldown(getWeaponCooldown())) return;
			
			
		// Optimize accuracy with delay before contacting target
		
		if (!laserTrip) {
			// Armed once per engagement; stopFiring() clears laserTrip so the next engagement
			// waits again.
			laserWait = Time.time + (laserDelay / 1000);
			laserTrip = true;
		}
	
		nAttacking = true;
		laser.Fire(cachedTransform, target.cachedTransform);
		
		if (laserTrip && Time.time > laserWait) {
			target.damage(weaponPower, false);
		}
	}

	public void SetLaserColor()
	{
		if (MainScript.IsNetworkedGame()) {
			// The beam is blue for the local side (player 2 on a client, player 1 on a server, or
			// player 1 offline) and red for the other.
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
