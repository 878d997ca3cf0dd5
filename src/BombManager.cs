using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the one bomb, a copy of bombPrefab made in Awake. It sits on a vacant spot off the
/// solution's path, where the player may drag it onto an animal.
/// </summary>
public class BombManager : MonoBehaviour {
	public GameObject bombPrefab;
	public BombController curBombController;
	
	/// <summary>
	/// Placed and not used yet. A dot is never stuck then: the bomb may still clear the way.
	/// </summary>
	public bool IsBombActive {
		get { return curBombController.IsActive; }
	}
	public bool IsBombMoving {
		get { return curBombController.IsMoving; }
	}
	
	public void SetBomb(Vector3 position) {
		curBombController.Place(new Vector3(position.x, position.y, position.y));
	}
	
	/// <summary>
	/// Takes a random vacant spot well away from every segment the performer flies, and removes it
	/// from the list. With no such spot there is no bomb in this act. The obstacles are not read:
	/// their spots are already out of the vacant list.
	/// </summary>
	public void CreateBombObstacle(ArrayList dots, ArrayList obstacles, ArrayList vacantPuzzleSpaces) {
		ArrayList spots = new ArrayList();
		foreach (short spot in vacantPuzzleSpaces) {
			if (CharlieLetterManager.DistanceToPath(PuzzlePositions.GetPuzzlePosition(spot), dots) > 2.5f) {
				spots.Add(spot);
			}
		}
		if (spots.Count == 0) {
			return;
		}
		short bombSpot = (short)spots[Random.Range(0, spots.Count)];
		vacantPuzzleSpaces.Remove(bombSpot);
		SetBomb(PuzzlePositions.GetPuzzlePosition(bombSpot));
	}
	
	public void Activate() {
		curBombController.Activate();
	}
	
	public void Reset() {
		curBombController.Reset();
	}
	
	public void Clear() {
		curBombController.Clear();
	}
	
	void Awake () {
		GameObject bombGO = Instantiate(bombPrefab) as GameObject;
		bombGO.transform.parent = this.transform;
		curBombController = bombGO.GetComponent<BombController>();
		curBombController.Clear();
	}
}
