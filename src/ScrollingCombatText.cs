using UnityEngine;

/// <summary>
/// Floating number that counts up to the summed points, holds for delay ms, then shrinks and fades
/// out.
/// </summary>
public class ScrollingCombatText : MonoBehaviour
{
	float duration = 1.5f; //how long till fade away
	public float alpha; //where transparency will be set
	public Color color = Color.white; //get the color
	public int size1; //min size
	public int size2; //max size
	
	float points; // the total damage/healing done since last combat
	float amount; // incriments until equal to points the displays this
	public float amountRate;
	
	public bool kill;
	public Transform shipTransform;  // used to give position relative to target ship

	//these are used to time the counter
	float timer;
	public int delay; 
	
	Vector3 lastPosition;
	
	bool heal;
	public bool ignoreShipKill;
	
	public bool oneShot;
	
	void Awake () 
	{
		alpha = 1; // transparency set at full
		guiText.enabled = false;
		guiText.fontSize = size2;
		// Hidden and disabled until Activate, ActivateHeal or Kill turns it on.
		enabled = false;
		guiText.material.color = new Color(color.r,color.g,color.b, alpha);
	}
	
	void Update () 
	{	
		// A lost target forces a fade-out unless ignoreShipKill is set; lastPosition keeps the
		// last known spot.
		if(shipTransform == null && !ignoreShipKill)
		{
			kill = true;
		}
		
		// Once killed, the object is destroyed at alpha 0.1 rather than waiting for full
		// transparency.
		if(kill && alpha <= .1f)
		{
			Destroy(gameObject);
		}
		
		if(oneShot && alpha < .0F)
		{
			Destroy(gameObject);
		}
		
		if( shipTransform != null )
		{
			lastPosition = shipTransform.position;
		}
		
		if(kill)
		{
			alpha -= Time.deltaTime;
			guiText.material.color = new Color(color.r,color.g,color.b, alpha);
			return;
		}
		
		//set position to ship
		Vector3 position = Camera.main.WorldToViewportPoint(lastPosition);
		
		if(!heal)
		{
			// Damage sits a little above the target and heals a little below, in viewport units.
			transform.position = new Vector3(position.x,position.y + 0.02f,0);
		}
		else
		{
			transform.position = new Vector3(position.x,position.y - 0.03f,0);
		}
		
		//count up, raise size and set transparency when done
		if(amount < points)
		{
			// Counts at double speed for the first half and normal speed after, e.g. rate 100
			// climbs to half of 200 in 0.5s then finishes in 1s.
			if(amount > points / 2)
			{
				amount += amountRate * Time.deltaTime;
			}
			else
			{
				amount += amountRate * Time.deltaTime * 2;
			}
			
			if(amount > points)
			{
				amount = points;
			}
			
			if(name.Contains("metalPrefab") || name.Contains ("Bonus"))
			{
				guiText.text = "+" + Mathf.RoundToInt(amount).ToString();
			}
			else
			{
				guiText.text = Mathf.RoundToInt(amount).ToString();
			}
			
			// Font grows one step per 5 points, capped at size2; 30 points on size1 12 gives 18.
			int desiredSize = size1 + Mathf.RoundToInt(amount / 5);
			if(desiredSize>size2)
			{
				desiredSize = size2;
			}
			
			guiText.fontSize = desiredSize;
			
			if(amount >= points)
			{
				// Hold time is taken from delay in milliseconds; 500 means half a second.
				timer = Time.time + delay / 1000f;
			}
		}
		else if(alpha > 0)
		{
			if(name.Contains("metalPrefab") || name.Contains ("Bonus"))
			{
				guiText.text = "+" + Mathf.RoundToInt(amount).ToString();
			}
			else
			{
				guiText.text = Mathf.RoundToInt(amount).ToString();
			}
			
			if(Time.time > timer)
			{
				if(guiText.fontSize > size1)
				{
					guiText.fontSize --;
				}
				else
				{
					guiText.fontSize = size1;
				}
				// With a duration of 1.5 the fade takes 1.5s; the font shrinks one step per frame
				// down to size1.
				alpha -= Time.deltaTime / duration; //scale down for a effect
			}
			
			guiText.material.color = new Color(color.r,color.g,color.b, alpha);
		}
		else
		{
			amount = 0;
			points = 0;
			// metalPrefab objects are only reset and kept for reuse; all others are destroyed.
			if(!name.Contains("metalPrefab"))
			{
				guiText.enabled = false;
				Destroy(gameObject);
			}
		}
	}

	public void Activate (float points)
	{
		if(points <= 0)
			return;
		
		// oneShot replaces the shown total and counts up to it again; otherwise hits add up while
		// the text is still active.
		if(oneShot)
		{
			this.points = points;
			amount = 0;
		}
		else
			this.points += points;
		
		guiText.enabled = true;
		alpha = 1; // transparency set at full
		enabled = true;
	}
	
	public void ActivateHeal (float points)
	{
		this.points += points; // these points are totaled
		guiText.enabled = true;
		alpha = 1; // transparency set at full
		enabled = true;
		heal = true;
	}

	internal void Kill ()
	{
		kill = true;
		enabled = true;
	}
}
