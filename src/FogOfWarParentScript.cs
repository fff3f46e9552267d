/*
 * Tiles x by z fog children, each scale wide, under this object once at start. It then disables
 * itself, so Update never runs.
 */
using UnityEngine;

public class FogOfWarParentScript : MonoBehaviour {
	
	public float x;
	public float z;
	public float scale;
	
	// Use this for initialization
	void Start () {
		
		// With scale 10, the parent shifts by (5,0,5), and x=3, z=2 gives six tiles at local
		// (0..20, 0, 0..10).
		transform.position += new Vector3(scale/2, 0, scale/2);
		for (int i = 0; i < x; i++)
		{
			for (int j = 0; j < z; j++)
			{
				GameObject child = (GameObject) GameObject.Instantiate(Resources.Load("FogOfWarChild"), transform.position, transform.rotation);
				child.transform.parent = transform;
				child.transform.localPosition = new Vector3(i*scale,0,j*scale);
				child.transform.localScale = new Vector3(scale,1,scale);
			}
		}
		
		this.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
