/*
 * Cycles the renderer's material through materials, advancing one entry every rate seconds and
 * wrapping to the first after the last (with three: 0, 1, 2, 0).
 */
using UnityEngine;
 
public class AnimateMaterialsScript : MonoBehaviour
{
    public Material[] materials;
    private int index;
    private float timer;
    public float rate = 0.5f;
    
	// Use this for initialization
	void Start ()
	{
		timer = Time.time + rate;
		renderer.material = materials[index];

	}

	void Update ()
	{
		if (Time.time > timer)
		{
			if (materials.Length > index + 1)
			{
				index++;
				renderer.material = materials[index];
			}
			else
			{
				index = 0;
				renderer.material = materials[index];
			}
			
			timer = Time.time + rate;			
		}
	
	}
}
