// Stand-in for Unity's physics queries: rays against axis-aligned box colliders, filtered by layer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct Ray {
	public Vector3 origin, direction;

	public Ray (Vector3 origin, Vector3 direction) {
		this.origin = origin;
		this.direction = direction.normalized;
	}

	public Vector3 GetPoint (float distance) { return origin + direction * distance; }
}

public struct RaycastHit {
	public Collider collider;
	public Vector3 point;
	public float distance;
}

public class Collider : Component {
}

public class BoxCollider : Collider {
	public Vector3 center, size = Vector3.one;

	// Axis-aligned in world space (rotation ignored); a ray starting inside misses the box.
	internal bool Hit (Ray ray, out float distance) {
		Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(s, center), e = Vector3.Scale(s, size) / 2;
		float near = float.NegativeInfinity, far = float.PositiveInfinity;
		distance = 0;
		for (int i = 0; i < 3; i++) {
			float o = ray.origin[i], d = ray.direction[i], lo = c[i] - Math.Abs(e[i]), hi = c[i] + Math.Abs(e[i]);
			if (Math.Abs(d) < 1e-9f) {
				if (o < lo || o > hi) return false;
				continue;
			}
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
		}
		distance = near;
		return near >= 0 && near <= far;
	}
}

public static class Physics {
	public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
		RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
		hitInfo = hits.Length > 0 ? hits[0] : default;
		return hits.Length > 0;
	}

	public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float maxDistance, int layerMask) {
		return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
	}

	// Nearest first.
	public static RaycastHit[] RaycastAll (Ray ray, float maxDistance, int layerMask) {
		// Unity's RaycastAll gives its hits in no set order; only this stub sorts them.
		List<RaycastHit> hits = new List<RaycastHit>();
		foreach (Object o in Engine.Live(typeof(BoxCollider))) {
			BoxCollider b = (BoxCollider)o;
			if ((layerMask & (1 << b.gameObject.layer)) != 0 && b.Hit(ray, out float d) && d <= maxDistance)
				hits.Add(new RaycastHit { collider = b, point = ray.GetPoint(d), distance = d });
		}
		return hits.OrderBy(h => h.distance).ToArray();
	}
}

public struct LayerMask {
	public int value;

	/// <summary>
	/// Fixed names for layers 0 to 11; Unity takes layer names from the project's settings, with up
	/// to 32 layers.
	/// </summary>
	static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "", "Dot", "Obstacle", "PointElement", "Bomb" };

	public static implicit operator int (LayerMask mask) { return mask.value; }
	public static implicit operator LayerMask (int value) { return new LayerMask { value = value }; }

	// -1 for an unknown name.
	public static int NameToLayer (string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName); }
}
