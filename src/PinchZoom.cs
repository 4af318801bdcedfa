using UnityEngine;

/// <summary>
/// Pan and two-finger zoom of the main (orthographic) camera it sits on. The view is kept inside
/// bg's bounds; it zooms in to half the start size at most and out no further than bg allows (nor
/// below the start size). topLeft/bottomRight are the view corners in world units. onCameraChange
/// fires once at Start and whenever position, size or screen size change; the holy sword's and the
/// skills' tap catchers are resized then. enable = false freezes it.
/// </summary>
[RequireComponent (typeof (Camera))]
public class PinchZoom : Singleton<PinchZoom> {
	public bool enable = true;
	public NewSprite bg;
	public System.Action onCameraChange;

	private Camera cam;
	private float startSize;
	private float lastPinch = -1f;
	private Vector3 lastPos;
	private float lastSize;
	private int lastWidth, lastHeight;

	private Camera thisCamera {
		get {
			if (cam == null)
				cam = GetComponent<Camera> ();
			return cam;
		}
	}

	public Vector3 topLeft {
		get {
			Vector3 p = transform.position;
			float size = thisCamera.orthographicSize;
			return new Vector3 (p.x - size * Screen.width / Screen.height, p.y + size, 0f);
		}
	}

	public Vector3 bottomRight {
		get {
			Vector3 p = transform.position;
			float size = thisCamera.orthographicSize;
			return new Vector3 (p.x + size * Screen.width / Screen.height, p.y - size, 0f);
		}
	}

	void Start () {
		startSize = thisCamera.orthographicSize;
		clamp ();
		remember ();
		changed ();
	}

	void Update () {
		if (!enable)
			return;
		if (Input.touchCount >= 2) {
			Vector2 a = Input.GetTouch (0).position;
			Vector2 b = Input.GetTouch (1).position;
			float dist = (float)System.Math.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
			if (lastPinch > 0f && dist > 0f) {
				thisCamera.orthographicSize *= lastPinch / dist;
			}
			lastPinch = dist;
		} else {
			lastPinch = -1f;
		}
		refresh ();
	}

	/// <summary>
	/// The pointer moved worldDelta over the map: the view moves the other way so the map follows it.
	/// </summary>
	public void pan (Vector3 worldDelta) {
		if (!enable)
			return;
		transform.position -= new Vector3 (worldDelta.x, worldDelta.y, 0f);
		refresh ();
	}

	void refresh () {
		clamp ();
		if (transform.position != lastPos || thisCamera.orthographicSize != lastSize
			|| Screen.width != lastWidth || Screen.height != lastHeight) {
			remember ();
			changed ();
		}
	}

	void changed () {
		if (onCameraChange != null)
			onCameraChange ();
		Singleton<HolySwordMouseListener>.instance.updateSize ();
		Singleton<PlayerSkillMouseListener>.instance.updateSize ();
	}

	void remember () {
		lastPos = transform.position;
		lastSize = thisCamera.orthographicSize;
		lastWidth = Screen.width;
		lastHeight = Screen.height;
	}

	void clamp () {
		float aspect = (float)Screen.width / Screen.height;
		float size = thisCamera.orthographicSize;
		Vector3 pos = transform.position;
		if (bg != null && bg.tex != null) {
			Vector3 c = bg.transform.position;
			float halfW = bg.width * bg.scaleX / 2f;
			float halfH = bg.height * bg.scaleY / 2f;
			float maxSize = Mathf.Max (startSize, Mathf.Min (halfH, halfW / aspect));
			size = Mathf.Clamp (size, Mathf.Min (startSize / 2f, maxSize), maxSize);
			pos.x = clampAxis (pos.x, c.x, halfW, size * aspect);
			pos.y = clampAxis (pos.y, c.y, halfH, size);
		} else if (startSize > 0f) {
			size = Mathf.Clamp (size, startSize / 2f, startSize);
		}
		if (size != thisCamera.orthographicSize)
			thisCamera.orthographicSize = size;
		if (pos != transform.position)
			transform.position = pos;
	}

	/// <summary>
	/// Keeps a view half-extent inside the bg half-extent around center; a view wider than bg is centred.
	/// </summary>
	static float clampAxis (float v, float center, float bgHalf, float viewHalf) {
		if (viewHalf >= bgHalf)
			return center;
		return Mathf.Clamp (v, center - bgHalf + viewHalf, center + bgHalf - viewHalf);
	}
}
