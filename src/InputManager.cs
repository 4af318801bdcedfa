using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Turns the engine pointer into MouseListener calls, all with WORLD positions (z 0). A press goes
/// to the listeners under the pointer, nearest first (lowest Layer.bias), down to and including the
/// first one that is blocked. While held: mouseMove on the pressed ones, mouseOut/mouseIn as the
/// pointer leaves/re-enters one. A drag beyond panThreshold screen pixels while panEnabled (and a
/// PinchZoom exists) cancels the pressed listeners and pans the camera. On release: mouseUp, then
/// mouseClick for those still under the pointer and not cancelled.
/// </summary>
public class InputManager : Singleton<InputManager> {
	public bool panEnabled = true;
	const float panThreshold = 10f;

	private List<MouseListener> pressed = new List<MouseListener> ();
	private HashSet<MouseListener> outside = new HashSet<MouseListener> ();
	private bool cancelled;
	private bool panning;
	private Vector3 startScreen;
	private Vector3 lastScreen;

	void Update () {
		Vector3 screen = Input.mousePosition;
		if (Input.GetMouseButtonDown (0)) {
			press (screen);
		} else if (Input.GetMouseButton (0)) {
			hold (screen);
		}
		if (Input.GetMouseButtonUp (0)) {
			release (screen);
		}
	}

	static Vector3 toWorld (Vector3 screen) {
		Vector3 world = Camera.main != null ? Camera.main.ScreenToWorldPoint (screen) : screen;
		world.z = 0f;
		return world;
	}

	/// <summary>
	/// The listeners under a world point, nearest first (ascending Layer.bias, stable for equal ones).
	/// </summary>
	static List<MouseListener> listenersAt (Vector3 world) {
		List<MouseListener> found = new List<MouseListener> ();
		foreach (Collider c in Physics.OverlapSphere (world, 0f)) {
			MouseListener l = c.GetComponent<MouseListener> ();
			if (l != null && l.enabled && !found.Contains (l))
				found.Add (l);
		}
		return found.OrderBy (bias).ToList ();
	}

	static float bias (MouseListener l) {
		Layer layer = l.GetComponent<Layer> ();
		return layer != null ? layer.bias : 0f;
	}

	void press (Vector3 screen) {
		pressed.Clear ();
		outside.Clear ();
		cancelled = false;
		panning = false;
		startScreen = lastScreen = screen;
		Vector3 world = toWorld (screen);
		foreach (MouseListener l in listenersAt (world)) {
			pressed.Add (l);
			l.mouseDown (world);
			if (l.blocked)
				break;
		}
	}

	void hold (Vector3 screen) {
		if (screen == lastScreen)
			return;
		PinchZoom pinch = PinchZoom.instance;
		if (!panning && panEnabled && pinch != null && pinch.enable
			&& Vector3.Distance (screen, startScreen) > panThreshold) {
			panning = true;
			if (!cancelled) {
				cancelled = true;
				foreach (MouseListener l in pressed) {
					if (l != null)
						l.cancel ();
				}
			}
			lastScreen = startScreen;
		}
		if (panning) {
			if (pinch != null)
				pinch.pan (toWorld (screen) - toWorld (lastScreen));
			lastScreen = screen;
			return;
		}
		lastScreen = screen;
		if (cancelled)
			return;
		Vector3 world = toWorld (screen);
		List<MouseListener> under = listenersAt (world);
		foreach (MouseListener l in pressed.ToArray ()) {
			if (l == null)
				continue;
			l.mouseMove (world);
			bool isOut = !under.Contains (l);
			if (isOut && outside.Add (l))
				l.mouseOut ();
			else if (!isOut && outside.Remove (l))
				l.mouseIn ();
		}
	}

	void release (Vector3 screen) {
		Vector3 world = toWorld (screen);
		List<MouseListener> under = listenersAt (world);
		MouseListener[] ups = pressed.ToArray ();
		pressed.Clear ();
		foreach (MouseListener l in ups) {
			if (l == null)
				continue;
			l.mouseUp ();
			if (!cancelled && under.Contains (l))
				l.mouseClick ();
		}
		panning = false;
	}
}
