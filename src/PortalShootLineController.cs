using UnityEngine;
using System.Collections;

/// <summary>
/// The line that flashes between two portals when they get linked, drawn by its LineRenderer.
/// </summary>
public class PortalShootLineController : MonoBehaviour {
	private LineRenderer lineRenderer;
	
	/// <summary>
	/// Shows the line from one portal to the other for a second.
	/// </summary>
	public void Move(Vector3 from, Vector3 to) {
		StopAllCoroutines();
		lineRenderer.SetPosition(0, from);
		lineRenderer.SetPosition(1, to);
		lineRenderer.enabled = true;
		StartCoroutine(HideLine());
	}
	
	void Awake () {
		lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.SetVertexCount(2);
		lineRenderer.enabled = false;
	}
	
	private IEnumerator HideLine() {
		yield return new WaitForSeconds(1f);
		lineRenderer.enabled = false;
	}
}
