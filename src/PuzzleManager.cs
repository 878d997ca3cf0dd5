/*
 * Drives one puzzle's lifecycle. PrepareLevel loads the show's solutions and cannon timer.
 * InitPuzzle or InitTutorialPuzzle builds the board through PuzzleBuilder and adds extras.
 * ActivatePuzzle starts play, and ResetPuzzle, RemovePuzzle or ShowSolution reset or tear down.
 * During play, DotConnected records the order in which dots are linked, and Shoot moves the cannon
 * ball along that order one step at a time. The dot, obstacle and vacant-position lists are shared
 * with other managers by reference through getter properties.
 */
using System;
using System.Collections;
using UnityEngine;

//Main puzzle controller
public class PuzzleManager : MonoBehaviour 
{
	public GameObject CannonBallPrefab;
	
	public int CurrentPuzzleNumber
	{
		get {return actManager.CurActNumber();}
	}
	
	public short NumberOfPuzzles
	{
		get {return actManager.NumActs();}
	}
	
	public UIButton retryBtn;

	/// <summary>
	/// Filled by PuzzleBuilder in solution order, with repeats for multiple-hit dots. DrawSolution
	/// follows this order.
	/// </summary>
	private ArrayList dotControllerArray = new ArrayList();
	private ArrayList obstacleControllerArray = new ArrayList();
	/// <summary>
	/// The player's connection sequence. Shoot and AreDotPairAlreadyConnected read it.
	/// </summary>
	private ArrayList dotConnectionOrder = new ArrayList();
	/// <summary>
	/// Replaced through an out parameter on every build. Charlie letters and bombs take their
	/// positions from it.
	/// </summary>
	private ArrayList vacantPuzzleSpaces = new ArrayList();
	
	public ArrayList DotControllerArray
	{ get { return dotControllerArray; } }
	
	public ArrayList DotConnectionOrder
	{ get { return dotConnectionOrder; } }
	
	public ArrayList ObstacleControllerArray
	{ get { return obstacleControllerArray; } }
	
	public ArrayList VacantPositionsArray
	{ get { return vacantPuzzleSpaces; } }
	
	private GameObjectPoolController gameObjectPoolController;
	private DotPoolController dotPoolController;		
	private ObstaclePoolController obstaclePoolController;
	private CannonBallController cannonBallController;
	private RingOfFireManager ringOfFireManager;
	private StarPointManager starPointManager;
	private CharlieLetterManager charlieLetterManager;
	private BombManager bombManager;
	
	private GameSceneController gameSceneController;
	private GameStatsController gameStatsController;
	private PuzzleBuilder puzzleBuilder;
	private ActManager actManager;
	private LineManager lineManager;
	private TutorialHandController tutorialHandController;
	private bool hasHand = false;
	
	private CannonController startCannonController;
	/// <summary>
	/// Counts every connection, including repeat visits. It is compared with
	/// dotControllerArray.Count, which also counts repeats.
	/// </summary>
	private short connectedDots = 0;
	
	/// <summary>
	/// Index in dotConnectionOrder of the dot the cannon ball last reached.
	/// </summary>
	private short cannonBallPosition = 0;
	
	#region Public functions
	
	public void PrepareLevel(ShowData showData)
	{
		// CleanUp runs first so the previous puzzle's pooled objects and lists are released before
		// anything new is set up.
		CleanUp();
		
		gameStatsController.InitGameStats();
		charlieLetterManager.ResetCharlieLetters(true);
		puzzleBuilder.LoadSolutions(showData);
		
		CannonTimerController cannonTimer = FindObjectOfType(typeof(CannonTimerController)) as CannonTimerController;
		cannonTimer.SetTimer(showData.CannonTime);
	}
	
	public void InitTutorialPuzzle(TutorialData tutorialData)
	{
		CleanUp();
		
		gameStatsController.InitGameStats();
		puzzleBuilder.CreatePuzzle(tutorialData, gameObject, dotControllerArray, obstacleControllerArray, out startCannonController, out vacantPuzzleSpaces);
		
		if (startCannonController == null)
		{
			Debug.LogError("Start cannon not set!");
		}
		
		lineManager.IsActive = false;
		// Remembered here so ActivatePuzzle knows whether to show the tutorial hand.
		hasHand = tutorialData.IsHand;
		
		if (tutorialData.IsBomb)
		{
			bombManager.SetBomb(PuzzlePositions.GetPuzzlePosition(tutorialData.BombPosition));
		}
		
		if (tutorialData.IsPoint)
		{
			// The letter needs vacantPuzzleSpaces, so it can only be placed after the build has
			// filled that list.
			charlieLetterManager.CreateCharlieLetter(dotControllerArray, "c", vacantPuzzleSpaces);
			starPointManager.CreateStarPoints(dotControllerArray);
		}
	}
	
	public void InitPuzzle(ActData actData)
	{
		// Cleared so the tutorial hand never appears in a regular act.
		hasHand = false;
		CleanUp();
		
		// Ring challenges build from actData.RingPuzzle with an empty obstacle string instead of
		// using the library.
		if (StaticGameInfo.challengeType == ShowDataChallengeType.Ring)
		{
			puzzleBuilder.CreatePuzzle(actData.RingPuzzle, string.Empty, gameObject, dotControllerArray, obstacleControllerArray, out startCannonController, out vacantPuzzleSpaces);
		}
		else
		{
			puzzleBuilder.CreatePuzzle(actData, gameObject, dotControllerArray, obstacleControllerArray, out startCannonController, out vacantPuzzleSpaces);
		}
		
		if (startCannonController == null)
		{
			Debug.LogError("Start cannon not set!");
		}
		
		// Bobo extras are placed after the build because they take their positions from the vacant
		// spaces and the placed dots.
		if (gameSceneController.CurrentShowData.ChallengeType == ShowDataChallengeType.Bobo)
		{
			charlieLetterManager.CreateCharlieLetter(dotControllerArray, actData.CharlieLetters, vacantPuzzleSpaces);
			
			if (actData.HasBomb)
			{
				bombManager.CreateBombObstacle(dotControllerArray, obstacleControllerArray, vacantPuzzleSpaces);
			}
			
			if (actData.HasStarLine)
			{
				starPointManager.CreateStarPoints(dotControllerArray);
			}
		}
		
		lineManager.IsActive = false;
		gameStatsController.ResetPuzzleMistakes();
		gameStatsController.ResetPuzzleTimer();
		
		gameStatsController.ResetPuzzleScore(false);
	}
	
	//Called just before puzzle starts
	public void ActivatePuzzle()
	{
		// startCannonController must have been set by an earlier build, because it is used without
		// a null check.
		lineManager.IsActive = true;
		gameStatsController.StartTimer();
		
		startCannonController.InvokeStartCannon();
		bombManager.Activate();
		
		// Tutorial bombs point the hand from the bomb to the first obstacle. If there is no
		// obstacle, it points to a spot offset by (6, 6, 6) from the bomb. Any other tutorial hand
		// follows the dots.
		if (hasHand && StaticGameInfo.curTutorialData.IsBomb && obstacleControllerArray.Count > 0)
		{
			ArrayList objs = new ArrayList();
			objs.Add(bombManager.curBombController.gameObject);
			objs.Add((obstacleControllerArray[0] as ObstacleController).gameObject);
			tutorialHandController.ShowHandWithPositions(objs);
		}
		else if (hasHand && StaticGameInfo.curTutorialData.IsBomb)
		{
			ArrayList objs = new ArrayList();
			objs.Add(bombManager.curBombController.gameObject);
			objs.Add(bombManager.curBombController.transform.position + new Vector3(6f, 6f, 6f));
			tutorialHandController.ShowHandWithPositions(objs);
		}
		else if (hasHand)
		{
			tutorialHandController.ShowHand(dotControllerArray);
		}
	}
	
	public void ResetPuzzle()
	{
		// Unlike CleanUp, this keeps the same dots and obstacles and only resets their state, the
		// lines and the connection order.
		gameObjectPoolController.CleanUpPool();
		
		connectedDots = 0;
		cannonBallPosition = 0;
		
		lineManager.Reset();
		lineManager.IsActive = false;
		
		dotConnectionOrder.Clear();
		
		foreach(DotController d in dotControllerArray)
		{
			d.Reset();
		}
		
		foreach(ObstacleController o in obstacleControllerArray)
		{
			o.Reset();
		}
		
		ringOfFireManager.ResetRings();
		starPointManager.ResetStarPoints();
		
		// The bomb is reset only when the show or the current tutorial has one.
		if (gameSceneController.CurrentShowData.HasBomb || ((StaticGameInfo.curTutorialData != null) && StaticGameInfo.curTutorialData.IsBomb))
		{
			bombManager.Reset();
		}
		
		gameStatsController.ResetPuzzleScore(true);
	}
	
	//Called when level is finished
	public void RemovePuzzle()
	{
		CleanUp();
	}
	
	//Called when the puzzle is complete
	public void PuzzleComplete()
	{
		// In Time challenges, completion is reported from DotConnected instead.
		if (StaticGameInfo.challengeType == ShowDataChallengeType.Time)
		{
			return;
		}
		
		gameSceneController.PuzzleComplete(false);
	}
	
	//Called when the puzzle was failed
	public void PuzzleMistake()
	{
		gameSceneController.PuzzleMistake();
		lineManager.IsActive = false;
		gameStatsController.StopTimer();
		tutorialHandController.StopHand();
	}
	
	public void EndPuzzle()
	{
		lineManager.IsActive = false;
		gameSceneController.PuzzleComplete(true);
	}
	
	public void ShowSolution()
	{
		AchievementManager achievementManager = FindObjectOfType(typeof(AchievementManager)) as AchievementManager;
		achievementManager.Increment(AchievementType.ShowSolutions);
		// The show is over from here, and the solution is drawn on the puzzle as it was before any line.
		gameSceneController.StopShow();
		ResetPuzzle();
		lineManager.IsActive = false;
		StartCoroutine(DrawSolution());
	}
	
	public bool DotConnected(DotController dotController)
	{
		dotConnectionOrder.Add(dotController);	
		connectedDots++;
		
		// The puzzle completes on the connection that brings the count up to the number of dot
		// entries, unless it is to the start dot. With 5 entries, the 5th connection to a
		// non-start dot finishes the puzzle.
		if (!dotController.IsStartDot && (connectedDots >= dotControllerArray.Count))
		{
			gameStatsController.StopTimer();
			tutorialHandController.StopHand();
			// The ball is told to finish fast once the last dot is linked.
			cannonBallController.FinishFast();
			lineManager.IsActive = false;
			
			if (StaticGameInfo.challengeType == ShowDataChallengeType.Time)
			{
				gameSceneController.PuzzleComplete(false);
			}
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The position is advanced first, then the ball moves from entry n−1 to entry n. The first
	/// shot goes from entry 0 to entry 1, so at least cannonBallPosition + 1 entries must exist.
	/// </summary>
	public void Shoot(ShotType shotType)
	{
		cannonBallPosition++;
		
		cannonBallController.MoveCannonBall((DotController)dotConnectionOrder[cannonBallPosition - 1],
											(DotController)dotConnectionOrder[cannonBallPosition], shotType);
	
	}
	
	/// <summary>
	/// Returns true if dotGameObject2 sits directly before or after any occurrence of
	/// dotGameObject1 in the connection order. For the order A, B, C, the pairs (B, A) and (B, C)
	/// are true, but (A, C) is false.
	/// </summary>
	public bool AreDotPairAlreadyConnected(GameObject dotGameObject1, GameObject dotGameObject2)
	{
		if (dotConnectionOrder.Count < 1)
		{
			return false;
		}
		
		bool isConnected = false;

		for (int i = 0; i < dotConnectionOrder.Count; i++)
		{
			DotController d = dotConnectionOrder[i] as DotController;

			if (d.gameObject == dotGameObject1)
			{
				if (((i-1) >= 0) && ((dotConnectionOrder[i - 1] as DotController).gameObject == dotGameObject2))
				{
					isConnected = true;
				}
				else if (((i+1) < dotConnectionOrder.Count) && ((dotConnectionOrder[i+1] as DotController).gameObject == dotGameObject2))
				{
					isConnected = true;
				}
			}
		}
		
		return isConnected;
	}
	
	#endregion
	
	#region Private functions
	
	/// <summary>
	/// Every collaborator is looked up once here, and a missing one leaves its field null.
	/// </summary>
	void Awake()
	{
		gameObjectPoolController = FindObjectOfType(typeof(GameObjectPoolController)) as GameObjectPoolController;
		dotPoolController = FindObjectOfType(typeof(DotPoolController)) as DotPoolController;
		obstaclePoolController = FindObjectOfType(typeof(ObstaclePoolController)) as ObstaclePoolController;
		gameSceneController = FindObjectOfType(typeof(GameSceneController)) as GameSceneController;
		gameStatsController = FindObjectOfType(typeof(GameStatsController)) as GameStatsController;
		lineManager = FindObjectOfType(typeof(LineManager)) as LineManager;
		ringOfFireManager = FindObjectOfType(typeof(RingOfFireManager)) as RingOfFireManager;
		starPointManager = FindObjectOfType(typeof(StarPointManager)) as StarPointManager;
		charlieLetterManager = FindObjectOfType(typeof(CharlieLetterManager)) as CharlieLetterManager;
		bombManager = FindObjectOfType(typeof(BombManager)) as BombManager;
		puzzleBuilder = FindObjectOfType(typeof(PuzzleBuilder)) as PuzzleBuilder;
		actManager = FindObjectOfType(typeof(ActManager)) as ActManager;
		tutorialHandController = FindObjectOfType(typeof(TutorialHandController)) as TutorialHandController;
		cannonBallController = FindObjectOfType(typeof(CannonBallController)) as CannonBallController;
	}
	
	private void CleanUp()
	{
		// Returns pooled objects, clears extras and the shared lists, and zeroes both counters.
		gameObjectPoolController.CleanUpPool();
		dotPoolController.Reset();
		obstaclePoolController.Reset();
		ringOfFireManager.ResetRings();
		starPointManager.ClearStarPoints(true);
		charlieLetterManager.ResetCharlieLetters(false);
		bombManager.Clear();
		
		connectedDots = 0;
		cannonBallPosition = 0;
		dotControllerArray.Clear();
		obstacleControllerArray.Clear();
		vacantPuzzleSpaces.Clear();
		dotConnectionOrder.Clear();
		
		lineManager.Reset();
	}
	
	//Only used when solutions are dislayed
	IEnumerator DrawSolution()
	{
		// A line needs at least two dots.
		if (dotControllerArray.Count < 2)
		{
			Debug.LogError("Cannot draw solution. Number of dot controllers: " + dotControllerArray.Count);
		}
		else
		{
			DotController preDotController = dotControllerArray[0] as DotController;
			// Lines connect consecutive solution entries 0.6 s apart, so 4 entries draw 3 lines
			// over 1.8 s.
			for (int i = 1; i < dotControllerArray .Count; i++)
			{
				DotController curDotController = dotControllerArray[i] as DotController;
				lineManager.AddShootLineAnimation(preDotController.transform.position, curDotController.transform.position);
				preDotController = curDotController;
				yield return new WaitForSeconds (0.6f);
			}
		}
		
		// After a 0.8 s pause the curtain closes, and 0.7 s later the game over screen is shown.
		yield return new WaitForSeconds (0.8f);
		CurtainManager curtainManager = FindObjectOfType(typeof(CurtainManager)) as CurtainManager;
		curtainManager.CloseCurtain(false);
		
		yield return new WaitForSeconds (0.7f);
		GameOverScreenController gameOverScreenController = FindObjectOfType(typeof(GameOverScreenController)) as GameOverScreenController;
		gameOverScreenController.ShowGameOverScreen(false);
	}
	
	#endregion
}
