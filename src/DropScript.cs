using UnityEngine;

/// <summary>
/// A bonus pickup left by a destroyed enemy ship. Clicking it credits its energy and metal bonus
/// to the player, or one part for a gear drop, then removes it.
/// </summary>
public class DropScript : MonoBehaviour
{
	public PlayerScript player;
	public int energyBonus;
	public int metalBonus;
	/// <summary>
	/// How close, in pixels, a click must land to the drop's screen position.
	/// </summary>
	public float clickRadius = 30f;

	void Update() {
		// Drops placed by the tutorial have no player; they go to player 1.
		if (player == null) {
			GameObject mainObject = GameObject.Find("MainScript");
			if (mainObject) {
				MainScript main = (MainScript)mainObject.GetComponent("MainScript");
				if (main) player = main.player1;
			}
			if (player == null) return;
		}

		// The scenarios point the camera at the first drop the player gets.
		if (!player.firstDropLocationSet) {
			player.firstDropLocation = transform.position;
			player.firstDropLocationSet = true;
		}

		if (Input.GetMouseButtonDown(0) && Time.timeScale > 0 && Camera.main != null) {
			Vector3 screenPos = Camera.main.WorldToViewportPoint(transform.position);
			float dx = screenPos.x * Screen.width - Input.mousePosition.x;
			float dy = screenPos.y * Screen.height - Input.mousePosition.y;
			if (dx * dx + dy * dy <= clickRadius * clickRadius) {
				collect();
			}
		}
	}

	private void collect() {
		player.energy += energyBonus;
		player.metal += metalBonus;

		// Gear drops carry no bonus; they give one part, which is saved at once.
		if (name.Contains("Gear")) {
			PlayerStats.setParts(PlayerStats.getParts() + 1);
			PlayerStats.SavePerks();
		}

		player.drops.Remove(this);
		Destroy(gameObject);
	}
}
