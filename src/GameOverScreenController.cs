using UnityEngine;

/// <summary>
/// The game-over screen waits off screen where it was laid out. Showing it sets its texts and moves
/// it to onScreenPosition (local).
/// </summary>
public class GameOverScreenController : MonoBehaviour {

	public CarnevalTextController titleText;
	public CarnevalTextController scoreText;
	public CarnevalTextController rankText;
	public Vector3 onScreenPosition;

	private GameStatsController gameStatsController;
	private GameSceneController gameSceneController;

	/// <summary>
	/// showComplete is false when the solution was shown or a one-life show failed. isHighScore: a
	/// completed show's best score was just beaten.
	/// </summary>
	public void ShowGameOverScreen(bool showComplete, bool isHighScore = false) {
		int score = gameStatsController.GetTotalScore();
		
		titleText.SetText(isHighScore ? "New high score" : showComplete ? "Show complete" : "Show not complete");
		scoreText.SetText(score.ToString());
		rankText.SetText(gameSceneController.CurrentShowData.GetRank(score).ToString());
		
		AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, onScreenPosition, EZAnimation.backOut, 0.5f, 0f);
	}

	void Awake() {
		gameStatsController = FindObjectOfType(typeof(GameStatsController)) as GameStatsController;
		gameSceneController = FindObjectOfType(typeof(GameSceneController)) as GameSceneController;
	}
}
