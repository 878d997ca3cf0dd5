// Stand-in for Unity's Camera (orthographic, looking down +z, no rotation), Screen and pointer Input.
namespace UnityEngine;

public class Camera : Behaviour {
	public float orthographicSize = 5;

	// The first active, enabled camera of the scene.
	public static Camera main {
		get {
			foreach (Object o in Engine.Live(typeof(Camera))) if (((Camera)o).enabled) return (Camera)o;
			return null;
		}
	}

	public static Camera mainCamera { get { return main; } }
	public float aspect { get { return Screen.width / (float)Screen.height; } }
	float unit { get { return orthographicSize * 2 / Screen.height; } }

	// Screen (0,0) is bottom-left; a screen point's z is the distance from the camera.
	public Vector3 ScreenToWorldPoint (Vector3 p) {
		Vector3 c = transform.position;
		return new Vector3(c.x + (p.x - Screen.width * 0.5f) * unit, c.y + (p.y - Screen.height * 0.5f) * unit, c.z + p.z);
	}

	public Vector3 WorldToScreenPoint (Vector3 p) {
		Vector3 c = transform.position;
		return new Vector3((p.x - c.x) / unit + Screen.width * 0.5f, (p.y - c.y) / unit + Screen.height * 0.5f, p.z - c.z);
	}

	public Ray ScreenPointToRay (Vector3 p) {
		return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
	}
}

public static class Screen {
	public static int width = 960, height = 640;
}

public static class Input {
	static bool held, wasHeld, down;
	static Vector3 pointer;

	public static Vector3 mousePosition { get { return pointer; } }
	public static bool GetMouseButton (int button) { return button == 0 && held; }
	public static bool GetMouseButtonDown (int button) { return button == 0 && down; }

	// Host: where the pointer is and whether it is pressed; read at the start of each frame.
	public static void SetPointer (Vector3 screenPosition, bool isHeld) {
		pointer = screenPosition;
		held = isHeld;
	}

	internal static void Frame () {
		down = held && !wasHeld;
		wasHeld = held;
	}

	internal static void Reset () {
		held = wasHeld = down = false;
		pointer = Vector3.zero;
	}
}
