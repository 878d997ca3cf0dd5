// Stand-in for Unity's component classes and the script life cycle hooks (run by Engine).
using System;
using System.Collections;

namespace UnityEngine;

public class Component : Object {
	internal GameObject go;

	public GameObject gameObject { get { return go; } }
	public Transform transform { get { return go.transform; } }
	public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
	public override string name { get { return go.name; } set { go.name = value; } }

	public T GetComponent<T> () where T : Component {
		return go.GetComponent<T>();
	}

	public T GetComponentInChildren<T> () where T : Component {
		return go.GetComponentInChildren<T>();
	}

	public T[] GetComponentsInChildren<T> () where T : Component {
		return go.GetComponentsInChildren<T>();
	}

	// Calls the parameterless method, private or public, on every behaviour of the object.
	public void SendMessage (string methodName) {
		bool received = false;
		foreach (Component c in go.comps.ToArray())
			if (c is MonoBehaviour b && Engine.Call(b, methodName)) received = true;
		if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
	}
}

public class Behaviour : Component {
	/// <summary>
	/// A plain field: setting it calls no OnEnable or OnDisable, unlike Unity.
	/// </summary>
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool awoken, started;

	// Runs to the first yield now; Engine.Step resumes it after the Updates.
	public Coroutine StartCoroutine (IEnumerator routine) {
		Coroutine c = new Coroutine(this, routine);
		if (c.Next()) Engine.routines.Add(c);
		return c;
	}

	public void StopAllCoroutines () {
		Engine.routines.RemoveAll(r => r.owner == this);
	}
}

public sealed class Coroutine {
	internal readonly MonoBehaviour owner;
	readonly IEnumerator routine;
	internal double until;
	internal int frame;

	internal Coroutine (MonoBehaviour owner, IEnumerator routine) {
		this.owner = owner;
		this.routine = routine;
	}

	internal bool Next () {
		frame = Time.frameCount;
		if (!routine.MoveNext()) return false;
		// Any other yielded value, a Coroutine too, resumes on the next frame; Unity waits for a
		// yielded Coroutine to finish.
		WaitForSeconds w = routine.Current as WaitForSeconds;
		until = w != null ? Time.now + w.seconds : 0;
		return true;
	}
}

public sealed class WaitForSeconds {
	internal readonly float seconds;

	public WaitForSeconds (float seconds) {
		this.seconds = seconds;
	}
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class AddComponentMenu : Attribute {
	public AddComponentMenu (string menuName) {
	}
}
