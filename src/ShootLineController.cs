using UnityEngine;
using System.Collections;

/// <summary>
/// One drawn segment between two dots, shown by the LineRenderer on the same object.
/// </summary>
public class ShootLineController : MonoBehaviour {
	public Material validMaterial;
	public Material invalidMaterial;
	
	private LineRenderer lineRenderer;
	private Vector3 startPoint;
	private Vector3 endPoint;
	
	public Vector3 StartPoint {
		get { return startPoint; }
	}
	public Vector3 EndPoint {
		get { return endPoint; }
	}
	
	/// <summary>
	/// Shows the line and moves this object to the start, where a fail line from it begins.
	/// </summary>
	public void SetStartPoint(Vector3 startPoint) {
		this.startPoint = startPoint;
		transform.position = startPoint;
		lineRenderer.SetPosition(0, startPoint);
		lineRenderer.enabled = true;
	}
	
	public void SetEndPoint(Vector3 endPoint) {
		this.endPoint = endPoint;
		lineRenderer.SetPosition(1, endPoint);
	}
	
	public void SetIsValid(bool isValid) {
		lineRenderer.material = isValid ? validMaterial : invalidMaterial;
	}
	
	/// <summary>
	/// Hidden, zero length and back to the look of a line still being drawn.
	/// </summary>
	public void Reset() {
		StopAllCoroutines();
		Hide();
		SetIsValid(false);
	}
	
	public void DrawLineAnimation(Vector3 startPoint, Vector3 endPoint) {
		StopAllCoroutines();
		SetStartPoint(startPoint);
		SetIsValid(true);
		StartCoroutine(DrawLine(startPoint, endPoint));
	}
	
	public void InitAsFailShootLine(Vector3 startPoint, Vector3 endPoint) {
		StopAllCoroutines();
		SetStartPoint(startPoint);
		SetEndPoint(endPoint);
		SetIsValid(false);
		StartCoroutine(HideFailLine());
	}
	
	void Awake () {
		lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.SetVertexCount(2);
		Reset();
	}
	
	private void Hide() {
		lineRenderer.enabled = false;
		SetEndPoint(startPoint);
	}
	
	// The end point travels from start to end in 0.5 s.
	private IEnumerator DrawLine(Vector3 startPoint, Vector3 endPoint) {
		float t = 0;
		while (t < 1) {
			t += Time.deltaTime / 0.5f;
			SetEndPoint(Vector3.Lerp(startPoint, endPoint, t));
			yield return null;
		}
	}
	
	private IEnumerator HideFailLine() {
		yield return new WaitForSeconds(0.5f);
		Hide();
	}
}
