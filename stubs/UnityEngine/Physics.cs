// Stand-in for the Unity engine's colliders and physics queries: shapes compared in x-y only, trigger enter/exit, OverlapSphere.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal override void onAttach() => Physics.colliders.Add(this);
		internal override void onDetach() => Physics.colliders.Remove(this);
		internal bool live => !destroyed && enabled && gameObject.activeInHierarchy;
		internal virtual Shape shape() => new Shape();
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Shape shape()
		{
			Vector3 s = transform.lossyScale, p = transform.position;
			return new Shape { x = p.x, y = p.y, r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) };
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Shape shape()
		{
			Vector3 s = transform.lossyScale, p = transform.position;
			return new Shape { x = p.x, y = p.y, r = -1, hx = Math.Abs(size.x * s.x) / 2, hy = Math.Abs(size.y * s.y) / 2 };
		}
	}

	/// <summary>A circle (r >= 0) or an axis-aligned box (half sizes hx, hy) in x-y.</summary>
	internal struct Shape
	{
		public float x, y, r, hx, hy;
		public bool overlaps(Shape o)
		{
			if (r < 0 && o.r < 0) return Math.Abs(x - o.x) <= hx + o.hx && Math.Abs(y - o.y) <= hy + o.hy;
			if (r < 0) return o.overlaps(this);
			float cx = o.r < 0 ? Mathf.Clamp(x, o.x - o.hx, o.x + o.hx) : o.x, cy = o.r < 0 ? Mathf.Clamp(y, o.y - o.hy, o.y + o.hy) : o.y;
			float rr = r + Math.Max(o.r, 0);
			return (x - cx) * (x - cx) + (y - cy) * (y - cy) <= rr * rr;
		}
	}

	public static class Physics
	{
		internal static List<Collider> colliders = new List<Collider>();
		internal static Dictionary<long, (Collider a, Collider b)> pairs = new Dictionary<long, (Collider, Collider)>();

		/// <summary>Live, enabled colliders that the circle (x-y) touches, for picking.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var s = new Shape { x = position.x, y = position.y, r = radius };
			var hits = new List<Collider>();
			foreach (Collider c in colliders) if (c.live && s.overlaps(c.shape())) hits.Add(c);
			return hits.ToArray();
		}

		/// <summary>Once a frame: OnTriggerEnter/Exit on both objects for pairs with a trigger. No exit is sent for a collider that went away (as Unity).</summary>
		internal static void updateTriggers()
		{
			var live = new List<(Collider c, Shape s)>();
			foreach (Collider c in colliders) if (c.live) live.Add((c, c.shape()));
			var now = new Dictionary<long, (Collider a, Collider b)>();
			for (int i = 0; i < live.Count; i++)
			{
				if (!live[i].c.isTrigger) continue;
				for (int j = 0; j < live.Count; j++)
				{
					Collider a = live[i].c, b = live[j].c;
					if (j == i || (b.isTrigger && j < i) || a.gameObject == (object)b.gameObject || !live[i].s.overlaps(live[j].s)) continue;
					now[a.id < b.id ? (long)a.id << 32 | (uint)b.id : (long)b.id << 32 | (uint)a.id] = (a, b);
				}
			}
			var old = pairs;
			pairs = now;
			foreach (var p in new List<KeyValuePair<long, (Collider a, Collider b)>>(now)) if (!old.ContainsKey(p.Key) && !send(p.Value.a, p.Value.b, "OnTriggerEnter")) pairs.Remove(p.Key);
			foreach (var p in old) if (!now.ContainsKey(p.Key)) send(p.Value.a, p.Value.b, "OnTriggerExit");
		}

		/// <summary>Tells both objects, unless one of them is no longer live (a handler earlier in the pass deactivated it): Unity sends nothing to an inactive object.</summary>
		static bool send(Collider a, Collider b, string message)
		{
			if (!a.live || !b.live) return false;
			tell(a.gameObject, b, message);
			tell(b.gameObject, a, message);
			return true;
		}
		static void tell(GameObject g, Collider other, string message)
		{
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour m && !c.destroyed && c.awoken) Engine.call(m, message, other, 1);
		}
	}
}
