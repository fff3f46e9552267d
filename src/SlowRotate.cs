/*
 * Spins the object each frame about its local up or right axis, at degrees per second.
 */
using UnityEngine;

public class SlowRotate : MonoBehaviour {

	public bool up;
	public float degrees = 1;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (up) {
			transform.Rotate (degrees * Vector3.up * Time.deltaTime);
		} else {
			transform.Rotate (degrees * Vector3.right * Time.deltaTime);
		}
	
	}
}
