/*
 * Applies a last stand effect of LastStandTime and lastStandMod to each ship it touches, with the
 * same cast sound as the berserk area.
 */
using UnityEngine;

public class AOELastStandScript : AOEScript {
	public float LastStandTime;
	public float LastStandRadius;
	public float lastStandMod;
	
	ParticleEmitter pe;
	
	protected override string audioClipName() {
		return "CastLastStand";
	}
	
	protected override void effect(ShipScript s){
		// No filter here, so miners and motherships are affected too.
		s.LastStandEffect(LastStandTime, lastStandMod, false);
	}
	protected override void kill(){
		if( pe == null )
			Destroy(gameObject);
		else
			pe.emit = false;
	}
	
	void Awake(){
		collider.GetComponent<SphereCollider>().radius = LastStandRadius;
		timer = Time.time + time;
		pe = GetComponent<ParticleEmitter>();
	}
}
