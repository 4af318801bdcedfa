// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal bool awoken;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public Collider collider => gameObject.collider;
		public AudioSource audio => gameObject.audio;
		internal virtual void onAttach() { }
		internal virtual void onDetach() { }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		[NonSerialized] internal bool enableCalled;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && !destroyed && gameObject.activeInHierarchy) Engine.setEnabledState(this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;
		internal override void onAttach() => Engine.behaviours.Add(this);

		/// <summary>
		/// Only the IEnumerator form exists here; Unity also starts a coroutine by method name.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.startCoroutine(this, routine);
	}
}
