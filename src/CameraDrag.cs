using UnityEngine;

/// <summary>
/// Attached to the Main Camera, which looks straight down: world x is screen-right. The camera only
/// moves along x, by dragging with the left mouse button or with the A and D keys, and stays within
/// ±xLimit. While fixated on a ship or a location it follows that instead and ignores input.
/// </summary>
public class CameraDrag : MonoBehaviour
{
	public float xLimit = 150;
	public bool tutorialDragged; //set once the player has dragged the camera
	public float dragSpeed = 0.25f; //world units per pixel of mouse movement
	public float keySpeed = 60f; //world units per second for the A and D keys
	public float followSpeed = 4f;
	/// <summary>
	/// The HUD skin: its Minimap style sizes the minimap, drawn centred 10 px from the top (MainScript.OnGUI).
	/// </summary>
	public GUISkin skin;

	private bool fixated;
	private ShipScript fixatedShip;
	private Vector3 fixatedLocation;
	private bool dragging;
	private bool minimapDrag;
	private float lastMouseX;

	public void moveTo(Vector3 position) {
		setX(position.x);
	}

	public void fixateOnLocation(Vector3 location) {
		fixated = true;
		fixatedShip = null;
		fixatedLocation = location;
	}

	/// <summary>
	/// Follows the ship until freed; if it is destroyed the camera stays on its last position.
	/// </summary>
	public void fixateOnObject(ShipScript ship) {
		fixated = true;
		fixatedShip = ship;
		if (ship != null) {
			fixatedLocation = ship.transform.position;
		} else {
			fixatedLocation = transform.position;
		}
	}

	public bool isFixated() {
		return fixated;
	}

	public void freeCamera() {
		fixated = false;
		fixatedShip = null;
	}

	void Update() {
		// Real seconds, so the camera still moves during slow motion (the victory sequence).
		float dt = 0;
		if (Time.timeScale > 0) dt = Time.deltaTime / Time.timeScale;

		if (fixated) {
			dragging = false;
			if (fixatedShip != null) {
				fixatedLocation = fixatedShip.transform.position;
			}
			setX(Mathf.Lerp(transform.position.x, fixatedLocation.x, dt * followSpeed));
			return;
		}

		// No camera input while paused.
		if (Time.timeScale <= 0) {
			dragging = false;
			return;
		}

		Vector3 mouse = Input.mousePosition;
		if (Input.GetMouseButton(0)) {
			if (!dragging) {
				dragging = true;
				// A press on the minimap is MainScript's; a drag that starts on it is ours.
				GUIStyle minimap = skin.GetStyle("Minimap");
				minimapDrag = Screen.height - mouse.y < minimap.fixedHeight + 10 && Mathf.Abs(mouse.x - Screen.width / 2) < minimap.fixedWidth / 2;
			} else if (mouse.x != lastMouseX) {
				if (minimapDrag) {
					// One minimap pixel is one world unit from the screen centre, as for MainScript's click.
					setX(mouse.x - Screen.width / 2);
				} else {
					// Grab the world: moving the mouse right moves the camera left.
					setX(transform.position.x - (mouse.x - lastMouseX) * dragSpeed);
				}
				tutorialDragged = true;
			}
			lastMouseX = mouse.x;
		} else {
			dragging = false;
		}

		if (Input.GetKey(KeyCode.A)) {
			setX(transform.position.x - keySpeed * dt);
		}
		if (Input.GetKey(KeyCode.D)) {
			setX(transform.position.x + keySpeed * dt);
		}
	}

	private void setX(float x) {
		if (x > xLimit) x = xLimit;
		if (x < -xLimit) x = -xLimit;
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
	}
}
