using UnityEngine;
using System.Collections;

public enum PopupMessageType {
	TimesUp
}

/// <summary>
/// One message sprite. Each type is an animation of that name. The message shows for a second in
/// front of the board, then hides and goes back to where it was laid out.
/// </summary>
public class PopupMessageController : MonoBehaviour {

	private PackedSprite sprite;
	private Vector3 offScreenPosition;

	public void Show(PopupMessageType type, Vector3 pos) {
		StopAllCoroutines();
		// The board's depth follows y, so the message is pulled to the front.
		transform.position = new Vector3(pos.x, pos.y, -15f);
		sprite.Hide(false);
		sprite.PlayAnim(type.ToString());
		StartCoroutine(HideMessage());
	}

	private IEnumerator HideMessage() {
		yield return new WaitForSeconds(1f);
		sprite.Hide(true);
		transform.position = offScreenPosition;
	}

	void Awake() {
		sprite = GetComponent<PackedSprite>();
		offScreenPosition = transform.position;
		sprite.Hide(true);
	}
}
