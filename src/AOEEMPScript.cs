/*
 * Applies an EMP effect lasting EMPTime to each ship it touches; remote copies disable their
 * sphere and skip the effect, so only the local instance applies it.
 */
using UnityEngine;

public class AOEEMPScript : AOEScript {
	public float EMPTime;
	public float EMPRadius;
	
	ParticleEmitter pe;
	
	protected override string audioClipName() {
		return "CastEMP";
	}
	
	protected override void effect(ShipScript s){
		if(isRemote || s == null)return;
		s.EMPEffect(EMPTime, false);
		// Counted on the enemy of the target ship's player.
		s.player.enemy.empCount++;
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
			collider.GetComponent<SphereCollider>().radius = EMPRadius;
		timer = Time.time + time;
		pe = GetComponent<ParticleEmitter>();
	}
}
