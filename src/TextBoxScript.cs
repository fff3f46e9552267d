using System;
using UnityEngine;

/// <summary>
/// TextBoxScript handles the message boxes that slide onto the screen.
/// A box is either a window in the middle of the screen or an update near the bottom.
/// A timer can be set to remove the box.
/// </summary>
public class TextBoxScript : MonoBehaviour
{
    public GUISkin skin;

    private bool kill;
    private float width;
    private float height;

    public string title = string.Empty;
    public string[] lines = new string[5];
    public int guiDepth;
    public bool showing;
    public bool update;
    public int lineIndex;

    private float timer;
    private float timerDelay;

    public string icon;
    public float xOffset = -1024;

    private void Awake()
    {
        enabled = false;
    }

	private void Update()
	{
        // Time.time is compared only while a delay is set; the delay is cleared once the kill
        // starts, so the timer fires at most once.
        if (Time.time > timer && timerDelay > 0)
        {
            kill = true;
            timerDelay = 0;
        }

        if (kill)
        {
            // Slides left to a point 10 pixels past the box's own width off screen. Dividing by
            // timeScale keeps the slide speed the same when the game is slowed; while paused
            // (timeScale 0) the box holds still.
            xOffset = Mathf.Lerp(xOffset, -10 - Screen.width / 2 - (width / 2), Time.timeScale > 0 ? Time.deltaTime * 5 / Time.timeScale : 0);

            // Lerp only approaches its target, so the box is destroyed once it is within 5 pixels
            // of it.
            if (Mathf.Abs(xOffset - ((-10 - Screen.width / 2 - (width / 2)))) < 5)
            {
                Destroy(gameObject);
            }
        }
        else if (showing)
        {
            // The box eases toward the horizontal centre. With a 1024-wide screen and a 400-wide
            // box the target is 512 - 200 = 312.
            xOffset = Mathf.Lerp(xOffset, Screen.width / 2 - (width / 2), Time.timeScale > 0 ? Time.deltaTime * 5 / Time.timeScale : 0);

            if (Mathf.Abs(xOffset - (Screen.width / 2 - (width / 2))) < 5)
            {
                // Snaps to the exact centre so the box does not keep drifting by fractions of a
                // pixel.
                xOffset = Screen.width / 2 - (width / 2);
            }
        }
	}

    private void OnGUI()
    {
        GUI.skin = skin;

        if (!update)
        {
            // The size is read from the skin on every GUI pass, and Update uses the value from the
            // last pass. Before the first pass it is 0.
            width = GUI.skin.GetStyle("TextWindow").fixedWidth;
            height = GUI.skin.GetStyle("TextWindow").fixedHeight;

            // The whole box is an empty button, so clicking anywhere on it dismisses it.
            if (GUI.Button(new Rect(xOffset, Screen.height / 2 - height / 2, width, height), string.Empty, "TextWindow"))
            { 
                kill = true;
            }
        }
        else
        {
            width = GUI.skin.GetStyle("TextUpdate").fixedWidth;
            height = GUI.skin.GetStyle("TextUpdate").fixedHeight;

            // Update boxes sit 125 pixels above the bottom edge.
            if (GUI.Button(new Rect(xOffset, Screen.height - height - 125, width, height), string.Empty, "TextUpdate"))
            { 
                kill = true;
            }
        }

        GUI.depth = guiDepth;

        if (!update)
        {
            GUILayout.BeginArea(new Rect(xOffset, Screen.height / 2 - height / 2, width, height));
        }
        else
        {
            GUILayout.BeginArea(new Rect(xOffset, Screen.height - height - 125, width, height));
        }

        GUILayout.BeginVertical();

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();

        // Only window boxes draw an icon. Otherwise flexible space keeps the title centred.
        if (!update && icon != null && icon.Length > 0)
        {
            GUILayout.Label(string.Empty, icon);
        }
        else
        {
            GUILayout.FlexibleSpace();
        }

        GUILayout.BeginVertical();

        GUILayout.FlexibleSpace();

        GUILayout.Label(title, "TextWindowTitle");

        GUILayout.FlexibleSpace();

        GUILayout.EndVertical();

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        // Every slot is drawn, including slots that AddLine never filled.
        foreach (string s in lines)
        {
            GUILayout.BeginHorizontal();

            GUILayout.Label(s, "TextWindowLine");

            GUILayout.EndHorizontal();
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndVertical();

        GUILayout.EndArea();
    }

    /// <summary>
    /// Awake disables the component, so it draws nothing until Show or ShowUpdate is called.
    /// </summary>
    internal bool IsShowing()
    {
        return showing;
    }

    internal void Title(string p)
    {
        title = p.ToUpper();
    }

    internal void Show()
    {
        showing = true;
        enabled = true;
    }

    internal void ShowUpdate()
    {
        showing = true;
        update = true;
        enabled = true;
    }

    internal void AddLine(string p)
    {
        // Lines past the array's length (5 by default) are dropped silently.
        if (lineIndex < lines.Length)
        {
            lines[lineIndex] = p;
            lineIndex++;
        }
    }

    internal void Kill()
    {
        kill = true;
    }

    /// <summary>
    /// Sets a timer on the box, after which it will be killed.
    /// </summary>
    internal void Timer(float p)
    {
        // A delay of 0 or less never kills the box, because Update checks timerDelay > 0.
        timerDelay = p;
        timer = Time.time + p;
    }
}
