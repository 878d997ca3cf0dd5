// Stand-in for Unity's Object: the base of engine objects, with cloning, destroying and finding.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object {
	string objName;
	internal bool destroyed;

	public virtual string name { get { return objName; } set { objName = value; } }

	/// <summary>
	/// == is not overloaded, so unlike Unity a destroyed object does not equal null; only this
	/// conversion sees destruction.
	/// </summary>
	public static implicit operator bool (Object o) {
		return (object)o != null && !o.destroyed;
	}

	public static Object Instantiate (Object original) {
		return Clone(original, false, Vector3.zero, Quaternion.identity);
	}

	public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
		return Clone(original, true, position, rotation);
	}

	// Deferred to the end of the frame; a GameObject takes its children along.
	public static void Destroy (Object obj) {
		if (obj) Engine.doomed.Add(obj);
	}

	// One scene only: nothing is ever unloaded.
	public static void DontDestroyOnLoad (Object target) {
	}

	public static Object FindObjectOfType (Type type) {
		foreach (Object o in Engine.Live(type)) return o;
		return null;
	}

	public static Object[] FindObjectsOfType (Type type) {
		List<Object> found = new List<Object>(Engine.Live(type));
		Array a = Array.CreateInstance(type, found.Count);
		for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
		return (Object[])a;
	}

	static Object Clone (Object original, bool place, Vector3 position, Quaternion rotation) {
		Component oc = original as Component;
		GameObject src = oc != null ? oc.gameObject : (GameObject)original;
		Dictionary<Object, Object> map = new Dictionary<Object, Object>();
		List<Component> made = new List<Component>();
		GameObject g = Copy(src, null, map, made);
		g.name = src.name + "(Clone)";
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		foreach (Component c in made) {
			object to = map[c];
			if (c is MonoBehaviour) {
				// Only public fields carry over, with lists and class values shared by reference;
				// Unity also copies private [SerializeField] fields and deep-copies serializable
				// lists and classes.
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) f.SetValue(to, Remap(f.GetValue(c), map));
			} else {
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(all)) f.SetValue(to, Remap(f.GetValue(c), map));
			}
		}
		if (place) {
			g.transform.position = position;
			g.transform.rotation = rotation;
		}
		Engine.Wake(g);
		return oc != null ? map[oc] : g;
	}

	static GameObject Copy (GameObject s, Transform parent, Dictionary<Object, Object> map, List<Component> made) {
		GameObject g = new GameObject(s.name);
		Transform st = s.transform, t = g.transform;
		g.layer = s.layer;
		g.active = s.active;
		t.localPosition = st.localPosition;
		t.localRotation = st.localRotation;
		t.localScale = st.localScale;
		if (parent != null) t.Attach(parent);
		map[s] = g;
		map[st] = t;
		foreach (Component c in s.comps) {
			if (c == st) continue;
			Component n = (Component)Activator.CreateInstance(c.GetType(), true);
			g.Add(n);
			map[c] = n;
			made.Add(c);
		}
		foreach (Transform ch in st.children) Copy(ch.gameObject, t, map, made);
		return g;
	}

	// References into the cloned hierarchy point to the clone's objects; arrays are copied.
	static object Remap (object v, Dictionary<Object, Object> map) {
		Object o = v as Object;
		if (o != null) return map.TryGetValue(o, out Object m) ? m : o;
		Array a = v as Array;
		if (a == null) return v;
		a = (Array)a.Clone();
		for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
		return a;
	}
}
