// Stand-in for the Unity engine's Instantiate: deep copy of a GameObject tree and its components' fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Copies every instance field (private and inherited too, not [NonSerialized]). References to objects inside the copied
	/// tree point at the copies, other objects are shared; lists and arrays are new; [Serializable] plain classes are copied;
	/// delegates become null; other collections and plain classes not [Serializable] keep the new component's own initial value.
	/// </summary>
	internal static class Cloner
	{
		/// <summary>The scripts instantiate GameObjects only.</summary>
		internal static Object instantiate(Object original) => map((GameObject)original)[original];

		static Dictionary<Object, Object> map(GameObject root)
		{
			var m = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = shell(root, m);
			copy._name = root._name + "(Clone)";
			foreach (var pair in new List<KeyValuePair<Object, Object>>(m))
				if (pair.Key is Component) copyFields(pair.Key, pair.Value, m);
			copy.transform.parentRaw = null;
			foreach (var pair in m) if (pair.Value is Component comp) Engine.requestWake(comp);
			return m;
		}

		static GameObject shell(GameObject src, Dictionary<Object, Object> m)
		{
			var t = (Transform)Activator.CreateInstance(typeof(Transform), true);
			var g = new GameObject(src._name, src.activeSelf, t);
			m[src] = g;
			foreach (Component c in src.components)
			{
				if (c.destroyed) continue;
				Component n = c is Transform ? t : (Component)Activator.CreateInstance(c.GetType(), true);
				m[c] = n;
				g.attach(n);
			}
			foreach (Transform child in src.transform.children) if (!child.destroyed) shell(child.gameObject, m);
			return g;
		}

		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
		static List<FieldInfo> fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute))) list.Add(f);
			return fieldCache[type] = list;
		}

		static void copyFields(object src, object dst, Dictionary<Object, Object> m)
		{
			foreach (FieldInfo f in fields(src.GetType()))
			{
				object v = f.GetValue(src);
				if (v is IEnumerable && !(v is string) && !(v is IList) || unserialized(v)) continue;
				f.SetValue(dst, copy(v, m));
			}
		}

		/// <summary>An object of a plain class not marked [Serializable]: Unity does not copy it, the copy keeps its own initial value.</summary>
		static bool unserialized(object v) =>
			v != null && v.GetType().IsClass && !(v is Object || v is Delegate || v is string || v is IEnumerable) && !v.GetType().IsDefined(typeof(SerializableAttribute), false);

		static object copy(object v, Dictionary<Object, Object> m)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return m.TryGetValue(o, out Object n) ? n : o;
				case Delegate _: return null;
				case string _: return v;
				case Array a:
					Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(copy(a.GetValue(i), m), i);
					return na;
				case IList l when v.GetType().IsGenericType:
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in l) nl.Add(copy(e, m));
					return nl;
			}
			Type type = v.GetType();
			if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false) || (type.Namespace ?? "").StartsWith("System")) return v;
			return copyPlain(v, m);
		}

		static object copyPlain(object v, Dictionary<Object, Object> m)
		{
			object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
			foreach (FieldInfo f in fields(v.GetType())) if (!unserialized(f.GetValue(v))) f.SetValue(n, copy(f.GetValue(v), m));
			return n;
		}
	}
}
