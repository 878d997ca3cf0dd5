using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a show: the tutorial puzzle if the show names one, then each act in turn behind the circle
/// transition, a retry after each mistake, and the game-over screen at the end.
/// </summary>
public class GameSceneController : MonoBehaviour {
	
	private GameDataManager gameDataManager;
	private ActManager actManager;
	private PuzzleManager puzzleManager;
	private CircleTransitionController circleTransitionController;
	private GameStatsController gameStatsController;
	private GameOverScreenController gameOverScreenController;
	private CannonBallController cannonBallController;
	
	private ShowData currentShowData;
	
	// Set from the first report of a finished or failed puzzle until the next puzzle is up, so a
	// failure reported by several callers counts once.
	private bool isPuzzlePending;
	
	public ShowData CurrentShowData {
		get {
			return currentShowData;
		}
	}
	
	/// <summary>
	/// Ends the puzzle after the cupcake finale. endShow (EndPuzzle) skips the finale and ends the
	/// show, and it also takes over a retry or completion already pending.
	/// </summary>
	public void PuzzleComplete (bool endShow) {
		if (isPuzzlePending && !endShow) {
			return;
		}
		
		isPuzzlePending = true;
		StopAllCoroutines();
		StartCoroutine(CompletePuzzle(endShow));
	}
	
	public void PuzzleMistake () {
		if (isPuzzlePending) {
			return;
		}
		
		isPuzzlePending = true;
		gameStatsController.AddPuzzleMistake();
		StartCoroutine(RetryPuzzle());
	}
	
	/// <summary>
	/// The solution is shown: no retry, next act or end of show follows a report from now on.
	/// </summary>
	public void StopShow () {
		isPuzzlePending = true;
		StopAllCoroutines();
	}
	
	void Awake () {
		gameDataManager = FindObjectOfType(typeof(GameDataManager)) as GameDataManager;
		actManager = FindObjectOfType(typeof(ActManager)) as ActManager;
		puzzleManager = FindObjectOfType(typeof(PuzzleManager)) as PuzzleManager;
		circleTransitionController = FindObjectOfType(typeof(CircleTransitionController)) as CircleTransitionController;
		gameStatsController = FindObjectOfType(typeof(GameStatsController)) as GameStatsController;
		gameOverScreenController = FindObjectOfType(typeof(GameOverScreenController)) as GameOverScreenController;
		cannonBallController = FindObjectOfType(typeof(CannonBallController)) as CannonBallController;
	}
	
	void Start () {
		currentShowData = gameDataManager.showDataManager.GetShowData((short)StaticGameInfo.seasonNumber, (short)StaticGameInfo.showNumber);
		StaticGameInfo.challengeType = currentShowData.ChallengeType;
		actManager.CreateActs(currentShowData);
		puzzleManager.PrepareLevel(currentShowData);
		
		if (currentShowData.TutorialName != string.Empty) {
			StaticGameInfo.curTutorialData = new TutorialData(currentShowData.TutorialName);
			puzzleManager.InitTutorialPuzzle(StaticGameInfo.curTutorialData);
			circleTransitionController.OpenCircle(false);
			puzzleManager.ActivatePuzzle();
		} else {
			StaticGameInfo.curTutorialData = null;
			StartAct(actManager.GetNextAct());
		}
	}
	
	private void StartAct (ActData actData) {
		puzzleManager.InitPuzzle(actData);
		circleTransitionController.OpenCircle(false);
		isPuzzlePending = false;
		puzzleManager.ActivatePuzzle();
	}
	
	/// <summary>
	/// After the tutorial comes the first act, otherwise the next act; with no act left or endShow
	/// the show ends.
	/// </summary>
	private IEnumerator CompletePuzzle (bool endShow) {
		if (!endShow) {
			yield return new WaitForSeconds(2f);
		}
		
		circleTransitionController.CloseCircle(false);
		yield return new WaitForSeconds(0.8f);
		
		ActData actData = null;
		if (!endShow) {
			StaticGameInfo.curTutorialData = null;
			actData = actManager.GetNextAct();
		}
		
		if (actData != null) {
			StartAct(actData);
		} else {
			EndShow(true);
		}
	}
	
	/// <summary>
	/// Leaves a moment for the crash to show, then closes on the dead end. A one-life show ends
	/// there unsaved; otherwise the same puzzle starts again.
	/// </summary>
	private IEnumerator RetryPuzzle () {
		yield return new WaitForSeconds(1.5f);
		circleTransitionController.CloseCircle(false);
		yield return new WaitForSeconds(0.8f);
		
		if (currentShowData.ChallengeType == ShowDataChallengeType.OneLife) {
			EndShow(false);
			yield break;
		}
		
		puzzleManager.ResetPuzzle();
		circleTransitionController.OpenCircle(false);
		isPuzzlePending = false;
		puzzleManager.ActivatePuzzle();
	}
	
	// Only a completed show saves its score.
	private void EndShow (bool showComplete) {
		puzzleManager.RemovePuzzle();
		cannonBallController.Stop();
		
		bool isHighScore = false;
		if (showComplete) {
			// Saves go to the show as loaded now: a Reset during the show reloads the seasons.
			currentShowData = gameDataManager.showDataManager.GetShowData((short)StaticGameInfo.seasonNumber, (short)StaticGameInfo.showNumber);
			currentShowData.SetNewScore(gameStatsController, out isHighScore);
			gameDataManager.showDataManager.SyncWithGameCenter();
		}
		
		gameOverScreenController.ShowGameOverScreen(showComplete, isHighScore);
	}
}
