/*
 * Catches the tap that aims a strike: while enabled it blocks the mouse listener, stops panning
 * between press and release, and on release passes the position to HolySwordButton.
 */
using UnityEngine;

public class HolySwordMouseListener : Singleton<HolySwordMouseListener> {
	private MouseListener mouse;
	private bool isEnable = false;

	// Use this for initialization
	void Start () {
		mouse = GetComponent<MouseListener> ();
		mouse.blocked = false;
		// Assignment replaces any callbacks already set.
		mouse.mouseDownFunc = onDown;
		mouse.mouseUpFunc = onUp;
	}

	/// <summary>
	/// Sizes the collider to the visible pinch-zoom area, centred on it, so a tap anywhere registers.
	/// </summary>
	public void updateSize () {
		var pinch = Singleton<PinchZoom>.instance;
		var topLeft = pinch.topLeft;
		var bottomRight = pinch.bottomRight;
		// Corners (0,600) and (800,0) give an 800×600 box centred at (400,300); the depth is kept.
		var width = bottomRight.x - topLeft.x;
		var height = topLeft.y - bottomRight.y;
		GetComponent<BoxCollider> ().size = new Vector3 (
			width,
			height,
			GetComponent<BoxCollider> ().size.z
		);
		transform.position = (topLeft + bottomRight) / 2;
	}

	public void switchEnable () {
		isEnable = !isEnable;
		mouse.blocked = isEnable;
	}

	void onDown () {
		if (isEnable) {
			Singleton<InputManager>.instance.panEnabled = false;
		}
	}

	void onUp () {
		if (isEnable) {
			Singleton<InputManager>.instance.panEnabled = true;
			// Aiming is turned off here, and holySwordClick clears the button's own flag.
			switchEnable ();
			Singleton<HolySwordButton>.instance.holySwordClick (mouse.currentPos);
		}
	}
}
