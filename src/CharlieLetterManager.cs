using UnityEngine;
using System.Collections;

/// <summary>
/// The letters of CHARLIE handed out over a Bobo show's acts. A letter is collected when the
/// performer flies through it, and the collected letters count for the whole show.
/// </summary>
public class CharlieLetterManager : MonoBehaviour {
	public GameObject letterPrefab;
	
	private ArrayList letters = new ArrayList();
	private int numLetters = 0;
	private string collectedLetters = "";
	private int pointElementLayer;
	
	private SoundManager soundManager;
	
	/// <summary>
	/// Each letter takes a vacant spot, removed from the list. A spot on a segment of the solution
	/// is preferred, so the performer flies through it; otherwise any vacant spot will do.
	/// </summary>
	public void CreateCharlieLetter(ArrayList dots, string charlieLetters, ArrayList vacantPuzzleSpaces) {
		foreach (char letter in charlieLetters) {
			ArrayList spots = new ArrayList();
			foreach (short spot in vacantPuzzleSpaces) {
				if (DistanceToPath(PuzzlePositions.GetPuzzlePosition(spot), dots) < 0.1f) {
					spots.Add(spot);
				}
			}
			if (spots.Count == 0) {
				spots = vacantPuzzleSpaces;
			}
			if (spots.Count == 0) {
				return;
			}
			short letterSpot = (short)spots[Random.Range(0, spots.Count)];
			vacantPuzzleSpaces.Remove(letterSpot);
			
			if (numLetters == letters.Count) {
				GameObject letterGO = Instantiate(letterPrefab) as GameObject;
				letterGO.transform.parent = this.transform;
				letters.Add(letterGO.GetComponent<CharlieLetterController>());
			}
			CharlieLetterController letterController = letters[numLetters] as CharlieLetterController;
			numLetters++;
			Vector3 position = PuzzlePositions.GetPuzzlePosition(letterSpot);
			letterController.transform.position = new Vector3(position.x, position.y, position.y);
			letterController.GetComponent<TextMesh>().text = letter.ToString();
			letterController.gameObject.layer = pointElementLayer;
			letterController.gameObject.SetActiveRecursively(true);
		}
	}
	
	public void CollectLetter(CharlieLetterController letterController) {
		letterController.gameObject.SetActiveRecursively(false);
		// Only the letters handed out over the show's acts count, not a tutorial's.
		if (!StaticGameInfo.IsTutorial) {
			collectedLetters += letterController.GetComponent<TextMesh>().text;
		}
		soundManager.PlayDing();
	}
	
	/// <summary>
	/// Hides every letter. A new show also forgets the collected letters.
	/// </summary>
	public void ResetCharlieLetters(bool newShow) {
		foreach (CharlieLetterController letterController in letters) {
			letterController.gameObject.SetActiveRecursively(false);
		}
		numLetters = 0;
		if (newShow) {
			collectedLetters = "";
		}
	}
	
	public bool HasAllLetters() {
		foreach (char letter in "charlie") {
			if (collectedLetters.IndexOf(letter) < 0) {
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// The x-y distance from a position to the nearest segment the performer flies in the solution.
	/// Portal to portal jumps are left out: nothing is hit between portals.
	/// </summary>
	public static float DistanceToPath(Vector3 position, ArrayList dots) {
		float distance = float.MaxValue;
		for (int i = 1; i < dots.Count; i++) {
			DotController fromDot = dots[i - 1] as DotController;
			DotController toDot = dots[i] as DotController;
			if (fromDot.GetDotType() == DotType.Portal && toDot.GetDotType() == DotType.Portal) {
				continue;
			}
			float segmentDistance = RingOfFireManager.DistanceToSegment(position, fromDot.transform.position, toDot.transform.position);
			if (segmentDistance < distance) {
				distance = segmentDistance;
			}
		}
		return distance;
	}
	
	void Awake () {
		soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
		pointElementLayer = LayerMask.NameToLayer("PointElement");
	}
}
