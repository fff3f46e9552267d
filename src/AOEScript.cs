/*
 * Base for timed area effects: subclasses supply effect, kill and optionally a cast sound. Update
 * plays the sound once, sets the layer and calls kill after timer; oneShot areas apply effect once
 * per collider from OnTriggerStay, others apply it to the range lists every tick milliseconds.
 * Remote copies only play the sound, disable their colliders and expire.
 */
using UnityEngine;
using System.Collections;

public abstract class AOEScript: MonoBehaviour {
	public float time;
	public float timer = 0f;
	public ShipScript firingShip;
	public PlayerScript player;
	public bool isFriendly;
	public int tick;

	private float tickTimer = 0f;
	public int firingShipNumber;
	private int playerNumber;
	public bool isRemote = false;
	private bool hasPlayedSound;
	
	protected abstract void effect(ShipScript s);
	protected abstract void kill();

	private ArrayList alreadyHit = new ArrayList();
	private ArrayList inRange = new ArrayList();
	private ArrayList leftRange = new ArrayList();
	
	public bool oneShot = true;
	
	void Awake(){
		timer = Time.time + time;
	}
	
	protected virtual string audioClipName() {
		return string.Empty;
	}
	
	void Update () {
	
		if (!hasPlayedSound && player != null && audioClipName().Length > 0){
			player.main.sfxScript.Play(audioClipName(), transform.position);
			hasPlayedSound = true;
		}
		
		if(isRemote){
			if(collider){
				SphereCollider sphere     = collider.GetComponent<SphereCollider>();
				if(sphere) sphere.enabled = false;
				BoxCollider box           = collider.GetComponent<BoxCollider>();
				if(box)    box.enabled    = false;
			}
			if(Time.time > timer){
				this.kill();
			}
			return;
		}
		
		// playerNumber comes from player or else firingShip's player; the layer is set only on
		// later frames, once that number is nonzero.
		if (playerNumber == 0){
			if (player)
				playerNumber = player.playerNumber;
			else if (firingShip.player)
				playerNumber = firingShip.player.playerNumber;
		}
		else{
			if (isFriendly){
				if (playerNumber == 1)
					gameObject.layer = 14;
				else
					gameObject.layer = 15;
			}else{
				if (playerNumber == 1)
					gameObject.layer = 16;
				else
					gameObject.layer = 17;
			}
		}
		
		// kill runs on every frame once timer passes, so each subclass's kill must tolerate
		// repeated calls.
		if( Time.time > timer ){
			this.kill();
		}else if (!oneShot){
			if (Time.time > tickTimer){
			
				// Ships that left are dropped before the pass, so a ship that exits gets no
				// further effect.
				if (leftRange.Count > 0){
					foreach (ShipScript ship in leftRange){
						if (inRange.Contains(ship)){
							inRange.Remove(ship);
						}
					}
					leftRange.Clear();
				}
				
				
				foreach (ShipScript ship in inRange){
					if (ship != null)
						effect(ship);
				}
				
				// tick 500 gives a pass every 0.5 s; tickTimer starts at 0, so the first pass
				// comes on the first frame.
				tickTimer = Time.time + (tick/1000f);
			}
		}
	}
	
	void OnTriggerStay(Collider other){
		if (oneShot){
			// A collider without a ShipScript is recorded but never reaches effect.
			if (!alreadyHit.Contains(other)){
				ShipScript shipScript = other.gameObject.GetComponent<ShipScript>();
				if (shipScript != null)
					effect(shipScript);
				alreadyHit.Add(other);
			}
		}
	}
	
	void OnTriggerEnter(Collider other){
		if (!oneShot){
			if (!inRange.Contains(other)){
				ShipScript shipScript = other.gameObject.GetComponent<ShipScript>();
				inRange.Add(shipScript);
			}
		}
	}
	
	void OnTriggerExit(Collider other){
		if (!oneShot){
			if (!leftRange.Contains(other)){
				ShipScript shipScript = other.gameObject.GetComponent<ShipScript>();
				leftRange.Add(shipScript);
			}
		}
	}
}
