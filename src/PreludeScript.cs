/*
 * Plays a timed, skippable story prelude of four text pages, each fading in and out, then loads
 * the next scene. Update drives the fade: the shared color eases toward white while a page shows
 * and toward clear once startFade is set, either by the 30-second timer or by OnGUI on any key or
 * mouse release. When the fade nears clear, the page index advances and the timer restarts. After
 * the last page it loads the menu if a FromMenu object was found at Start, or otherwise the intro
 * scenario.
 */
using UnityEngine;

public class PreludeScript : MonoBehaviour {

	// Static Prelude Strings
	const string preludeText0 = "The Alliance had devoted almost a century of research to perfecting cybernetic technologies.  The mastermind behind this research, Dr. Pask, had warned the Alliance that the implanted artificial intelligence systems were evolving rapidly and would eventually take over their host.  The Alliance ignored the doctor’s warnings and began weaponizing the Cyborgs.  The doctor fled the Alliance’s control and began preaching of an upcoming war.";
	const string preludeText1 = "A large portion of the population started following the doctor, while others viewed him as a lunatic.  The population quickly divided.  The followers, later known as the Exiles, began planning a mass exodus.  The Alliance had planned to use the Cyborgs against the followers, but the doctor’s fears came to pass and the Cyborgs revolted against their human overlords.  War erupted and the Exiles fled their homeworld to begin rebuilding civilization.";
	const string preludeText2 = "The Alliance fought against the Cyborgs for almost two decades.  The Cyborgs eventually became greatly outnumbered and outgunned.  They gathered their survivors and fled the planet. The Cyborgs would rebuild, expand their control, and work to wipe out the flawed, inferior human race.";
	const string preludeText3 = "After the Great War, each faction was left wounded and forced to start anew.\n\nEventually these three civilizations would clash once again...";
	
	int index;
	
	// SFX
	public SFXScript sfx;
	
	// Styling
	public GUISkin skin;
	/// <summary>
	/// Starts as the default all-zero color, which equals Color.clear, so the first page fades in
	/// from invisible.
	/// </summary>
	Color	color;
	bool	startFade;
	bool fromMenu;
	
	float timer; 
	float timerDelay = 30;


	// Use this for initialization
	void Start () {
		// Only the existence of an object with this name matters; it marks that the prelude was
		// opened from the menu.
		GameObject find = GameObject.Find("FromMenu");
		if(find!=null){
			fromMenu = true;
		}
		
		timer = Time.time + timerDelay;
	}
	
	// Update is called once per frame
	void Update () {
		// Called every frame because SFXScript.PlayMusic both starts the music and eases its
		// volume on each call.
		sfx.PlayMusic(0, 0.8f);

		if(Time.time > timer)
		{
			startFade = true;
		}
		
		if(startFade){
			// Moves 3*deltaTime of the remaining gap each frame, about 5% per frame at 60 fps, so
			// the fade slows near clear and needs the tolerance check below to end.
			color = Color.Lerp(color, Color.clear, Time.deltaTime*3);
			
			if(ColorRange(color, Color.clear, 5)){
				color = Color.clear;
				startFade = false;
				// Pages 0 to 2 lead to another page; only after page 3 fades out does a scene
				// load.
				if(index<3){
					index++;
					timer = Time.time + timerDelay;
				} else{
					if(fromMenu){
						Application.LoadLevel("testMenu");
					} else {
						// The prelude is marked as watched only on the path not started from the
						// menu.
						PlayerStats.SaveWatchedPrelude();
						Application.LoadLevel("Scenario-Alliance-Intro");
					}
				}
			}
		} else {
			color = Color.Lerp(color, Color.white, Time.deltaTime*3);
		}
	}
	
	void OnGUI()
	{
		// Skip
		Event curEvent = Event.current;
		// Any key or mouse release starts the fade early; the next page then waits for its own
		// timer or another release.
		if(curEvent.type == EventType.KeyUp || curEvent.type == EventType.MouseUp){
			startFade = true;
		}
		
		// Body
		GUI.skin = skin;
		GUI.color = Color.yellow;
		GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "Background");
		
		GUI.color = Color.white;
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		
		GUI.color = color;
		if(index==0){
			GUILayout.Label("\t" + preludeText0);
		}
		if(index==1){
			GUILayout.Label("\t" + preludeText1);
		}
		if(index==2){
			GUILayout.Label("\t" + preludeText2);
		}
		if(index==3){
			GUILayout.Label(preludeText3, "LabelMiddle");
		}
		GUI.color = Color.white;
		
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	
	bool ColorRange(Color color1, Color color2, float range){
		bool r = false;
		bool g = false;
		bool b = false;
		bool a = false;
		
		// Range is given in 0-255 units but Color channels run 0-1, so 5 becomes about 0.0196 per
		// channel.
		range /= 255;
		if(Mathf.Abs(color1.r-color2.r)<=range){
			r = true;
		}
		if(Mathf.Abs(color1.g-color2.g)<=range){
			g = true;
		}
		if(Mathf.Abs(color1.b-color2.b)<=range){
			b = true;
		}
		if(Mathf.Abs(color1.a-color2.a)<=range){
			a = true;
		}
		
		if(r && g && b && a) return true;
		
		return false;
	}
}
