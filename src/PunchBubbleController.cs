using UnityEngine;

/// <summary>
/// A pooled punch bubble. It is hidden at zero scale, pops up to its laid-out scale, holds a moment,
/// shrinks away and goes back to the pool's parked spot (local zero).
/// </summary>
public class PunchBubbleController : MonoBehaviour {

	private Vector3 bubbleScale;

	/// <summary>
	/// The pool has already placed the bubble.
	/// </summary>
	public void Init() {
		EZAnimator.instance.Cancel(gameObject);
		
		transform.localScale = Vector3.zero;
		AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.To, bubbleScale, EZAnimation.backOut, 0.25f, 0f, null, Popped);
	}

	private void Popped(EZAnimation ezAnimation) {
		AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.backIn, 0.2f, 0.5f, null, Parked);
	}

	private void Parked(EZAnimation ezAnimation) {
		transform.localPosition = Vector3.zero;
	}

	void Awake() {
		bubbleScale = transform.localScale;
		transform.localScale = Vector3.zero;
	}
}
