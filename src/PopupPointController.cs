using UnityEngine;

/// <summary>
/// A pooled score popup. It shows the points, and the shot's rating when there is one, floats up
/// and goes back to the pool's parked spot (local zero).
/// </summary>
public class PopupPointController : MonoBehaviour {

	private TextMesh textMesh;

	public void ShowPoint(string text, ShotType shotType, Vector3 pos) {
		EZAnimator.instance.Cancel(gameObject);
		
		textMesh.text = shotType == ShotType.None ? text : text + "\n" + shotType;
		transform.position = pos;
		AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.By, Vector3.up * 2f, EZAnimation.quinticOut, 1f, 0f, null, Parked);
	}

	private void Parked(EZAnimation ezAnimation) {
		transform.localPosition = Vector3.zero;
	}

	void Awake() {
		textMesh = GetComponentInChildren<TextMesh>();
	}
}
