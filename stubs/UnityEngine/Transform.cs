// Stand-in for Unity's Transform: local position, rotation and scale under an optional parent.
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// Composes world position and rotation from local values through the parent chain, and inverts
/// that chain when they are set.
/// </summary>
public sealed class Transform : Component {
	Transform par;
	internal readonly List<Transform> children = new List<Transform>();
	Vector3 lp, ls = Vector3.one;
	Quaternion lr = Quaternion.identity;

	internal Transform () {
	}

	public Vector3 localPosition { get { return lp; } set { lp = value; } }
	public Quaternion localRotation { get { return lr; } set { lr = value; } }
	public Vector3 localScale { get { return ls; } set { ls = value; } }
	public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
	public Vector3 up { get { return rotation * Vector3.up; } }

	public Vector3 position {
		get { return par == null ? lp : par.Point(lp); }
		set { lp = par == null ? value : par.InversePoint(value); }
	}

	public Quaternion rotation {
		get { return par == null ? lr : par.rotation * lr; }
		set { lr = par == null ? value : par.rotation.Inverse() * value; }
	}

	internal Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }

	// Keeps the world position and rotation; null makes it a root.
	public Transform parent {
		get { return par; }
		// Unlike Unity, localScale is kept, not adjusted to hold world scale.
		set {
			Vector3 p = position;
			Quaternion r = rotation;
			if (par != null) par.children.Remove(this);
			par = null;
			if (value != null) Attach(value);
			position = p;
			rotation = r;
			Engine.Wake(gameObject);
		}
	}

	internal void Attach (Transform p) {
		par = p;
		p.children.Add(this);
	}

	internal void Detach () {
		if (par != null) par.children.Remove(this);
		par = null;
	}

	public void Rotate (float xAngle, float yAngle, float zAngle) {
		lr = lr * Quaternion.Euler(xAngle, yAngle, zAngle);
	}

	Vector3 Point (Vector3 p) {
		Vector3 v = lp + lr * Vector3.Scale(ls, p);
		return par == null ? v : par.Point(v);
	}

	Vector3 InversePoint (Vector3 w) {
		Vector3 v = lr.Inverse() * ((par == null ? w : par.InversePoint(w)) - lp);
		return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
	}

	static float Div (float a, float b) {
		return b == 0 ? 0 : a / b;
	}
}
