/*
 * Shows a two-page Alliance intro over a centred background. Each page fades in from clear, then
 * fades out after thirty seconds or on any key or mouse release. After the second page, the first
 * Alliance scenario loads.
 */
using UnityEngine;

public class PreludeAllianceScript : MonoBehaviour {

    const string preludeText0 = "The Alliance are training new mothership pilots.  Intelligence data indicates that the Exiles are planning an all out assault on our homeworld, Planet 171.  The Cyborgs have been missing for decades, but should still considered a threat.";
    const string preludeText1 = "You are one of the select few pilots who’ve received the honor of piloting one of our newest motherships, the Polaris.  Learn the ropes, and prepare for upcoming assault.";

    int index = 0;
    public SFXScript sfx;
    public GUISkin skin;
    /// <summary>
    /// Starts as the default all-zero Color, which equals Color.clear, so the first page fades in.
    /// </summary>
    Color color;

    bool startFade = false;
    float timer = 0;
    float timerDelay = 30f;

    int w = 1024;
    int h = 768;

	// Use this for initialization
	void Start () {

        timer = Time.time + timerDelay;

	}
	
	// Update is called once per frame
	void Update () {
        sfx.PlayMusic(0, 0.8f);
        
	    //speedy check
        if (Time.time > timer)
        {
            startFade = true;
            
        }

        if (startFade)
        {
            // A Lerp by a frame-scaled fraction approaches the target without landing on it, so
            // ColorRange decides when the fade counts as finished.
            color = Color.Lerp(color, Color.clear, Time.deltaTime * 3);
            if (ColorRange(color, Color.clear, 5))
            {
                color = Color.clear;
                startFade = false;
                // Only page 0 has a following page; once page 1 fades out, the scenario loads.
                if (index < 1)
                {
                    index++;
                    timer = Time.time + timerDelay;
                }
                else
                {
                    Application.LoadLevel("Scenario-Alliance-0");
                }
            }
        }

        else
        {
            color = Color.Lerp(color, Color.white, Time.deltaTime * 3);
        }
	}

    void OnGUI()
    {
        Event e = Event.current;
        // Any key or mouse release starts the fade-out of the current page.
        if (e.type == EventType.KeyUp || e.type == EventType.MouseUp)
        {
            startFade = true;
        }

        GUI.skin = skin;
        // Integer division centres the 1024 by 768 area: on a 1920 by 1080 screen, the origin is
        // (448, 156).
        GUILayout.BeginArea(new Rect((Screen.width / 2) - (w / 2), (Screen.height / 2) - (h / 2), w, h), string.Empty, "AllianceIntroBackground");
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        GUI.color = color;
        if (index == 0)
        {
            
            GUILayout.Label("\t" + preludeText0);
       }
        if (index == 1)
        {
            GUILayout.Label("\t" + preludeText1);
        }
        // Reset here so the drawing that follows is not tinted by the fade colour.
        GUI.color = Color.white;
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    /// <summary>
    /// Scales range from 0-255 steps to Unity's 0-1 channel scale. A range of 5 means r, g, b and a
    /// must each be within about 0.0196 of the target.
    /// </summary>
    bool ColorRange(Color color1, Color color2, float range)
    {
        bool rangeR = false;
        bool rangeG = false;
        bool rangeB = false;
        bool rangeA = false;

        range = range / 255;

        if (Mathf.Abs(color1.r - color2.r) <= range)
        {
            rangeR = true;
        }
        if (Mathf.Abs(color1.g - color2.g) <= range)
        {
            rangeG = true;
        }
        if (Mathf.Abs(color1.b - color2.b) <= range)
        {

            rangeB = true;
        }
        if (Mathf.Abs(color1.a - color2.a) <= range)
        {
            rangeA = true;
        }

        if (rangeR && rangeG && rangeB && rangeA)
        {
            return true;
        }

        else
            return false;
    }
}
