/*
 * Friendly area effect: each ship it reaches raises the frenzyCount of that ship's player and gets
 * a berserk effect lasting BerserkTime with a fixed cooldown modifier of 0.7.
 */
using UnityEngine;

public class AOEBerserkScript : AOEScript {
	public float BerserkTime;
	public float BerserkRadius;
	
	ParticleEmitter pe;
	float cooldownMod = 0.7f;
	
	protected override string audioClipName() {
		return "CastLastStand";
	}
	
	protected override void effect(ShipScript s){
		s.player.frenzyCount++;
		s.BerserkEffect(BerserkTime, cooldownMod, false);
	}
	protected override void kill(){
		// Without an emitter the object is destroyed now; otherwise emission stops.
		if( pe == null )
			Destroy(gameObject);
		else
			pe.emit = false;
	}
	
	void Awake(){
		collider.GetComponent<SphereCollider>().radius = BerserkRadius;
		isFriendly = true;
		timer = Time.time + time;
		pe = GetComponent<ParticleEmitter>();
	}
}
