// Stand-in for the Unity engine's Camera: orthographic, screen <-> world from Screen size, orthographicSize and position.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		internal static List<Camera> all = new List<Camera>();
		public float orthographicSize = 5f;
		internal override void onAttach() => all.Add(this);
		internal override void onDetach() => all.Remove(this);

		/// <summary>The first live, enabled camera.</summary>
		public static Camera main
		{
			// Any enabled camera counts here, while Unity's Camera.main takes only a camera tagged
			// MainCamera.
			get { foreach (Camera c in all) if (!c.destroyed && c.enabled && c.gameObject.activeInHierarchy) return c; return null; }
		}

		float pixelsPerUnit => Screen.height / (2f * orthographicSize);
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * pixelsPerUnit + Screen.width / 2f, (p.y - c.y) * pixelsPerUnit + Screen.height / 2f, p.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - Screen.width / 2f) / pixelsPerUnit + c.x, (p.y - Screen.height / 2f) / pixelsPerUnit + c.y, p.z + c.z);
		}
	}
}
