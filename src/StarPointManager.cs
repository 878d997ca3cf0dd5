using UnityEngine;
using System.Collections;

/// <summary>
/// The star line: a star halfway along each segment of the act's solution, worth starPoints when
/// the performer flies through it. Stars are made when first needed and reused.
/// </summary>
public class StarPointManager : MonoBehaviour {
	public GameObject starPrefab;
	
	private ArrayList stars = new ArrayList();
	private int numStars = 0;
	private int starPoints = 50;
	private int pointElementLayer;
	
	private GameStatsController gameStatsController;
	private SoundManager soundManager;
	
	/// <summary>
	/// Portal to portal jumps get no star, since hits are not detected between portals. A star
	/// sits at (x, y, y) of the midpoint, so its box meets the performer's path.
	/// </summary>
	public void CreateStarPoints(ArrayList dots) {
		for (int i = 1; i < dots.Count; i++) {
			DotController fromDot = dots[i - 1] as DotController;
			DotController toDot = dots[i] as DotController;
			if (fromDot.GetDotType() == DotType.Portal && toDot.GetDotType() == DotType.Portal) {
				continue;
			}
			if (numStars == stars.Count) {
				GameObject starGO = Instantiate(starPrefab) as GameObject;
				starGO.transform.parent = this.transform;
				stars.Add(starGO.GetComponent<StarPointController>());
			}
			StarPointController star = stars[numStars] as StarPointController;
			numStars++;
			Vector3 midPoint = (fromDot.transform.position + toDot.transform.position) / 2;
			star.transform.position = new Vector3(midPoint.x, midPoint.y, midPoint.y);
			star.gameObject.layer = pointElementLayer;
			star.gameObject.SetActiveRecursively(true);
		}
	}
	
	public void CollectStar(StarPointController star) {
		star.gameObject.SetActiveRecursively(false);
		// Tutorials score nothing.
		if (!StaticGameInfo.IsTutorial) {
			gameStatsController.AddStars(starPoints);
		}
		soundManager.PlayDing();
	}
	
	/// <summary>
	/// A retry: every star of the act is back.
	/// </summary>
	public void ResetStarPoints() {
		for (int i = 0; i < numStars; i++) {
			(stars[i] as StarPointController).gameObject.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// The puzzle is gone. Stars always go at once; the only caller asks for that.
	/// </summary>
	public void ClearStarPoints(bool instant) {
		foreach (StarPointController star in stars) {
			star.gameObject.SetActiveRecursively(false);
		}
		numStars = 0;
	}
	
	void Awake () {
		gameStatsController = FindObjectOfType(typeof(GameStatsController)) as GameStatsController;
		soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
		pointElementLayer = LayerMask.NameToLayer("PointElement");
	}
}
