/*
 * Friendly area that heals each non-mothership ship it touches by healPercent of that ship's
 * maxHealth, so maxHealth 200 at 0.25 heals 50; remote copies disable their sphere and heal
 * nothing.
 */
using UnityEngine;

public class AOEHealScript : AOEScript {
	public float healPercent;
	public float healRadius;
	
	ParticleEmitter pe;
	
	protected override string audioClipName() {
		return "CastHeal";
	}
	
	protected override void effect(ShipScript s){
		if(isRemote || s == null)return;
		int healAmount = Mathf.RoundToInt(s.maxHealth*healPercent);
		if (!s.name.Contains("Mothership"))
			s.heal( healAmount);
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
			collider.GetComponent<SphereCollider>().radius = healRadius;
		isFriendly = true;
		// Unlike the other areas, time is read as milliseconds here: time 1500 gives a 1.5 s
		// lifetime.
		timer = Time.time + (time/1000);
		pe = GetComponent<ParticleEmitter>();
	}
}
