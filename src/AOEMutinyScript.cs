/*
 * Turns at most one ship to mutiny: the first touched ship that passes the filters mutinies, then
 * the area ignores all others.
 */
using UnityEngine;

public class AOEMutinyScript : AOEScript {
	public float mutinyRadius;
	
	ParticleEmitter pe;
	bool done = false;
	
	protected override void effect(ShipScript s){
		if (done)
			return;
		
		bool ignoreBigCheck = false;
        // In scenario 4 with the pirate faction, Big ships may also be taken.
        if (s.player && s.player.main && s.player.main.scenarioScript && s.player.main.scenarioScript.scenarioNumber == 4 &&
			s.player.main.scenarioScript.faction == ShipScript.Faction.PIRATES)
		{
			print("ignoreBigCheck");
			ignoreBigCheck = true;
		}
		if (s.name.Contains("Miner") || s.name.Contains("Mothership") || (s.skill == PlayerScript.skill.Big && !ignoreBigCheck))
			return;
		
		// Taking a pirate frigate sets a flag on this area's player.
		if (s is PirateFrigateScript)
			player.frigateStolen = true;
		
		s.mutiny(false, ignoreBigCheck);
		done = true;
	}
	protected override void kill(){
		if( pe == null )
			Destroy(gameObject);
		else
			pe.emit = false;
	}
	
	void Awake(){
		collider.GetComponent<SphereCollider>().radius = mutinyRadius;
		timer = Time.time + time;
		pe = GetComponent<ParticleEmitter>();
	}
}
