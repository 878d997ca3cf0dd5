using UnityEngine;

/// <summary>
/// The marker ring around the dot that is active now. (40, 40, 0) is off the board.
/// </summary>
public class ActivateRing : MonoBehaviour {
	public void Init(Vector3 position) {
		transform.position = position;
	}
}
