/*
 * Runs a fighter whose muzzle effect plays while attacking and whose damage starts only after a
 * short delay on each engagement. attack() passes the inherited cooldown gate, arms the delay on
 * the first call, and applies weaponPower on later calls once it has passed. stopFiring() disarms
 * the delay, and remote copies only mirror the muzzle effect.
 */
using UnityEngine;


public class ExileFighterScript : BattleshipScript
{
	
	private float pulseWait;
	private bool pulseTrip;
	/// <summary>
	/// Milliseconds: 250 / 1000 gives a 0.25 s wait before the first hit.
	/// </summary>
	private float pulseDelay = 250f;
	
	public MuzzleScript muzzle;

	void Awake()
	{
		initShip();
	    muzzle.fighter = this;
	}
	
	public override void NetworkAct()
	{
		if (MainScript.IsNetworkedGame() && networkView && !networkView.isMine) {
			if (nAttacking && muzzle && target)
			{
				muzzle.Play();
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
		    // Perk levels 1 to 3 give 1.10, 1.15 or 1.25 times health and power, and this stacks
		    // with the difficulty bonus below.
		    if (PlayerStats.getPerk(PlayerStats.perk.EXILE_FIGHTER) == 1) { maxHealth *= 1.10f; weaponPower *= 1.10f; }
		    if (PlayerStats.getPerk(PlayerStats.perk.EXILE_FIGHTER) == 2) { maxHealth *= 1.15f; weaponPower *= 1.15f; }
		    if (PlayerStats.getPerk(PlayerStats.perk.EXILE_FIGHTER) == 3) { maxHealth *= 1.25f; weaponPower *= 1.25f; }
		}
		
		if (player.getDifficulty() == 1) { maxHealth *= 1.15f; weaponPower *= 1.15f; }
		if (player.getDifficulty() == 2) { maxHealth *= 1.25f; weaponPower *= 1.25f; }
		
		currentHealth = maxHealth;
	}
	
	protected override void stopFiring() 
	{
		pulseTrip = false;	
		muzzle.Stop();
		nAttacking = false;
	}
	
	protected override void attack()	
	{
	
		if (target == null) return;
		
		
		if (!checkAndFireWeaponCooldown(getWeaponCooldown())) return;
			
		
		// Optimize accuracy with delay before contacting target
		
		if (!pulseTrip) {
			// Armed only once per engagement. Until stopFiring() clears pulseTrip, later
			// cooldown-passing calls deal damage right away once the 0.25 s have passed.
			pulseWait = Time.time + (pulseDelay / 1000);
			pulseTrip = true;
		}

		nAttacking = true;
		muzzle.Play();
			
		if (pulseTrip && Time.time > pulseWait) {
			target.damage(weaponPower, false);
		}
	}
}
