/*
 * A flamethrower ship whose damage goes through its FirebatScript. attack runs on each weapon
 * cooldown tick and switches the flame emitter and nAttacking on or off. NetworkAct copies that
 * flag onto the emitter for ships owned by another peer.
 */
using UnityEngine;

public class PirateFighterScript : BattleshipScript {
	
	public ParticleEmitter peFlame;
	public FirebatScript firebatScript;
	
	void Awake() {
		initShip();
		// The flame stays off until the first attack.
		peFlame.emit = false;
		firebatScript.initWeapon(this);
	}
	
	public override void NetworkAct() {
		//Network Instance
		if (MainScript.IsNetworkedGame() && networkView && !networkView.isMine) {
			if (nAttacking && peFlame && target) {
				peFlame.emit = true;
			}else{
				stopFiring();	
			}
			return;
		}
	}
	
	/// <summary>
	/// Scales weaponPower and maxHealth in place by rank, by player 1's perk and by difficulty,
	/// then refills health, so it takes one call per ship.
	/// </summary>
	public override void SetRank(int weaponRank, int hullRank) {
		weaponPower *= PlayerScript.RANK_START + (weaponRank * PlayerScript.RANK_MOD);
		maxHealth *= PlayerScript.RANK_START + (hullRank * PlayerScript.RANK_MOD);
		
		if (player.playerNumber == 1) {
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_FIGHTER) == 1) {
				maxHealth *= 1.1f;
				weaponPower *= 1.1f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_FIGHTER) == 2) {
				maxHealth *= 1.15f;
				weaponPower *= 1.15f;
			}
			if (PlayerStats.getPerk(PlayerStats.perk.CYBORG_FIGHTER) == 3) {
				maxHealth *= 1.25f;
				weaponPower *= 1.25f;
			}
		}
		
		if (player.getDifficulty() == 1) {
			maxHealth *= 1.15f;
			weaponPower *= 1.15f;
		}
		if (player.getDifficulty() == 2) {
			maxHealth *= 1.25f;
			weaponPower *= 1.25f;
		}
		currentHealth = maxHealth;
	}
	
	protected override void stopFiring() {
		peFlame.emit = false;
		nAttacking = false;
	}
	
	protected override void attack()
	{
		if (target == null) {
			return;
		}
		if (!checkAndFireWeaponCooldown(getWeaponCooldown())) {
			return;
		}
		
		// At half acceleration the flame and nAttacking go off. Otherwise the fire sound plays
		// only when the flame turns on from off, not on every tick.
		if (IsHalfAccel()) {
			nAttacking = false;
			peFlame.emit = false;
		}else{
			if (!peFlame.emit) {
				player.main.sfxScript.Play("FireFireBat", cachedTransform.position);
			}
			nAttacking = true;
			peFlame.emit = true;
		}
		
		// Reached in both branches, so damage is applied even while the flame is off.
		firebatScript.damageShips(weaponPower);
	}
}
