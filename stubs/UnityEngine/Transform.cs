// Stand-in for the Unity engine's Transform: hierarchy, position and scale (parent rotation is not applied to children).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentRaw;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;
		internal Transform() { }

		/// <summary>Setting the parent keeps the world position and scale, as in Unity.</summary>
		public Transform parent
		{
			get { return parentRaw; }
			set
			{
				Vector3 pos = position, scale = lossyScale;
				if (parentRaw != null) parentRaw.children.Remove(this);
				parentRaw = value;
				if (value != null) value.children.Add(this);
				position = pos;
				Vector3 ps = value != null ? value.lossyScale : Vector3.one;
				localScale = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
			}
		}
		static float div(float a, float b) => b == 0 ? 0 : a / b;

		public Vector3 lossyScale => parentRaw == null ? localScale : Vector3.Scale(parentRaw.lossyScale, localScale);
		public Vector3 position
		{
			get { return parentRaw == null ? localPosition : parentRaw.position + Vector3.Scale(parentRaw.lossyScale, localPosition); }
			set
			{
				if (parentRaw == null) { localPosition = value; return; }
				Vector3 d = value - parentRaw.position, s = parentRaw.lossyScale;
				localPosition = new Vector3(div(d.x, s.x), div(d.y, s.y), div(d.z, s.z));
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		/// <summary>A child by name or by path "a/b" (inactive children too).</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children) if (!c.destroyed && c.gameObject._name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public Transform FindChild(string name) => Find(name);

		/// <summary>Turns the position about the axis through point by angle degrees, and adds the angle to the rotation.</summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Vector3 k = axis.normalized, v = position - point;
			double a = angle * System.Math.PI / 180; float cos = (float)System.Math.Cos(a), sin = (float)System.Math.Sin(a);
			Vector3 r = v * cos + Vector3.Cross(k, v) * sin + k * (Vector3.Dot(k, v) * (1 - cos));
			position = point + r;
			eulerAngles += k * angle;
		}
	}
}
