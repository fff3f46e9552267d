/*
 * Stuns each ship handed to effect() and counts the stun against that ship's enemy, unless the
 * blast came from a clone. kill() lets particles fade before removal.
 */
using UnityEngine;

public class ExplosionStunScript : AOEScript
{
	
	public float stunTime;
	
	public ParticleEmitter pe;
	
	public bool isCloned;
	
	protected override void effect(ShipScript s)
	{
		// Potential explosion visuals
		if (pe != null && !pe.emit) {
			pe.emit = true;
		}
		
		if (!isCloned) {
			s.EMPEffect(stunTime, false);
			// Adds one to the stunned ship's opponent's empCount for every ship stunned.
			s.player.enemy.empCount++;
		}
		
		
	}
	
	protected override void kill () 
	{
		if (pe != null) {
			pe.emit = false;
			GameObject.Destroy(gameObject, pe.maxEnergy);
		}
		else GameObject.Destroy(gameObject);
	}
}
