/*
 * Hostile area that damages each ship it touches, except miners, motherships and locked ships, and
 * records each damaged non-clone ship once in the player's burnedShips list.
 */
using UnityEngine;

public class AOENapalmScript : AOEScript {
	
	public float damageAmount;
	public float damageRadius;
	public float damageHeight;
	
	public ParticleEmitter pe1;
	public ParticleEmitter pe2;
	
	protected override string audioClipName() {
		return "CastNuke";
	}
	
	protected override void effect(ShipScript s){
		if (s.name.Contains("Miner") || s.name.Contains("Mothership"))
			return;
		if (!s.lockInPlace){
			s.damage(damageAmount, false);
			if(!player.burnedShips.Contains(s) && !s.isClone)
				player.burnedShips.Add(s);
		}
	}
	protected override void kill(){
		if( pe1 == null && pe2 == null )
			Destroy(gameObject);
		else{
			if(pe1)pe1.emit = false;
			if(pe2)pe2.emit = false;
		}
	}
	
	void Awake(){
		// Keeps x but moves the area to y and z of zero.
		transform.position = new Vector3(transform.position.x, 0, 0);
		timer = Time.time + time;
	}
}
