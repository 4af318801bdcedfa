// Stand-in for the Unity engine's player loop: lifecycle messages by reflection, frames, coroutines, destroys, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Component> wakeQueue = new List<Component>();
		internal static List<Routine> routines = new List<Routine>();
		internal static bool immediate;   // true inside a frame: Awake/OnEnable run at once
		internal static string pendingScene;
		internal static int frame;
		internal static double clock;

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		/// <summary>The most derived method of that name (any access) taking argc parameters, or none when argc is 1.</summary>
		static MethodInfo find(Type type, string name, int argc)
		{
			if (methods.TryGetValue((type, name, argc), out MethodInfo m)) return m;
			const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(f))
					if (mi.Name == name && mi.GetParameters().Length == argc) { m = mi; break; }
			if (m == null && argc == 1) m = find(type, name, 0);
			return methods[(type, name, argc)] = m;
		}

		/// <summary>Calls a method by name if the behaviour has one; exceptions are logged, as Unity does, and the frame goes on.</summary>
		internal static void call(MonoBehaviour b, string name, object arg = null, int argc = 0)
		{
			MethodInfo m = find(b.GetType(), name, argc);
			if (m == null) return;
			try { m.Invoke(b, argc == 0 || m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Host.write("Exception in " + b.GetType().Name + "." + name + ": " + e.InnerException, true); }
		}

		internal static void requestWake(Component c)
		{
			if (immediate) { if (c.gameObject.activeInHierarchy) wake(c); }
			else wakeQueue.Add(c);
		}
		internal static void flushWakes()
		{
			while (wakeQueue.Count > 0)
			{
				Component[] list = wakeQueue.ToArray(); wakeQueue.Clear();
				foreach (Component c in list) if (!c.awoken && !c.destroyed && c.gameObject.activeInHierarchy) wake(c);
			}
		}
		static void wake(Component c)
		{
			c.awoken = true;
			if (c is MonoBehaviour m) call(m, "Awake");
			if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) setEnabledState(b, true);
		}
		internal static void setEnabledState(Behaviour b, bool on)
		{
			if (b.enableCalled == on) return;
			b.enableCalled = on;
			if (b is MonoBehaviour m) call(m, on ? "OnEnable" : "OnDisable");
		}

		internal static void activationChanged(GameObject g, bool on)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (c.destroyed) continue;
				if (on) { if (!c.awoken) requestWake(c); else if (c is Behaviour b && b.enabled) setEnabledState(b, true); }
				else
				{
					if (c is Behaviour b && c.awoken) setEnabledState(b, false);
					if (c is MonoBehaviour m) stopCoroutines(m);
				}
			}
			foreach (Transform t in g.transform.children.ToArray())
				if (t.gameObject.activeSelf && !t.destroyed) activationChanged(t.gameObject, on);
		}

		internal static void step(float dt)
		{
			immediate = true;
			frame++;
			Time.deltaTime = dt;
			clock += dt;
			Time.time = (float)clock;
			Input.beginFrame();
			flushWakes();
			behaviours.RemoveAll(b => b.destroyed);
			MonoBehaviour[] list = behaviours.ToArray();
			foreach (MonoBehaviour b in list)
				if (!b.started && live(b)) { b.started = true; call(b, "Start"); }
			foreach (MonoBehaviour b in list)
				if (b.started && live(b)) call(b, "Update");
			runCoroutines();
			// Trigger messages come after Update and the coroutines here, while Unity sends
			// physics and trigger calls before Update; no FixedUpdate or LateUpdate is called
			// either.
			Physics.updateTriggers();
			processDestroys();
			Input.endFrame();
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; Host.loadScene(s); }
			immediate = false;
		}
		static bool live(Behaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

		internal static void processDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] list = destroyQueue.ToArray(); destroyQueue.Clear();
				foreach (Object o in list) destroyNow(o, true);
			}
		}
		internal static void destroyNow(Object o, bool notify)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (Transform t in g.transform.children.ToArray()) destroyNow(t.gameObject, notify);
				foreach (Component c in g.components.ToArray()) if (!(c is Transform)) destroyNow(c, notify);
				g.transform.parent?.children.Remove(g.transform);
				g.transform.destroyed = true;
				g.destroyed = true;
				objects.Remove(g);
			}
			else if (o is Component c)
			{
				if (c is Transform) { destroyNow(c.gameObject, notify); return; }
				if (notify && c is MonoBehaviour m && c.awoken)
				{
					setEnabledState(m, false);
					call(m, "OnDestroy");
				}
				if (c is MonoBehaviour mb) stopCoroutines(mb);
				c.destroyed = true;
				c.onDetach();
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		// ---- coroutines ----
		internal class Routine
		{
			public MonoBehaviour owner; public Coroutine handle; public IEnumerator body;
			public double resumeAt; public WWW www; public int frame = Engine.frame;
		}

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator e)
		{
			var r = new Routine { owner = owner, handle = new Coroutine(), body = e };
			if (!owner.gameObject.activeInHierarchy)
			{
				Host.write("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!", true);
				r.handle.done = true;
				return r.handle;
			}
			advance(r);
			if (!r.handle.done) routines.Add(r);
			return r.handle;
		}
		internal static void stopCoroutines(MonoBehaviour m) { foreach (Routine r in routines) if (r.owner == (object)m) r.handle.done = true; }

		static void runCoroutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.handle.done || r.frame == frame) continue;
				// Frames run faster than real time here, so a coroutine waiting on a request waits for its reply.
				if (r.www != null) { r.www.finish(); r.www = null; }
				if (clock < r.resumeAt - 1e-6) continue;
				advance(r);
			}
			routines.RemoveAll(r => r.handle.done);
		}

		/// <summary>Runs the body to its next yield: null (next frame), WaitForSeconds or WWW, the only ones the scripts yield.</summary>
		static void advance(Routine r)
		{
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Host.write("Exception in coroutine of " + r.owner.GetType().Name + ": " + e, true); more = false; }
			// Any other yielded value, such as a started Coroutine, simply resumes on the next
			// frame here, whereas Unity waits until that inner coroutine finishes.
			if (!more) r.handle.done = true;
			else if (r.body.Current is WaitForSeconds w) r.resumeAt = clock + w.seconds;
			else if (r.body.Current is WWW www) r.www = www;
		}
	}
}
