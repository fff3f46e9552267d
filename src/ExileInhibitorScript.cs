/*
 * Runs a support ship that, after a short delay, drops a stun blast at its own position. attack()
 * shows the aura, passes the inherited cooldown, arms stunDelay, and then calls explode().
 * explode() spawns the stun prefab and gives it stunTime, stunRadius and this player. Clones skip
 * explode().
 */
using UnityEngine;


public class ExileInhibitorScript : BattleshipScript
{
	
	private float stunWait;
	private bool stunTrip;
	
	public float stunTime;
	public float stunRadius;
	public GameObject aura;
	
	/// <summary>
	/// Seconds between the first cooldown-passing attack and the first blast.
	/// </summary>
	private float stunDelay = 0.15f;
	


	void Awake()
	{
		initShip();
		
		// hide the aura
		aura.renderer.enabled = false;
	}
	
	public override void NetworkAct()
	{
		if (MainScript.IsNetworkedGame() && networkView && !networkView.isMine) {
			if (nAttacking && aura && target)
			{
				aura.renderer.enabled = true;
			}
			else stopFiring();
			
			return;
		}
	}
	
	public override void SetRank(int weaponRank, int hullRank)
	{
		stunTime *= PlayerScript.RANK_START + weaponRank * PlayerScript.RANK_MOD;
		// Weapon rank scales both stun duration and blast radius, but perks and difficulty below
		// raise only stunTime and health.
		stunRadius *= PlayerScript.RANK_START + weaponRank * PlayerScript.RANK_MOD;
		
		maxHealth *= PlayerScript.RANK_START + hullRank * PlayerScript.RANK_MOD;
		
		if (player.playerNumber == 1)
		{
		    if (PlayerStats.getPerk(PlayerStats.perk.EXILE_OFF) == 1) { maxHealth *= 1.10f; stunTime *= 1.10f; }
		    if (PlayerStats.getPerk(PlayerStats.perk.EXILE_OFF) == 2) { maxHealth *= 1.15f; stunTime *= 1.15f; }
		    if (PlayerStats.getPerk(PlayerStats.perk.EXILE_OFF) == 3) { maxHealth *= 1.25f; stunTime *= 1.25f; }
		}

		if (player.getDifficulty() == 1) { maxHealth *= 1.15f; stunTime *= 1.15f; }
		if (player.getDifficulty() == 2) { maxHealth *= 1.25f; stunTime *= 1.25f; }
		
		currentHealth = maxHealth;
	}
	
	protected override void stopFiring() 
	{
		stunTrip = false;	
		aura.renderer.enabled = false;
		nAttacking = false;
	}
	
	protected override void attack()	
	{
	
		// A Mothership target is dropped rather than stunned.
		if (target == null || target.name.Contains("Mothership")) {
			target = null;
			status = Status.Sending;
			return;
		}
			
			
		// Shown before the cooldown check, so the aura stays visible between blasts.
		aura.renderer.enabled = true;
		nAttacking = true;
		
		if (!checkAndFireWeaponCooldown(getWeaponCooldown())) return;
		
		if (!stunTrip) {
			stunWait = Time.time + stunDelay;
			stunTrip = true;
		}
		
		if (stunTrip && Time.time > stunWait) {
			explode(this);
			player.main.sfxScript.Play("FireInhib", cachedTransform.position);
		}
	}
	
	private void explode(ShipScript s)
	{
	
		// Clones never spawn a blast, so isCloned below is set from false.
		if (isClone) return;
	
		GameObject g = (GameObject) Instantiate(Resources.Load("ExplosiveStunPrefab"), s.cachedTransform.position, s.cachedTransform.rotation);
			
		ExplosionStunScript eScript = g.GetComponent<ExplosionStunScript>();
		eScript.stunTime = stunTime;
		eScript.firingShip = this;
		eScript.isCloned = isClone;
		eScript.player = player;
		// The sphere collider's radius defines the area the stun reaches.
		g.collider.GetComponent<SphereCollider>().radius = stunRadius;
		
	}
}
