/*
 * A battleship variant that fires bomber bullets carrying both direct and explosion damage.
 * SetRank scales the stats by rank, applies perk and difficulty bonuses, then refills health.
 * attack fires on cooldown, sending an RPC before making the local bullet when networked.
 * stopFiring releases the target's pull state.
 */
using UnityEngine;

public class StarshipScript : BattleshipScript
{
	public float bomberExplodePower;
	public float bomberBulletSpeed;

	public float bomberExplodeRadius;

	private void Awake()
	{
		initShip ();

        skill = PlayerScript.skill.Big;
	}

    public override void SetRank(int weaponRank, int hullRank)
    {
        // Speed and radius grow only with weapon rank; the perk and difficulty bonuses below touch
        // only health, weapon power and explosion power.
        weaponPower *= (PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD));
        bomberExplodePower *= (PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD)); 
        bomberBulletSpeed *= (PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD));
        bomberExplodeRadius *= (PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD));

        // All factors multiply the current values, so they compound with any scaling already
        // applied.
        maxHealth *= (PlayerScript.RANK_START + (hullRank * PlayerScript.RANK_MOD));

        // Talent perks
        if (player.playerNumber == 1)
        {
            // Only player one's ship gets perks, and the perk levels exclude each other: level 1
            // gives 10 percent, level 2 gives 15 and level 3 gives 25.
            if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_BIG) == 1)
            {
                maxHealth *= 1.10f;
                weaponPower *= 1.10f;
                bomberExplodePower *= 1.10f;
            }

            if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_BIG) == 2)
            {
                maxHealth *= 1.15f;
                weaponPower *= 1.15f;
                bomberExplodePower *= 1.15f;
            }

            if (PlayerStats.getPerk(PlayerStats.perk.ALLIANCE_BIG) == 3)
            {
                maxHealth *= 1.25f;
                weaponPower *= 1.25f;
                bomberExplodePower *= 1.25f;
            }
        }

        // Difficulty bonus
        if (player.getDifficulty() == (int)AIScript.difficulty.Normal)
        {
            maxHealth *= 1.15f;
            weaponPower *= 1.15f;
            bomberExplodePower *= 1.15f;
        }
        else if (player.getDifficulty() == (int)AIScript.difficulty.Hard)
        {
            // Difficulty stacks on the perk, so perk level 3 on Hard gives 1.25 × 1.25 = 1.5625
            // times the rank-scaled health and power.
            maxHealth *= 1.25f;
            weaponPower *= 1.25f;
            bomberExplodePower *= 1.25f;
        }

        // Health is reset to the new maximum, so calling SetRank also wipes any damage taken.
        currentHealth = maxHealth;
    }

	protected override void attack()
	{
		if (target == null) {
			return;
		}

		if (!checkAndFireWeaponCooldown(getWeaponCooldown())) {
			return;
		}

        // Call RPC if client or server
        if (Network.isClient || Network.isServer) 
        {
            // The local bullet below is still created on this machine as well.
            player.RPC_FireBullet("as", shipId, cachedTransform.rotation);
        }
			
		// Fire Bullet
		GameObject bullet = (GameObject)Instantiate(Resources.Load("StarshipBullet"), cachedTransform.position, cachedTransform.rotation);
		// The player number goes into the bullet's name.
		bullet.name = "Bullet(StarshipBullet" + player.playerNumber + ")";
		BomberBulletScript bulletScript = (BomberBulletScript)bullet.GetComponent("BomberBulletScript");
		bulletScript.target = target;
		bulletScript.speed = bomberBulletSpeed;
		bulletScript.damage = weaponPower;
		bulletScript.explodeDamage = bomberExplodePower;
		bulletScript.explodeRadius = bomberExplodeRadius;
		bulletScript.firingShip = this;

        player.main.sfxScript.Play("FireStarship", cachedTransform.position);
	}

	protected override void stopFiring()
	{
		if (target != null) {
			// Clears both the pulled flag and the puller reference on the target; with no target
			// there is nothing to release.
			target.isBeingPulled = false;
			target.puller = null;
		}
	}
}
