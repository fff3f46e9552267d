/*
 * A settings panel drawn with immediate-mode GUI that edits the sfx, UI and music volumes held on
 * an SFXScript, picks a screen resolution and toggles fullscreen. Show opens it and finds the
 * current resolution; OnGUI fades the panel in or out and calls Content, which writes volume
 * changes straight to sfx and sets change to enable APPLY. Update takes a snapshot of the three
 * volumes whenever a revert value is -1. APPLY saves through sfx.Save and clears the snapshots so
 * the next Update takes the new saved values. CANCEL writes the snapshot back and hides the panel.
 */
using UnityEngine;

public class SettingsScreenScript : MonoBehaviour
{
	
	public GUISkin skin;
	/// <summary>
	/// Set only by Show and Hide; OnGUI fades color toward white or clear depending on it.
	/// </summary>
	bool visible;
	public SFXScript sfx;
	/// <summary>
	/// Read once from the skin's "BarBackground" fixedWidth; zero means it has not been read yet.
	/// </summary>
	float barWidth;
	bool change;
	public float fadeRate = 5;
	int resIndex;
	/// <summary>
	/// -1 means no snapshot; Update then copies the current volume in.
	/// </summary>
	float revertSfx = -1;
	float revertUi = -1;
	float revertMusic = -1;
	
	/// <summary>
	/// Starts clear, so nothing is drawn until Show makes the panel visible.
	/// </summary>
	Color color = Color.clear;
	
	/// <summary>
	/// Index of the first resolution of at least 1024x768, or -1 if Show found none; the resolution
	/// arrows wrap to this index instead of 0.
	/// </summary>
	int minResIndex = -1;
	
	// Update is called once per frame
	void Update ()
	{
		if(sfx)
		{
			if(barWidth == .0F)
			{
				barWidth = skin.GetStyle("BarBackground").fixedWidth;
			}
			
			if(revertSfx == -1)
			{
				revertSfx = sfx.sfxVolume;
			}
			
			if(revertUi == -1)
			{
				revertUi = sfx.uiVolume;
			}
			
			if(revertMusic == -1)
			{
				revertMusic = sfx.musicVolume;
			}
		}
	}
	
	void OnGUI()
	{
		// Draws while visible, or while fading out until every channel is within 1/255 of clear.
		if(visible || !visible && !ColorRange(color, Color.clear, 1))
		{
			GUISkin oldSkin = GUI.skin;
			GUI.skin = skin;
			GUI.color = color;
			
			// During the fade-out the controls are drawn but cannot be clicked.
			if(!visible)
				GUI.enabled = false;
			
			GUILayout.BeginArea (new Rect(0,0,Screen.width,Screen.height));
			
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginVertical("Background");
		
			Content ();
		
			GUILayout.EndVertical();
			
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.EndArea();
			
			GUI.color = Color.white;
			GUI.enabled = true;
			
			GUI.skin = oldSkin;
		}
		
		if(visible)
		{
			// The step is 10% of the remaining distance per OnGUI call, not per second, and Unity
			// calls OnGUI more than once per frame, so the fade speed depends on the GUI event
			// count.
			color = Color.Lerp(color, Color.white, .1f);
		}
		else
		{
			color = Color.Lerp(color, Color.clear, .1f);
		}
	}
	
	void Content ()
	{
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("SETTINGS","Title");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		float fillWidth = barWidth;
		
		GUILayout.FlexibleSpace();
		
		fillWidth = barWidth * sfx.sfxVolume;
		
		if(fillWidth < .0F)
			fillWidth = .0F;
		
		if(fillWidth > barWidth)
			fillWidth = barWidth;
			
		//sfx bar
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("SFX VOLUME","BarTitle");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if(GUILayout.Button(string.Empty,"Minus"))
		{
			sfx.sfxVolume -= .1f;
			
			if(sfx.sfxVolume < 0)
			{
				sfx.sfxVolume = 0;
			}
			change = true;
		}
		GUILayout.BeginHorizontal("BarBackground");
		// Ten segments, one per tenth of volume: 0.34 rounds to 3, so segments 0 to 2 use the
		// "Bar" style and the rest "BarOff".
		int parts = Mathf.RoundToInt(sfx.sfxVolume * 10);
		
		if(parts < .0f)
			parts = 0;
		if(parts > 10)
			parts = 10;
			
		for(int i = 0; i < 10; i ++)
		{
			string type = "BarOff";
			
			if(parts > i)
			{
				type = "Bar";
			}
			
			if(GUILayout.Button(string.Empty, type))
			{
				// Clicking segment i sets the volume to (i + 1) / 10, so segment 4 gives 0.5 and
				// segment 9 gives 1; the clamps keep the float sum inside 0 to 1.
				sfx.sfxVolume = i * .1f + .1f;
				if(sfx.sfxVolume > 1)
				{
					sfx.sfxVolume = 1;
				}
				
				if(sfx.sfxVolume < 0)
				{
					sfx.sfxVolume = 0;
				}
				change = true;
			}
		}
		
		GUILayout.EndHorizontal();
		
		if(GUILayout.Button(string.Empty,"Plus"))
		{
			sfx.sfxVolume += .1f;
			
			if(sfx.sfxVolume > 1)
			{
				sfx.sfxVolume = 1;
			}
			
			change = true;
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		//ui bar
		GUILayout.FlexibleSpace();
		
		fillWidth = barWidth;
		
		fillWidth = barWidth * sfx.uiVolume;
		
		if(fillWidth < .0F)
			fillWidth = .0F;
		
		if(fillWidth > barWidth)
			fillWidth = barWidth;
			
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("UI VOLUME","BarTitle");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if(GUILayout.Button(string.Empty,"Minus"))
		{
			sfx.uiVolume -= .1f;
			
			if(sfx.uiVolume < 0)
			{
				sfx.uiVolume = 0;
			}
			change = true;
		}
		GUILayout.BeginHorizontal("BarBackground");
		
		parts = Mathf.RoundToInt(sfx.uiVolume * 10);
		
		if(parts < .0f)
			parts = 0;
		if(parts > 10)
			parts = 10;
			
		for(int i = 0; i < 10; i ++)
		{
			string type = "BarOff";
			
			if(parts > i)
			{
				type = "Bar";
			}
			
			if(GUILayout.Button(string.Empty, type))
			{
				sfx.uiVolume = i * .1f + .1f;
				if(sfx.uiVolume > 1)
				{
					sfx.uiVolume = 1;
				}
				
				if(sfx.uiVolume < 0)
				{
					sfx.uiVolume = 0;
				}
				change = true;
			}
		}
		
		GUILayout.EndHorizontal();
		
		if(GUILayout.Button(string.Empty,"Plus"))
		{
			sfx.uiVolume += .1f;
			
			if(sfx.uiVolume > 1)
			{
				sfx.uiVolume = 1;
			}
			
			change = true;
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		//music bar
		GUILayout.FlexibleSpace();
		
		fillWidth = barWidth;
		
		fillWidth = barWidth * sfx.musicVolume;
		
		if(fillWidth < .0F)
			fillWidth = .0F;
		
		if(fillWidth > barWidth)
			fillWidth = barWidth;
			
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("MUSIC VOLUME","BarTitle");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if(GUILayout.Button(string.Empty,"Minus"))
		{
			sfx.musicVolume -= .1f;
			
			if(sfx.musicVolume < 0)
			{
				sfx.musicVolume = 0;
			}
			change = true;
		}
		GUILayout.BeginHorizontal("BarBackground");
		
		parts = Mathf.RoundToInt(sfx.musicVolume * 10);
		
		if(parts < .0f)
			parts = 0;
		if(parts > 10)
			parts = 10;
			
		for(int i = 0; i < 10; i ++)
		{
			string type = "BarOff";
			
			if(parts > i)
			{
				type = "Bar";
			}
			
			if(GUILayout.Button(string.Empty, type))
			{
				sfx.musicVolume = i * .1f + .1f;
				if(sfx.musicVolume > 1)
				{
					sfx.musicVolume = 1;
				}
				
				if(sfx.musicVolume < 0)
				{
					sfx.musicVolume = 0;
				}
				change = true;
			}
		}
		
		GUILayout.EndHorizontal();
		
		if(GUILayout.Button(string.Empty,"Plus"))
		{
			sfx.musicVolume += .1f;
			
			if(sfx.musicVolume > 1)
			{
				sfx.musicVolume = 1;
			}
			
			change = true;
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		
		//resolution
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("RESOLUTION","BarTitle");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		
		GUILayout.BeginHorizontal();
		
		GUILayout.FlexibleSpace();
		
		// In the editor the index is not moved, but change is still set, which enables APPLY.
		if(GUILayout.Button("<","ResolutionButton"))
		{
			if(Application.isEditor)
			{
				print("this does nothing in editor");
			}
			else
			{
				resIndex--;
				// Stepping below minResIndex wraps to the last resolution, so the arrows only
				// cycle through entries from minResIndex to the end.
				if(resIndex < minResIndex)
				{
					resIndex = Screen.resolutions.Length - 1;
				}
			}
			change = true;
		}
		
		GUILayout.FlexibleSpace();
		
		if(Application.isEditor)
			GUILayout.Label("IN EDITOR FAKED","BarTitle");
		else
		{
			// The "ResolutionChange" style marks a choice that differs from the current screen
			// size.
			if(Screen.resolutions[resIndex].width != Screen.width || Screen.resolutions[resIndex].height != Screen.height)
			{
				GUILayout.Label(Screen.resolutions[resIndex].width + " x " + Screen.resolutions[resIndex].height,"ResolutionChange");
			}
			else
			{
				GUILayout.Label(Screen.resolutions[resIndex].width + " x " + Screen.resolutions[resIndex].height,"BarTitle");
			}
		}
		
		
		GUILayout.FlexibleSpace();
		
		if(GUILayout.Button(">","ResolutionButton"))
		{
			if(Application.isEditor)
			{
				print("this does nothing in editor");
			}
			else
			{
				resIndex++;
				if(resIndex >= Screen.resolutions.Length)
				{
					resIndex = minResIndex;
				}
			}
			change = true;
		}
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		
		//fullscreen
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("FULLSCREEN","BarTitle");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if(Screen.fullScreen)
		{
			// The current state is drawn with the "ButtonActive" style and its click is ignored.
			GUILayout.Button("ON","ButtonActive");
		}
		else
		{
			if(GUILayout.Button("ON"))
			{
				Screen.fullScreen = true;
				// The fullscreen choice is stored in PlayerPrefs only outside the editor.
				if(!Application.isEditor)
				{
					PlayerPrefs.SetInt("FullscreenMode",1);
					PlayerPrefs.Save();
				}
			}
		}
		
		if(!Screen.fullScreen)
		{
			GUILayout.Button("OFF","ButtonActive");
		}
		else
		{
			if(GUILayout.Button("OFF"))
			{
				Screen.fullScreen = false;
				if(!Application.isEditor)
				{
					PlayerPrefs.SetInt("FullscreenMode",0);
					PlayerPrefs.Save();
				}
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		
		// APPLY stays disabled until some control sets change.
		if(!change)
		{
			GUI.enabled = false;
		}	
			
		if(GUILayout.Button("APPLY"))
		{
			sfx.Save();
			change = false;
			revertSfx = -1;
			revertUi = -1;
			revertMusic = -1;
			
			// A new resolution keeps the panel open with change still true; APPLY then hides the
			// panel only when the screen size matches the chosen entry.
			if(!Application.isEditor && (Screen.resolutions[resIndex].width != Screen.width || Screen.resolutions[resIndex].height != Screen.height))
			{
				change = true;
				// Any choice below 1024x768 is stored and applied as 1024x768.
				if(Screen.resolutions[resIndex].width < 1024 || Screen.resolutions[resIndex].height < 768)
				{
					PlayerPrefs.SetInt("ResolutionWidth",1024);
					PlayerPrefs.SetInt("ResolutionHeight",768);
					Screen.SetResolution(1024,768,Screen.fullScreen);
				}
				else
				{
					PlayerPrefs.SetInt("ResolutionWidth",Screen.resolutions[resIndex].width);
					PlayerPrefs.SetInt("ResolutionHeight",Screen.resolutions[resIndex].height);
					Screen.SetResolution(Screen.resolutions[resIndex].width,Screen.resolutions[resIndex].height,Screen.fullScreen);
				}
				
				
				PlayerPrefs.Save();
			}
			else
			{
				Hide();
			}
		}
		
		// Restored to visible rather than true, so CANCEL stays disabled while the panel fades
		// out.
		GUI.enabled = visible;
		
		GUILayout.FlexibleSpace();
		
		if(GUILayout.Button("CANCEL"))
		{
			// Writes back the snapshot taken by Update and clears it, so the next Update snapshots
			// again.
			sfx.sfxVolume = revertSfx;
			revertSfx = -1;
			sfx.uiVolume = revertUi;
			revertUi = -1;
			sfx.musicVolume = revertMusic;
			revertMusic = -1;
			
			Hide();
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
	
	/// <summary>
	/// Opens the panel and scans Screen.resolutions in order; resIndex is set to the last entry
	/// equal to the current screen size and keeps its old value if none matches.
	/// </summary>
	public void Show()
	{
		visible = true;
		change = false;
		
		minResIndex = -1;
		
		for(int i = 0; i < Screen.resolutions.Length; i ++)
		{
			print(Screen.resolutions[i].width + "x" + Screen.resolutions[i].height);
			// Only the first entry that meets both 1024 and 768 is kept.
			if(minResIndex == -1 && Screen.resolutions[i].width >= 1024 && Screen.resolutions[i].height >= 768)
			{
				minResIndex = i;
			}
			if(Screen.width == Screen.resolutions[i].width && Screen.height == Screen.resolutions[i].height)
			{
				resIndex = i;
			}
		}
	}
	
	/// <summary>
	/// Clearing change disables APPLY the next time the panel opens.
	/// </summary>
	public void Hide()
	{
		visible = false;
		change = false;
	}
	
	/// <summary>
	/// range is given in 0 to 255 steps and scaled to the 0 to 1 Color channels; a range of 1
	/// allows about 0.0039 per channel, and all four channels must be within it.
	/// </summary>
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

	/// <summary>
	/// Returns false as soon as Hide runs, even while the panel is still fading out.
	/// </summary>
	internal bool IsShowing ()
	{
		return visible;
	}
}
