// Stand-in for the Unity engine's GameObject: components, activation, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool keepOnLoad;
		bool _activeSelf = true;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			_name = name;
			transform = new Transform();
			attach(transform);
			Engine.objects.Add(this);
		}
		internal GameObject(string name, bool active, Transform copy)
		{
			_name = name; _activeSelf = active; transform = copy;
			Engine.objects.Add(this);
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public AudioSource audio => GetComponent<AudioSource>();
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy
		{
			get { for (Transform t = transform; t != null; t = t.parentRaw) if (!t.gameObject._activeSelf) return false; return true; }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (was != activeInHierarchy) Engine.activationChanged(this, value);
		}

		/// <summary>Adds the RequireComponent types first; Awake/OnEnable come at once inside a frame, else at the next frame or scene-build end.</summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			attach(c);
			Engine.requestWake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		internal void attach(Component c) { c.gameObject = this; components.Add(c); c.onAttach(); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t && !c.destroyed) return t;
			return default(T);
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			collect(transform, list, includeInactive);
			return list.ToArray();
		}
		static void collect<T>(Transform t, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform c in t.children) collect(c, list, includeInactive);
		}

		public void SendMessage(string methodName)
		{
			// A message no component handles is silently dropped; Unity by default logs a
			// missing-receiver error.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour m && !c.destroyed) Engine.call(m, methodName);
		}

		/// <summary>An active object by name, or by path ("a/b", "/root/child").</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject g in Engine.objects)
					if (!g.destroyed && g.transform.parent == null && g._name == parts[0])
					{
						Transform t = parts.Length > 1 ? g.transform.Find(parts[1]) : g.transform;
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject g in Engine.objects)
				if (!g.destroyed && g._name == name && g.activeInHierarchy) return g;
			return null;
		}
	}
}
