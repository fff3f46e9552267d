/*
 * Damages each ship handed to effect() by AOEScript by explosionDamage. kill() stops the particles
 * and delays removal by maxEnergy so live particles can fade.
 */
using UnityEngine;


public class ExplosionScript : AOEScript
{
	
	public float explosionDamage;
	
	public ParticleEmitter pe;
	
	protected override void effect(ShipScript s)
	{
		// Potential explosion visuals
		if (pe != null && !pe.emit) {
			pe.emit = true;
		}

		s.damage(explosionDamage, false);
		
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
