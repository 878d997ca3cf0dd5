using UnityEngine;

/// <summary>
/// The show's running stats: the puzzle clock, mistakes, score and animal hits. Points go to the
/// current puzzle and are banked when the next puzzle starts, so a retry can drop them.
/// </summary>
public class GameStatsController : MonoBehaviour {
	
	private CharlieLetterManager charlieLetterManager;
	
	private float puzzleTime;
	private bool isTimerRunning;
	private int puzzleMistakes;
	private int puzzleScore;
	private int bankedScore;
	private int animalHits;
	
	public float PuzzleTime {
		get {
			return puzzleTime;
		}
	}
	
	public int PuzzleMistakes {
		get {
			return puzzleMistakes;
		}
	}
	
	public void InitGameStats () {
		puzzleTime = 0f;
		isTimerRunning = false;
		puzzleMistakes = 0;
		puzzleScore = 0;
		bankedScore = 0;
		animalHits = 0;
	}
	
	public void StartTimer () {
		isTimerRunning = true;
	}
	
	public void StopTimer () {
		isTimerRunning = false;
	}
	
	public void ResetPuzzleTimer () {
		puzzleTime = 0f;
	}
	
	public void AddPuzzleMistake () {
		puzzleMistakes++;
	}
	
	public void ResetPuzzleMistakes () {
		puzzleMistakes = 0;
	}
	
	public void AddStars (int points) {
		puzzleScore += points;
	}
	
	/// <summary>
	/// A new puzzle banks the points of the one before; a retry drops them.
	/// </summary>
	public void ResetPuzzleScore (bool isRetry) {
		if (!isRetry) {
			bankedScore += puzzleScore;
		}
		puzzleScore = 0;
	}
	
	public int GetTotalScore () {
		return bankedScore + puzzleScore;
	}
	
	public void AddAnimalHit () {
		animalHits++;
	}
	
	public bool HasAllLetters () {
		return charlieLetterManager.HasAllLetters();
	}
	
	void Awake () {
		charlieLetterManager = FindObjectOfType(typeof(CharlieLetterManager)) as CharlieLetterManager;
	}
	
	void Update () {
		if (isTimerRunning) {
			puzzleTime += Time.deltaTime;
		}
	}
}
