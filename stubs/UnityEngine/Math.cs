// Stand-in for Unity's math types: vectors, quaternions (Unity's Z-X-Y Euler order), Mathf, Random, Rect, Color.
using System;
using System.Globalization;

namespace UnityEngine;

public struct Vector3 {
	public float x, y, z;

	public Vector3 (float x, float y, float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public Vector3 (float x, float y) : this(x, y, 0) {
	}

	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	public static Vector3 down { get { return new Vector3(0, -1, 0); } }
	public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
	public static Vector3 right { get { return new Vector3(1, 0, 0); } }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
	public static Vector3 back { get { return new Vector3(0, 0, -1); } }

	/// <summary>
	/// Any index other than 0 or 1 gives z here; Unity's indexer throws for an index outside 0..2.
	/// </summary>
	internal float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
	internal float sqrMagnitude { get { return x * x + y * y + z * z; } }
	public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
	public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

	public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator * (float d, Vector3 a) { return a * d; }
	public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	public static bool operator == (Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
	public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
	public override bool Equals (object o) { return o is Vector3 v && x == v.x && y == v.y && z == v.z; }
	public override int GetHashCode () { return (x, y, z).GetHashCode(); }
	public override string ToString () { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }

	public static float Angle (Vector3 from, Vector3 to) {
		float d = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
		if (d < 1e-15f) return 0;
		return (float)(Math.Acos(Mathf.Clamp((from.x * to.x + from.y * to.y + from.z * to.z) / d, -1f, 1f)) * 180 / Math.PI);
	}

	public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
	public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp(t, 0f, 1f); }
	internal static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
	internal static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
}

public struct Vector2 {
	public float x, y;

	public Vector2 (float x, float y) {
		this.x = x;
		this.y = y;
	}

	public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
	public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	public static Vector2 operator * (Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
	public static float Dot (Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
}

public struct Quaternion {
	public float x, y, z, w;

	public Quaternion (float x, float y, float z, float w) {
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = w;
	}

	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

	public static Quaternion AngleAxis (float angle, Vector3 axis) {
		axis = axis.normalized;
		double h = angle * Math.PI / 360;
		float s = (float)Math.Sin(h);
		return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
	}

	// Unity's order: about z, then x, then y.
	public static Quaternion Euler (float x, float y, float z) {
		return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
	}

	public static Quaternion Euler (Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

	// Each angle in 0..360; Euler(eulerAngles) gives the same rotation.
	public Vector3 eulerAngles {
		get {
			double r12 = 2 * (y * z - w * x), ex, ey, ez = 0;
			if (Math.Abs(r12) < 0.999999) {
				ex = Math.Asin(-r12);
				ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
			} else {
				ex = -Math.Sign(r12) * Math.PI / 2;
				ey = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
			}
			return new Vector3(Deg(ex), Deg(ey), Deg(ez));
		}
	}

	static float Deg (double radians) {
		float d = (float)(radians * 180 / Math.PI % 360);
		if (d < 0) d += 360;
		return d >= 360 ? d - 360 : d + 0f;
	}

	// The z axis along forward, the y axis as near to up as that allows.
	public static Quaternion LookRotation (Vector3 forward, Vector3 upwards) {
		Vector3 f = forward.normalized, r = Vector3.Cross(upwards, f).normalized, u = Vector3.Cross(f, r);
		float tr = r.x + u.y + f.z, s;
		if (tr > 0) {
			s = (float)Math.Sqrt(tr + 1) * 2;
			return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
		}
		if (r.x > u.y && r.x > f.z) {
			s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
			return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
		}
		if (u.y > f.z) {
			s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
			return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
		}
		s = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
		return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
	}

	internal Quaternion Inverse () { return new Quaternion(-x, -y, -z, w); }

	public static Quaternion operator * (Quaternion a, Quaternion b) {
		return new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public static Vector3 operator * (Quaternion q, Vector3 v) {
		Vector3 u = new Vector3(q.x, q.y, q.z), t = 2f * Vector3.Cross(u, v);
		return v + q.w * t + Vector3.Cross(u, t);
	}
}

public static class Mathf {
	public static int Clamp (int value, int min, int max) { return value < min ? min : value > max ? max : value; }
	public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
	public static int FloorToInt (float f) { return (int)Math.Floor(f); }
	public static float Max (float a, float b) { return a > b ? a : b; }
	public static float Abs (float f) { return Math.Abs(f); }
	public static float Sin (float f) { return (float)Math.Sin(f); }
	public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp(t, 0f, 1f); }
}

public static class Random {
	static readonly System.Random rnd = new System.Random();

	// Max exclusive.
	public static int Range (int min, int max) { return max > min ? rnd.Next(min, max) : min; }

	// Max inclusive.
	public static float Range (float min, float max) { return min + (max - min) * (rnd.Next(16777217) / 16777216f); }
}

public struct Rect {
	public float x, y, width, height;

	public Rect (float x, float y, float width, float height) {
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}

	public float xMin { get { return x; } }
	public float xMax { get { return x + width; } }
	public float yMin { get { return y; } }
}

public struct Color {
	public float r, g, b, a;

	public Color (float r, float g, float b, float a) {
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}

	public Color (float r, float g, float b) : this(r, g, b, 1) {
	}
}
