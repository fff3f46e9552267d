using UnityEngine;

/// <summary>
/// First scene: the first run shows the prelude; later runs go to the menu with the "FromDORVANEX"
/// marker, which the menu's opening fade looks for.
/// </summary>
public class BootScript : MonoBehaviour {

	void Start () {
		if(PlayerStats.HasWatchedPrelude()){
			GameObject marker = new GameObject("FromDORVANEX");
			DontDestroyOnLoad(marker);
			Application.LoadLevel("testMenu");
		} else {
			Application.LoadLevel("prelude");
		}
	}
}
