/*
 * Hostile area blast that deals damageAmount to each ship it touches, sparing miners, motherships
 * and ships locked in place; remote copies disable their sphere and apply nothing.
 */
using UnityEngine;

public class AOEBlastScript : AOEScript {
	
	public float damageAmount;
	public float damageRadius;

    ParticleEmitter pe;

	protected override string audioClipName() {
		return "CastNuke";
	}
	
	protected override void effect(ShipScript s){
		if(isRemote || s == null)return;
		// Matched by substring, so any ship whose name contains either word is spared.
		if (s.name.Contains("Miner") || s.name.Contains("Mothership"))
			return;
		if (!s.lockInPlace)
			s.damage(damageAmount, false);
	}
	protected override void kill(){
		if( pe == null )
			Destroy(gameObject);
		else
			pe.emit = false;
	}
	
	void Awake(){
		if( isRemote ){
			collider.GetComponent<SphereCollider>().enabled = false;
		}else
			collider.GetComponent<SphereCollider>().radius = damageRadius;
		timer = Time.time + time;
		pe = GetComponent<ParticleEmitter>();
	}
}
