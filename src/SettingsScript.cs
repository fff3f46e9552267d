/*
 * A full-screen loading overlay that survives scene changes: LoadScene makes Update fade it in
 * from clear, and once color is within 1/255 of white the level is loaded. FadeDestroy then fades
 * it from white to clear and destroys it within 5/255 of clear. OnGUI always draws at the current
 * color, and the loading word grows one letter at a time.
 */
using UnityEngine;

public class SettingsScript : MonoBehaviour {

	const string LOADING = "LOADING";
	const string ANYKEY = "PUSH  ANY  KEY";
	
	public GUISkin guiSkin;
	
	public bool alliance;
	public bool pirates;
	public bool exiles;
	public bool random;
	public bool scramble;
	
	public bool compAlliance;
	public bool compPirates;
	public bool compExiles;
	public bool compRandom;
	public bool compScramble;
	public int difficulty;
	
	public bool modeClose;
	public bool modeResources;
	public bool modePush;
	
	Color color = Color.clear;
	
	float timer;
	bool keyHit;
	
	float textTimer;
	float textTimerDelay = .2f;
	/// <summary>
	/// Runs from 0 to the full length of LOADING, so the label shows from no letters up to the
	/// whole word.
	/// </summary>
	int textIndex;
	
	public Texture loadingTexture;
	
	public string sceneToLoad;
	
	public bool fadeDestroy;
	
	public bool scenario;
	
	// Use this for initialization
	void Start () {
		// Cleared so that no load starts until LoadScene is called.
		sceneToLoad = null;
		DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(fadeDestroy)
		{
			color = Color.Lerp(color,Color.clear,Time.deltaTime);
			if(ColorRange(color, Color.clear, 5))
			{
				Destroy(gameObject);
			}
			// While fading out, no scene is loaded and the text does not animate.
			return;
		}
		
		if(sceneToLoad != null)
		{
			color = Color.Lerp(color,Color.white, Time.deltaTime * 3);
			
			if(ColorRange(color, Color.white, 1))
			{
				color = Color.white;
				Application.LoadLevel(sceneToLoad);
				// Cleared right after the call so the level loads only once.
				sceneToLoad = null;
			}
		}
		
		if(Time.time > textTimer)
		{
			textIndex ++;
			// Adds one letter every 0.2 seconds and starts again from an empty label after the
			// full word.
			if(textIndex > LOADING.Length)
			{
				textIndex = 0;
			}
			textTimer = Time.time + textTimerDelay;
		}
	}
	
	void OnGUI ()
	{
		GUI.skin = guiSkin;
		
		int oldDepth = GUI.depth;
		
		GUI.depth = 50;
		
		GUI.color = color;
		
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), loadingTexture, ScaleMode.ScaleAndCrop);
		GUI.Label(new Rect(5,5,600,60), string.Empty, "Title");
		GUI.Label(new Rect(Screen.width - 150, Screen.height - 50, 150, 50), LOADING.Substring(0,textIndex), "LoadingText");
		GUI.color = Color.white;
		
		GUI.depth = oldDepth;
	}
	
	bool ColorRange (Color color1, Color color2, float range)
	{
		bool a = false;
		bool b = false;
		bool c = false;
		bool d = false;
		
		range /= 255;
		
		if(Mathf.Abs(color1.r - color2.r) <= range)
			a = true;
		if(Mathf.Abs(color1.g - color2.g) <= range)
			b = true;
		if(Mathf.Abs(color1.b - color2.b) <= range)
			c = true;
		if(Mathf.Abs(color1.a - color2.a) <= range)
			d = true;
			

		if(a && b && c && d)
			return true;
		
		return false;
	}

	internal void LoadScene (string p)
	{
		sceneToLoad = p;
		color = Color.clear;
	}

	internal void FadeDestroy ()
	{
		// A second call does nothing, so it cannot reset a fade that is already running back to
		// white.
		if(fadeDestroy)
			return;
		fadeDestroy = true;
		color = Color.white;
	}
}
