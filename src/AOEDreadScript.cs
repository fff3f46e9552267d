/*
 * Area effect that puts each ship it reaches under a dread effect of DreadTime and dreadMod.
 */
using UnityEngine;

public class AOEDreadScript : AOEScript {
	public float DreadTime;
	public float DreadRadius;
	public float dreadMod;
	
	ParticleEmitter pe;
	private string audioClip = "CastDread";
	
	protected override void effect(ShipScript s){
		// Counted on this area's own player, not on the target ship's player, once per ship hit.
		player.dreadCount++;
		s.DreadEffect(DreadTime, dreadMod, false);
	}
	
	protected override string audioClipName() {
		return "CastDread";
	}
	
	protected override void kill(){
		if( pe == null )
			Destroy(gameObject);
		else
			pe.emit = false;
	}
	
	void Awake(){
		collider.GetComponent<SphereCollider>().radius = DreadRadius;
		timer = Time.time + time;
		pe = GetComponent<ParticleEmitter>();
	}
}
