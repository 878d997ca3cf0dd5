// Stand-in for Unity's GameObject: a named, layered node holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class GameObject : Object {
	internal List<Component> comps = new List<Component>();
	internal bool active = true, asset;
	readonly Transform tr;
	public int layer;

	public GameObject (string name) {
		this.name = name;
		Engine.objects.Add(this);
		tr = new Transform();
		Add(tr);
	}

	public Transform transform { get { return tr; } }
	public GameObject gameObject { get { return this; } }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public bool activeSelf { get { return active; } }
	public bool activeInHierarchy { get { return active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
	internal bool IsAsset { get { return asset || (tr.parent != null && tr.parent.gameObject.IsAsset); } }

	internal void Add (Component c) {
		c.go = this;
		comps.Add(c);
		Engine.comps.Add(c);
	}

	public T AddComponent<T> () where T : Component {
		T c = (T)Activator.CreateInstance(typeof(T), true);
		Add(c);
		Engine.Awake(c);
		return c;
	}

	public T GetComponent<T> () where T : Component {
		foreach (Component c in comps) if (c is T t) return t;
		return null;
	}

	// Unity's defaults: only active objects are searched, depth first, this object included.
	public T GetComponentInChildren<T> () where T : Component {
		if (!activeInHierarchy) return null;
		T r = GetComponent<T>();
		foreach (Transform ch in tr.children) if (r == null) r = ch.gameObject.GetComponentInChildren<T>();
		return r;
	}

	public T[] GetComponentsInChildren<T> () where T : Component {
		List<T> l = new List<T>();
		Collect(l);
		return l.ToArray();
	}

	void Collect<T> (List<T> l) where T : Component {
		if (!activeInHierarchy) return;
		foreach (Component c in comps) if (c is T t) l.Add(t);
		foreach (Transform ch in tr.children) ch.gameObject.Collect(l);
	}

	public void SetActiveRecursively (bool state) {
		SetAll(state);
		if (state) Engine.Wake(this);
		else Engine.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
	}

	void SetAll (bool state) {
		active = state;
		foreach (Transform ch in tr.children) ch.gameObject.SetAll(state);
	}
}
