// Stand-in for the Unity player loop: the host's handle on the scene, its life cycle and its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class Engine {
	public static float FixedStep = 1f / 30f;

	internal static readonly List<GameObject> objects = new List<GameObject>();
	internal static readonly List<Component> comps = new List<Component>();
	internal static readonly List<MonoBehaviour> starts = new List<MonoBehaviour>();
	internal static readonly List<Coroutine> routines = new List<Coroutine>();
	internal static readonly List<Object> doomed = new List<Object>();
	static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
	static bool building;

	// Destroys every object and resets time, input and everything pending.
	public static void Clear () {
		foreach (GameObject g in objects) g.destroyed = true;
		foreach (Component c in comps) c.destroyed = true;
		objects.Clear();
		comps.Clear();
		starts.Clear();
		routines.Clear();
		doomed.Clear();
		building = false;
		Time.now = 0;
		Time.frameCount = 0;
		Input.Reset();
	}

	// Objects made from here to EndScene are the laid-out scene: their Awakes wait for EndScene.
	public static void BeginScene () {
		building = true;
	}

	public static void EndScene () {
		building = false;
		foreach (Component c in comps.ToArray()) Awake(c);
	}

	// A prefab-side object (children of assets are assets too): never awoken, updated or found.
	public static GameObject Asset (string name, GameObject parent = null) {
		GameObject g = new GameObject(name);
		g.asset = true;
		if (parent != null) g.transform.Attach(parent.transform);
		return g;
	}

	// One frame: time, pending Starts, Updates, coroutines, pending Destroys.
	public static void Step () {
		Time.frameCount++;
		Time.now += FixedStep;
		Input.Frame();
		foreach (MonoBehaviour b in starts.ToArray()) {
			if (b.enabled && b.gameObject.activeInHierarchy) {
				starts.Remove(b);
				b.started = true;
				Call(b, "Start");
			}
		}
		foreach (Component c in comps.ToArray())
			if (c is MonoBehaviour b && b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Update");
		foreach (Coroutine r in routines.ToArray())
			if (routines.Contains(r) && r.frame != Time.frameCount && Time.now + 1e-6 >= r.until && !r.Next()) routines.Remove(r);
		foreach (Object o in doomed.ToArray()) Kill(o);
		doomed.Clear();
	}

	// Steps until that much game time has passed.
	public static void Run (float seconds) {
		for (int n = (int)Math.Ceiling(seconds / FixedStep - 1e-3); n > 0; n--) Step();
	}

	internal static IEnumerable<Object> Live (Type type) {
		if (type == typeof(GameObject)) {
			foreach (GameObject g in objects) if (g.activeInHierarchy && !g.IsAsset) yield return g;
			yield break;
		}
		foreach (Component c in comps) if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy && !c.gameObject.IsAsset) yield return c;
	}

	// Awakes the behaviours of an active scene object and its children.
	internal static void Wake (GameObject g) {
		if (building || !g.activeInHierarchy || g.IsAsset) return;
		foreach (Component c in g.comps.ToArray()) Awake(c);
		foreach (Transform ch in g.transform.children.ToArray()) Wake(ch.gameObject);
	}

	internal static void Awake (Component c) {
		MonoBehaviour b = c as MonoBehaviour;
		if (building || b == null || b.awoken || b.destroyed || !b.gameObject.activeInHierarchy || b.gameObject.IsAsset) return;
		b.awoken = true;
		starts.Add(b);
		Call(b, "Awake");
	}

	// Calls a parameterless method found by name (private or public, on the class or a base);
	// a returned IEnumerator runs as a coroutine. False when there is no such method.
	internal static bool Call (MonoBehaviour b, string name) {
		Type type = b.GetType();
		if (!methods.TryGetValue((type, name), out MethodInfo m)) {
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			methods[(type, name)] = m;
		}
		if (m == null) return false;
		if (m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator e) b.StartCoroutine(e);
		return true;
	}

	static void Kill (Object o) {
		if (o.destroyed) return;
		o.destroyed = true;
		if (o is GameObject g) {
			foreach (Transform ch in g.transform.children.ToArray()) Kill(ch.gameObject);
			foreach (Component c in g.comps.ToArray()) Kill(c);
			g.transform.Detach();
			objects.Remove(g);
		} else if (o is Component c) {
			comps.Remove(c);
			c.gameObject.comps.Remove(c);
			starts.Remove(c as MonoBehaviour);
			routines.RemoveAll(r => r.owner == c);
		}
	}
}
