// Stand-ins for Unity's rendering components: they keep their state and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Renderer : Component {
	public bool enabled = true;
	/// <summary>
	/// A plain property: Unity's getter gives the renderer its own copy of the material, while this
	/// one shares it.
	/// </summary>
	public Material material { get; set; }
}

public class Material : Object {
	readonly Dictionary<string, float> floats = new Dictionary<string, float>();

	public Material (string name) {
		this.name = name;
	}

	public void SetFloat (string propertyName, float value) { floats[propertyName] = value; }
	public float GetFloat (string propertyName) { return floats.TryGetValue(propertyName, out float v) ? v : 0; }
}

public class LineRenderer : Renderer {
	Vector3[] positions = new Vector3[2];

	public void SetVertexCount (int count) { Array.Resize(ref positions, count); }
	public void SetPosition (int index, Vector3 position) { positions[index] = position; }
}

public class TextMesh : Component {
	public string text;
}

public class MeshFilter : Component {
	public Mesh mesh;
}

public class Mesh : Object {
	public Vector3[] vertices;
	public int[] triangles;
	public Vector2[] uv;
}

public class ParticleEmitter : Component {
	public bool emit;
	int bursts;

	public void Emit () { bursts++; }
}
