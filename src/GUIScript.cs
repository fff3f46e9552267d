/*
 * Shows the lines array as a dialogue box near the bottom of the screen, revealing one more
 * character of the current line every textSpeed milliseconds. Enter either completes a partly
 * shown line or moves to the next one. After the last line, dialogueState becomes 1 and OnGUI
 * draws nothing more.
 */
using UnityEngine;

public class GUIScript : MonoBehaviour {
		
	public GUISkin skin;
	
	private float dialogueWindowWidth;
	
	private float timer;
			
	private int stringIndex;
		
	public int textSpeed = 50;
	
	public string[] lines;
	
	private int lineIndex;
	
	private string subString;
	
	// 0 - open
	// 1 - closed
	private int dialogueState;
	
	void OnGUI() {
		
		GUI.skin = skin;
		
		if (dialogueState == 0)
		{
			// The width comes from the skin's "DialogueWindow" style and is read only once; zero
			// counts as not yet read.
			if (dialogueWindowWidth == 0)
			{
				dialogueWindowWidth = GUI.skin.GetStyle("DialogueWindow").fixedWidth;
			}
						
			GUILayout.BeginArea (new Rect (Screen.width / 2 - dialogueWindowWidth / 2, Screen.height - Screen.height / 4, Screen.width / 2,Screen.height / 2));
			GUILayout.BeginVertical("DialogueWindow");
						
			// With textSpeed 50 the next character appears 0.05 s later, about 20 per second; the
			// clamp keeps Substring within the line.
			if (Time.time > timer)
			{
				stringIndex++;
				
				if (stringIndex > lines[lineIndex].Length)
					stringIndex = lines[lineIndex].Length;
				
				timer = Time.time + textSpeed / 1000f;
			}
								
			subString = lines[lineIndex].Substring(0, stringIndex);
																	
			GUILayout.Label (subString);
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			string prompt = string.Empty;
			
			if (subString == lines[lineIndex])
				prompt = "<Push Enter>";
			
			GUILayout.Label(prompt);
			GUILayout.EndHorizontal();
								
			GUILayout.EndVertical();
			GUILayout.EndArea();			
			
			// Key events are handled after the box is drawn, so an Enter press shows up on the
			// next OnGUI pass.
			ProcessDialogueEvents(Event.current);
		}
		
	}
	
	void ProcessDialogueEvents(Event e)
	{		
		if  ( (e.type == EventType.KeyUp) && (e.keyCode == KeyCode.Return) )
		{			
			// Enter on a fully shown line moves to the next line from its first character;
			// otherwise it jumps straight to the full text.
			if (subString == lines[lineIndex])
			{
				lineIndex++;
								
				stringIndex = 0;
				
				if (lineIndex >= lines.Length)
				{
					dialogueState = 1;
				}
			}	
			else
			{
				stringIndex = lines[lineIndex].Length;
			}
		}			
	}
}
