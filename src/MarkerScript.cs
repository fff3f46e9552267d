using UnityEngine;

public class MarkerScript : MonoBehaviour {
	
	public float time;
	private float timer;
	
	// Use this for initialization
	void Start () {
		// time is in milliseconds, so 500 gives a lifetime of 0.5 seconds.
		timer = Time.time + time/1000;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time > timer) {
			Destroy(gameObject);	
		}
	}
}
