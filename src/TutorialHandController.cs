using UnityEngine;
using System.Collections;

/// <summary>
/// The tutorial hand. It moves along its points in order, again and again, until StopHand. The
/// hand keeps the depth it was laid out at.
/// </summary>
public class TutorialHandController : MonoBehaviour {

	private const float moveTime = 0.6f;
	private const float pauseTime = 0.5f;

	private PackedSprite handSprite;
	private float depth;

	public void ShowHand(ArrayList dots) {
		ArrayList items = new ArrayList();
		foreach (DotController dot in dots) {
			items.Add(dot.gameObject);
		}
		ShowHandWithPositions(items);
	}

	/// <summary>
	/// Each item is a GameObject, read again on every pass, or a fixed Vector3.
	/// </summary>
	public void ShowHandWithPositions(ArrayList items) {
		StopAllCoroutines();
		StartCoroutine(MoveHand(items));
	}

	public void StopHand() {
		StopAllCoroutines();
		handSprite.Hide(true);
	}

	private IEnumerator MoveHand(ArrayList items) {
		handSprite.Hide(false);
		while (true) {
			transform.position = GetPosition(items[0]);
			yield return new WaitForSeconds(pauseTime);
			
			for (int i = 1; i < items.Count; i++) {
				Vector3 from = transform.position;
				Vector3 to = GetPosition(items[i]);
				for (float t = 0f; t < 1f; t += Time.deltaTime / moveTime) {
					transform.position = Vector3.Lerp(from, to, t);
					yield return null;
				}
				transform.position = to;
			}
			yield return new WaitForSeconds(pauseTime);
		}
	}

	private Vector3 GetPosition(object item) {
		GameObject go = item as GameObject;
		Vector3 pos = go != null ? go.transform.position : (Vector3)item;
		return new Vector3(pos.x, pos.y, depth);
	}

	void Awake() {
		handSprite = GetComponent<PackedSprite>();
		depth = transform.position.z;
		handSprite.Hide(true);
	}
}
