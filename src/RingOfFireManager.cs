using UnityEngine;
using System.Collections;

/// <summary>
/// Rings of fire on the crossings of the drawn lines. The rings are copies of the LineManager's
/// LineIntersectionPrefab, made when first needed and reused after ResetRings.
/// </summary>
public class RingOfFireManager : MonoBehaviour {
	private GameObject ringPrefab;
	private ArrayList rings = new ArrayList();
	private int numRings = 0;
	
	/// <summary>
	/// The same crossing is reported again and again, so a spot that already has a ring is skipped.
	/// </summary>
	public void PlaceRingOfFire(Vector3 position) {
		for (int i = 0; i < numRings; i++) {
			if (Vector3.Distance((rings[i] as PackedSprite).transform.position, position) < 0.1f) {
				return;
			}
		}
		if (numRings == rings.Count) {
			GameObject ringGO = Instantiate(ringPrefab) as GameObject;
			ringGO.transform.parent = this.transform;
			rings.Add(ringGO.GetComponent<PackedSprite>());
		}
		PackedSprite ring = rings[numRings] as PackedSprite;
		numRings++;
		ring.transform.position = position;
		ring.gameObject.SetActiveRecursively(true);
		ring.RevertToStatic();
	}
	
	/// <summary>
	/// Lights the rings lying on the segment the performer flies now.
	/// </summary>
	public void InitRingsBetweendots(Vector3 from, Vector3 to) {
		for (int i = 0; i < numRings; i++) {
			PackedSprite ring = rings[i] as PackedSprite;
			if (DistanceToSegment(ring.transform.position, from, to) < 0.1f) {
				ring.PlayAnim("burn");
			}
		}
	}
	
	public void ResetRings() {
		foreach (PackedSprite ring in rings) {
			ring.gameObject.SetActiveRecursively(false);
		}
		numRings = 0;
	}
	
	/// <summary>
	/// Distance in the x-y plane from a point to the segment from a to b.
	/// </summary>
	public static float DistanceToSegment(Vector3 p, Vector3 a, Vector3 b) {
		Vector2 ab = new Vector2(b.x - a.x, b.y - a.y);
		float t = Mathf.Clamp(Vector2.Dot(new Vector2(p.x - a.x, p.y - a.y), ab) / Vector2.Dot(ab, ab), 0f, 1f);
		return Vector3.Distance(new Vector3(p.x, p.y, 0), new Vector3(a.x + ab.x * t, a.y + ab.y * t, 0));
	}
	
	void Awake () {
		LineManager lineManager = FindObjectOfType(typeof(LineManager)) as LineManager;
		ringPrefab = lineManager.LineIntersectionPrefab;
	}
}
