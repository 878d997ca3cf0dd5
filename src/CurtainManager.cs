using UnityEngine;

/// <summary>
/// The curtain waits where it was laid out and moves to closedPosition (local) to cover the board.
/// </summary>
public class CurtainManager : MonoBehaviour {

	public Vector3 closedPosition;

	public void CloseCurtain(bool instant) {
		EZAnimator.instance.Cancel(gameObject);
		if (instant) {
			transform.localPosition = closedPosition;
		} else {
			AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, closedPosition, EZAnimation.quinticOut, 0.7f, 0f);
		}
	}
}
