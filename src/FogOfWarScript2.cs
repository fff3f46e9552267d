using UnityEngine;

public class FogOfWarScript2 : MonoBehaviour {

	private float idleTimer;
		
	private bool down;
	
	private Color color = Color.black;
	
	private float alpha = 0.5f;

	// Use this for initialization
	void Start () {
						
	}
	
	// Update is called once per frame
	void Update () {
		
		// Fog regrows at 0.1 per second for the 5 seconds after a player unit last touched it, so
		// a fully cleared patch (alpha 0) returns to the 0.5 cap.
		if (alpha < 0.5f && Time.time < idleTimer)
		{
			alpha += Time.deltaTime * 0.1f;
			
			if (alpha > 0.5f)
			{
				alpha = 0.5f;
				enabled = false;
			}
			
			color.a = alpha;
			
			renderer.material.SetColor("_TintColor", color);
		}
	}
	
	void OnTriggerStay( Collider other) {
		
		if (other.name.Contains("Player1") || other.name.Contains("Mothership1"))
		{		
			// Clears at 0.5 per second, so one second of a player unit inside empties the patch.
			alpha -= Time.deltaTime * 0.5f;
			
			if (alpha < 0.0f)
				alpha = 0.0f;
			
			idleTimer = Time.time + 5.0f;
			
			enabled = true;
		}
		
		if (other.name.Contains("Player2"))
		{		
			if ( other.gameObject.light && alpha > 0.25f )
			{
			}
						
		}
	}
	
}
