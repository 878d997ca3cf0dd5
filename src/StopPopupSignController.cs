using UnityEngine;

/// <summary>
/// The stop sign over a dot that a line may not reach. Hidden, it waits off the board.
/// </summary>
public class StopPopupSignController : MonoBehaviour {
	private Vector3 hiddenPosition = new Vector3 (40, 40, 0);
	
	public void PlacePopUpSign(GameObject dot) {
		if (dot) {
			// Above the dot and in front of it.
			transform.position = dot.transform.position + new Vector3(0, 2, -2);
		} else {
			transform.position = hiddenPosition;
		}
	}
	
	void Awake () {
		PlacePopUpSign(null);
	}
}
