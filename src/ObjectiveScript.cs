/*
 * Shows a stacked list of objective lines, each drawn twice: a main GUIText and a drop-shadow
 * copy, both cloned from two template texts. Start builds the clones for every entry in
 * Objectives. Update then redraws every line each frame from its code in statuses: 0 is hidden, 1
 * is shown in the white font and 2 is shown in the gray font. The public and internal methods only
 * write those codes or replace line text, so their changes appear on the next Update.
 */
using UnityEngine;

public class ObjectiveScript : MonoBehaviour {

	public enum status {HIDE = 0, SHOW = 1, COMPLETE = 2};
	public GUIText text;
	public GUIText textDS;
	public string[] Objectives = new string[]{""};
	
	private GUIText[] textArray;
	private GUIText[] textDSArray;
	public Font white;
	public Font gray;
	public int[] statuses;
	private Vector2 offset;
	private Vector2 offsetDS;
	
	void Start () {
		// The templates only serve as clone sources and stay hidden.
		text.enabled = false;
		textDS.enabled = false;
    	offset = text.pixelOffset;
    	// The shadow sits 1 pixel right of and 2 pixels below its line.
    	offsetDS = new Vector2(1f,-2f);
		statuses = new int[Objectives.Length];
		textArray = new GUIText[Objectives.Length];
		textDSArray = new GUIText[Objectives.Length];
		
		// Only the first objective starts shown. Rows step down 20 pixels: with a template offset
		// of (0, 100), row 0 sits at (0, 100) with its shadow at (1, 98), and row 1 sits at (0,
		// 80).
		for(int i=0;i<statuses.Length;i++) {
			if (i == 0) {
				statuses[0] = 1;
			}else{
				statuses[i] = 0;
			}
			
			GUIText newtext = (GUIText)Instantiate(text, text.transform.position, text.transform.rotation);
			newtext.text = Objectives[i];
			newtext.transform.parent = transform;
			newtext.pixelOffset = offset;
			
			textArray[i] = newtext;
			
			GUIText newtext2 = (GUIText)Instantiate(textDS, textDS.transform.position, textDS.transform.rotation);
			newtext2.text = Objectives[i];
			newtext2.transform.parent = transform;
			newtext2.pixelOffset = offset + offsetDS;
			
			textDSArray[i] = newtext2;
			
			offset = new Vector2(offset.x, offset.y - 20);
		}
	}
	
	void Update () {
		// Codes other than 0, 1 and 2 leave a line as it was.
		for(int i=0;i<statuses.Length;i++) {
			if (statuses[i] == 1) {
				textArray[i].enabled = true;
				textArray[i].font = white;
				textDSArray[i].enabled = true;
			}
			if (statuses[i] == 0) {
				textArray[i].enabled = false;
				textDSArray[i].enabled = false;
			}
			if (statuses[i] == 2) {
				textArray[i].enabled = true;
				textDSArray[i].enabled = true;
				textArray[i].font = gray;
			}
		}
	}
	
	/// <summary>
	/// Indexes must lie within Objectives, otherwise the array access throws.
	/// </summary>
	public void CompleteObjective(int i) {
		statuses[i] = 2;
	}
	
	public void CompleteAllObjectives() {
		for(int i=0;i<statuses.Length;i++) {
			statuses[i] = 2;
		}
	}

	internal void ShowObjective(int i) {
		statuses[i] = 1;
	}

	internal void HideObjective(int i) {
		statuses[i] = 0;
	}

	internal bool IsComplete(int p) {
		if (statuses[p] == 2) {
			return true;
		}
		return false;
	}
	
	internal void UpdateObjective(int p, string s) {
		// The checks let this run before Start has built the arrays, in which case the new text is
		// not kept. Unity's object test also skips a destroyed line.
		if (textArray != null && textArray[p])
			textArray[p].text = s;
		
		if (textDSArray != null && textDSArray[p])
			textDSArray[p].text = s;
	}
}
