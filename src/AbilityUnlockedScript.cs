/*
 * Shows an unlock notice for a ship or ability: it stays disabled until ShowSkill, then slides in
 * from the left to the screen centre, and after a click or Kill slides off to the left and
 * destroys itself.
 */
using UnityEngine;

public class AbilityUnlockedScript : MonoBehaviour {
	public GUISkin skin;

	bool kill = false;
	PlayerScript.skill skill;
	ShipScript.Faction faction;
	float width;
	float height;
	public int guiDepth;
	public float xOffset = -1024;
	
	public void ShowSkill(PlayerScript.skill s, ShipScript.Faction f)
	{
		enabled = true;
		skill = s;
		faction = f;
	}
	
	void Awake()
	{
		enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (kill)
		{
			// Dividing by timeScale keeps the slide speed the same when the game is slowed; while
			// paused (timeScale 0) the panel holds still.
			xOffset = Mathf.Lerp(xOffset, -10 - Screen.width/2 - width/2, Time.timeScale > 0 ? Time.deltaTime * 5/Time.timeScale : 0);
			// The exit target lies just past the left edge: on a 1280-wide screen with a 400-wide
			// window it is -10 - 640 - 200 = -850, and the object is destroyed within 5 px of it.
			if (Mathf.Abs(xOffset - (-10 - Screen.width/2 - width/2)) < 5)
				Destroy(gameObject);
		}
		else
		{
			xOffset = Mathf.Lerp(xOffset, Screen.width/2 - width/2, Time.timeScale > 0 ? Time.deltaTime * 5/Time.timeScale : 0);
			if (Mathf.Abs(xOffset - (Screen.width/2 - width/2)) < 5)
				xOffset = Screen.width/2 - width/2;
		}
	}
	
	void OnGUI()
	{
		GUI.skin = this.skin;
		// width and height are read from the skin during OnGUI, so Update works with the last
		// frame's values, which are 0 before the first OnGUI.
		width = GUI.skin.GetStyle("UnlockedWindow").fixedWidth;
		height = GUI.skin.GetStyle("UnlockedWindow").fixedHeight;
		string factionName = PlayerScript.GetFactionName(this.faction);
		
		if (GUI.Button( new Rect( xOffset, Screen.height/2 - height/2, width, height), string.Empty, "UnlockedWindow"))
		{
			kill = true;
		}
		
		GUI.depth = guiDepth;
		GUILayout.BeginArea(new Rect(xOffset, Screen.height/2-height/2, width, height), string.Empty);
			GUILayout.BeginVertical();
				GUILayout.FlexibleSpace();
				if (skill == PlayerScript.skill.Ability1 || skill == PlayerScript.skill.Ability2 || skill == PlayerScript.skill.Ability3)
				{
					GUILayout.Label("New Ability Unlocked", "UnlockedTitle");
				}
				else
				{
					GUILayout.Label("New Ship Unlocked", "UnlockedTitle");
				}
				
				GUILayout.Label(PlayerScript.GetShipName(skill, this.faction).ToLower(), "UnlockedSubtitle");
				
				GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					// The icon is drawn with a style whose name is the faction name followed by
					// the skill's enum name.
					GUILayout.Label(string.Empty, factionName + skill);
					GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				
				GUILayout.Label(PlayerScript.GetDescription(skill, this.faction), "UnlockedDescription");
				GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	internal void Kill()
	{
		kill = true;
	}
}
