/*
 * Colours three background layers and can animate them: Start randomly flips each layer's parent
 * half a turn and applies the initial colours, then disables the script unless a layer shifts
 * colour. For each shifting layer Update eases the colour toward its end colour, then back toward
 * its start colour, reversing each time ColorRange reports it close; with random on, the colour
 * just reached is replaced by a new random one.
 */
using UnityEngine;

public class BackgroundScript : MonoBehaviour {
	public Color color1;
	public Color color2;
	public Color color3;
	
	public bool colorShift1;
	public bool colorShift2;
	public bool colorShift3;
	
	public Color start1;
	public Color start2;
	public Color start3;
		
	public Color end1;
	public Color end2;
	public Color end3;
	
	public float shiftRate1 = 0.05f;
	public float shiftRate2 = 0.05f;
	public float shiftRate3 = 0.05f;
	
	private Color current1;
	private Color current2;
	private Color current3;

	private bool reverse1 = false;
	private bool reverse2 = false;
	private bool reverse3 = false;

	public bool random1;
	public bool random2;
	public bool random3;
	
	public GameObject[] layer1;
	public GameObject[] layer2;
	public GameObject[] layer3;
	
	//specify the parent gameobjects
	public GameObject layerObject1;
	public GameObject layerObject2;
	public GameObject layerObject3;
	
	//specify whether the layer is to rotate randomly
	private bool rotate1 = true;
	private bool rotate2 = true;
	private bool rotate3 = true;
	
	// Use this for initialization
	void Start () {
		//rotate the parent gameobject, not the sub one
		if (Random.value > 0.5f && rotate1)
			layerObject1.transform.Rotate(0, 180, 0);
		// Each parent flips with a chance of about one half, since the rotate flags are private
		// and stay true.
		if (Random.value > 0.5f && rotate2)
			layerObject2.transform.Rotate(0, 180, 0);
		if (Random.value > 0.5f && rotate3)
			layerObject3.transform.Rotate(0, 180, 0);
		
		foreach (GameObject g in layer1){
			g.renderer.material.color = color1;
		}
		foreach (GameObject g in layer2){
			// Layers 2 and 3 set the shader's _TintColor property, while layer 1 sets the main
			// colour.
			g.renderer.material.SetColor("_TintColor", color2);
		}
		foreach (GameObject g in layer3){
			g.renderer.material.SetColor("_TintColor", color3);
		}
		// Without colour shifting Update has nothing to do, so the script is switched off.
		this.enabled = false;
		if (colorShift1 || colorShift2 || colorShift3)
			this.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (colorShift1){
			if (reverse1){
				// Lerp by deltaTime * shiftRate closes a fixed share of the remaining gap each
				// frame: at 60 fps and 0.05 that is about 0.08%, so the colour nears its target
				// ever more slowly.
				color1 = Color.Lerp(color1, start1, Time.deltaTime * shiftRate1);
				if (ColorRange(color1, start1, 5)){
					reverse1 = !reverse1;
					// The new random target has alpha 1, and ColorRange ignores alpha.
					if (random1)
						start1 = new Color(Random.value, Random.value, Random.value);
				}
			} else {
				color1 = Color.Lerp(color1, end1, Time.deltaTime * shiftRate1);
				if (ColorRange (color1, end1, 5)){
					reverse1 = !reverse1;
					if (random1)
						end1 = new Color(Random.value, Random.value, Random.value);
				}
			}
			foreach (GameObject g in layer1){
	            g.renderer.material.color = color1;
	        }
		}
		
		if (colorShift2){
			if (reverse2){
				color2 = Color.Lerp(color2, start2, Time.deltaTime * shiftRate2);
				if (ColorRange(color2, start2, 5)){
					reverse2 = !reverse2;
					if (random2)
						start2 = new Color(Random.value, Random.value, Random.value);
				}
			} else {
				color2 = Color.Lerp(color2, end2, Time.deltaTime * shiftRate2);
				if (ColorRange (color2, end2, 5)){
					reverse2 = !reverse2;
					if (random2)
						end2 = new Color(Random.value, Random.value, Random.value);
				}
			}
			foreach (GameObject g in layer2){
	            g.renderer.material.SetColor("_TintColor", color2);
	        }
		}
		
		if (colorShift3){
			if (reverse3){
				color3 = Color.Lerp(color3, start3, Time.deltaTime * shiftRate3);
				if (ColorRange(color3, start3, 5)){
					reverse3 = !reverse3;
					if (random3)
						start3 = new Color(Random.value, Random.value, Random.value);
				}
			} else {
				color3 = Color.Lerp(color3, end3, Time.deltaTime * shiftRate3);
				if (ColorRange (color3, end3, 5)){
					reverse3 = !reverse3;
					if (random3)
						end3 = new Color(Random.value, Random.value, Random.value);
				}
			}
			foreach (GameObject g in layer3){
	            g.renderer.material.SetColor("_TintColor", color3);
	        }
		}
	}
	
	bool ColorRange(Color color1, Color color2, float range){
		bool r = false;
		bool b = false;
		bool g = false;
		
		// range is given in 0-255 units: 5 becomes about 0.0196 on the 0-1 channel scale.
		range /= 255.0f;
		
		// Only r, g and b are compared, and all three must be within range.
		if (Mathf.Abs(color1.r - color2.r) <= range)	r = true;
		if (Mathf.Abs(color1.g - color2.g) <= range)	g = true;
		if (Mathf.Abs(color1.b - color2.b) <= range)	b = true;
		
		if (r){
			if (g){
				if (b){
					return true;
				}
			}
		}
		return false;
	}
}
