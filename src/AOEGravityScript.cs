/*
 * For each ship it touches, except miners and motherships, calls Gravitate with gravityAmount,
 * gravityDelay and the collider's centre, and when networked also sends these with the ship's id
 * through remote_gravity.
 */
using UnityEngine;

public class AOEGravityScript : AOEScript {
	public int gravityAmount;
	public float gravityRadius;
	public int gravityDelay;
	public ParticleEmitter pe1;
	public ParticleEmitter pe2;
	
	protected override string audioClipName() {
		return "CastGravity";
	}
	
	protected override void effect(ShipScript s){
		if(s == null)return;
		if (s.name.Contains("Miner") || s.name.Contains("Mothership"))
			return;
		// A gravityAmount of zero or less makes the area do nothing.
		if (gravityAmount > 0){
			s.Gravitate(gravityAmount, gravityDelay, collider.transform.position);
			if(Network.isClient || Network.isServer){
				s.player.remote_gravity(s.shipId, gravityAmount, gravityDelay, 
				                                      collider.transform.position);
			}
		}
	}
	protected override void kill(){
		if( pe1 == null && pe2 == null)
			Destroy(gameObject);
		else{
			if(pe1)pe1.emit = false;
			if(pe2)pe2.emit = false;
		}
	}
	
	void Awake(){
		collider.GetComponent<SphereCollider>().radius = gravityRadius;
		timer = Time.time + time;
	}
}
