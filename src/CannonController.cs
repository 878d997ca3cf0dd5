/*
 * Drives one cannon on the puzzle board through its life cycle: it pops up, turns to where the
 * ball comes from, takes the ball, turns to its shot direction, fires and then either pops up
 * again or flips back down. Two queues, recieveInstructions and shootInstructions, are filled from
 * outside through AddRecieveInstruction and AddShootInstruction and are used front first. Most
 * steps are chained through animation-complete callbacks, and cannonState tells the add methods
 * whether to act now or only queue. An optional pooled fuse timer, shared with
 * CannonTimerController, sets the shot quality and can explode the cannon. Reset must run before
 * each puzzle, since it reactivates the object and clears both queues.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum CannonState {
	Hidden,
	Ready,
	WithBall
}

public enum ShotType {
	None,
	Good,
	Great,
	Amazing,
	Combo
}

public class CannonController : MonoBehaviour {

	private PackedSprite explosionSprite;
	
	public GameObject cannonMeshes;
	public GameObject cannonModel;
	public GameObject cannonTube;
	public GameObject cannonDot;
	public GameObject outerCircle;
	
	private CupcakeController cupcakeController;
	
	private DeadEndSignController deadEndSignController;
	
	public DotType dotType;
	
	private CannonBallController cannonBallController;
	
	private CannonTimerController cannonTimerController;
	
	private GameObjectPoolController gameObjectPoolController;
	
	private GameStatsController gameStatsController;
	
	private ActivateRing activateRing;
	
	private GameSceneController gameSceneController;
	
	private EZAnimator ezAnimator;
	
	private PuzzleManager puzzleManager;
	
	private SoundManager soundManager;
	
	private AchievementManager achievementManager;
	
	private Transform cannonMeshTransform;
	
	private Transform tubeTransform;
	
	private Renderer[] childRenderers;
	
	public Material dotOffMaterial;
	public Material dotOnMaterial;
	
	private bool isCannonShowing = true;
	
	public CannonState cannonState;
	
	/// <summary>
	/// Front entry (index 0) is the one being handled; PopUp, MoveToRecieveDirection and
	/// RecieveCannonBall read it without checking, so it must be non-empty whenever they run.
	/// </summary>
	private System.Collections.ArrayList recieveInstructions = new System.Collections.ArrayList();
	private System.Collections.ArrayList shootInstructions = new System.Collections.ArrayList();
	/// <summary>
	/// Set only when a final receive instruction is scored, and later passed to the cupcake to pick
	/// its colour.
	/// </summary>
	private ShotType cupcakeColor;
	public int cannonScore;
	public bool isStartCannon;
	public bool isFinal;
	public bool isDeadEnd;
	private bool outerCircleLit;
	private bool isDotFlashing;

	private Vector3 tubeScale;

	/// <summary>
	/// Countdown for the start cannon's wait; AddShootInstruction sets it to zero so the ball jumps
	/// in on the next frame.
	/// </summary>
	private float WaitForStartTime;

	/// <summary>
	/// Lights the dot, then waits 2 seconds before the ball jumps in, or 20 seconds in a tutorial;
	/// the wait ends early once a shot instruction arrives.
	/// </summary>
	public void InvokeStartCannon() {
		if (!isStartCannon) {
			Debug.LogError("This is not a start cannon");
			return;
		}
		
		activateRing.Init(this.transform.position);
		ChangeDotColor();
		
		if (StaticGameInfo.curTutorialData == null) 
		{
			StartCoroutine(StartCannon(2));
		}
		else
        {
			StartCoroutine(StartCannon(20));
		}
	}

	/// <summary>
	/// Called by the fuse timer when it runs out; the object stays inactive until Reset reactivates
	/// it.
	/// </summary>
	public void ExplodeCannon() {
		soundManager.PlayCannonExplosion();
		gameObjectPoolController.ActivateExplosion( transform.position + (Vector3.back + Vector3.up), true );
		
		PopupMessageController popupMessageController = FindObjectOfType(typeof(PopupMessageController)) as PopupMessageController;
		popupMessageController.Show(PopupMessageType.TimesUp, transform.position);
		
		ezAnimator.Cancel(cannonMeshes);
		this.gameObject.SetActiveRecursively(false);
	}

	public bool IsFinal { 
		get { return isFinal; } 
	}

	public bool IsDeadEnd { 
		set { isDeadEnd = value; } 
	}

	/// <summary>
	/// Scores the visit before queuing it. For a final target, par time is (dots - 4) * 0.6 + 1.2
	/// seconds plus 2 with a bomb; with 10 dots and no bomb that is 4.8 s. With no mistakes, under
	/// 4.8 s gives 500 (Amazing), under 9.6 s gives 350 (Great), otherwise 200 (Good); any mistake
	/// gives 100. A normal visit gives 100 and a dead end gives nothing.
	/// </summary>
	public void AddRecieveInstruction(RecieveInstruction recieveInstruction) {
		if (recieveInstruction.IsFinal) {
			soundManager.PlayDing();
		}
		
		if (recieveInstruction.IsFinal) {
			float timeElapsed = gameStatsController.PuzzleTime;
			float timeToBeat = (puzzleManager.DotControllerArray.Count - 4) * 0.6f + 1.2f;
	
			if (gameSceneController.CurrentShowData.HasBomb) {
				timeToBeat += 2f;
			}
			
			if (gameStatsController.PuzzleMistakes == 0) {
				if (timeElapsed < timeToBeat * 1f) {
					ScorePoint(500, ShotType.Amazing);
					cupcakeColor = ShotType.Amazing;
				} else if (timeElapsed < timeToBeat * 2f) {
					ScorePoint(350, ShotType.Great);
					cupcakeColor = ShotType.Great;
				} else {
					ScorePoint(200, ShotType.Good);
					cupcakeColor = ShotType.Good;
				}
			} else {
				ScorePoint(100, ShotType.None);
				cupcakeColor = ShotType.None;
			}
		} else if (!recieveInstruction.IsDeadEnd) {
			ScorePoint(100, ShotType.None);
		}
		
		recieveInstructions.Add(recieveInstruction);
		// Only a hidden cannon pops up; a cannon that is already up keeps the new entry queued
		// until ShotFinnished sees it.
		if (cannonState == CannonState.Hidden) {
			PopUp();	
		}
		ChangeDotColor();
	}

	public void RecieveBall() {
		RecieveCannonBall();
	}

	/// <summary>
	/// If the ball is already in, it turns and fires at once; otherwise the instruction waits for
	/// StartCannon or RecieveCannonBall to pick it up.
	/// </summary>
	public void AddShootInstruction(ShootInstruction shootInstruction) {
		shootInstructions.Add(shootInstruction);
		if (cannonState == CannonState.WithBall) {
			MoveToShootDirection();
		} else if (isStartCannon) {
			WaitForStartTime = 0;
		}
		isDotFlashing = false;
	}

	/// <summary>
	/// Reactivates first because ExplodeCannon may have disabled the object, and stops animations
	/// and coroutines before Init so no late callback or countdown changes the fresh state. The
	/// tube scale is restored because a cancelled scale animation can leave it stretched.
	/// </summary>
	public void Reset(bool isStartCannon) {
		this.gameObject.SetActiveRecursively(true);
		ezAnimator.Cancel(cannonMeshes);
		ezAnimator.Cancel(cannonTube);
		this.StopAllCoroutines();
		isDotFlashing = false;
		cannonTube.transform.localScale = tubeScale;
		cupcakeController.Hide();
		deadEndSignController.Reset();
		this.isStartCannon = isStartCannon;
		Init();
		if (isStartCannon) {
			PlaceStartClown();	
		}
	}
	
	/// <summary>
	/// Flips the cannon upside down and springs it back upright with the sign attached. If the ball
	/// is already inside, that counts as a puzzle mistake.
	/// </summary>
	public void ShowDeadEnd() {
		isDeadEnd = true;
		ShowDeadEndSign();
		cannonMeshes.transform.localRotation = Quaternion.AngleAxis(179.9f, new Vector3(1f, 0f, 0f));
		AnimateRotation.Do(cannonMeshes, EZAnimation.ANIM_MODE.FromTo, 
			new Vector3(179.9f, 0f, 0f), 
			new EZAnimation.Interpolator(EZAnimation.spring), 
			0.6f, 
			0
		);
		
		if (cannonState == CannonState.WithBall) {
			puzzleManager.PuzzleMistake();
		}
		
		if (cannonTimerController != null) {
			cannonTimerController.StopTimer();
		}
	}

	/// <summary>
	/// First call lights the centre dot and marks the ring as armed; on a MultipleHit dot a later
	/// call lights the outer ring too. Nothing changes if either material is unassigned.
	/// </summary>
	private void ChangeDotColor() {
		if (dotType == DotType.MultipleHit && outerCircleLit) {
			outerCircle.renderer.material = dotOnMaterial;
		} else if (dotOnMaterial != null && dotOffMaterial != null) {
			cannonDot.renderer.material = dotOnMaterial;
			outerCircleLit = true;
		}
	}

	void Awake() {
		gameSceneController = FindObjectOfType(typeof(GameSceneController)) as GameSceneController;
		soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
		puzzleManager = FindObjectOfType(typeof(PuzzleManager)) as PuzzleManager;
		cannonBallController = FindObjectOfType(typeof(CannonBallController)) as CannonBallController;
		gameObjectPoolController = FindObjectOfType(typeof(GameObjectPoolController)) as GameObjectPoolController;
		achievementManager = FindObjectOfType(typeof(AchievementManager)) as AchievementManager;
		activateRing = FindObjectOfType(typeof(ActivateRing)) as ActivateRing;
		cupcakeController = FindObjectOfType(typeof(CupcakeController)) as CupcakeController;
		deadEndSignController = FindObjectOfType(typeof(DeadEndSignController)) as DeadEndSignController;
		gameStatsController = FindObjectOfType(typeof(GameStatsController)) as GameStatsController;
		
		ezAnimator = EZAnimator.instance;
		tubeScale = cannonTube.transform.localScale;
		cannonMeshTransform = cannonMeshes.transform;
		tubeTransform = cannonTube.transform;
		// Renderers are collected once here; ToggleCannonRenderer switches these same objects
		// every time.
		childRenderers = cannonModel.GetComponentsInChildren<Renderer>();
	}

	/// <summary>
	/// A cannon rotated past upside down (mesh up axis pointing below the horizon) is hidden; this
	/// hides it while it is flipped down and during the first half of the pop-up and pop-down
	/// rotations.
	/// </summary>
	void Update() {
		if (cannonMeshTransform.up.y < 0) {
			ToggleCannonRenderer(false);
		} else {
			ToggleCannonRenderer(true);
		}
	}

	/// <summary>
	/// Leaves the cannon flipped about 180 degrees on X so Update hides it until it pops up; 179.9
	/// rather than 180 keeps the rotation direction of the later By animations fixed.
	/// </summary>
	void Init() {
		if (dotOnMaterial != null && dotOffMaterial != null) {
			cannonDot.renderer.material = dotOffMaterial;
		}
		
		if (outerCircle) {
			outerCircle.renderer.material = dotOffMaterial;
		}
		cannonState = CannonState.Hidden;
		outerCircleLit = false;
		isCannonShowing = true;
		isFinal = false;
		isDeadEnd = false;
		recieveInstructions.Clear();
		shootInstructions.Clear();
		cannonTimerController = null;
		cannonMeshTransform.localRotation = Quaternion.Euler(179.9f, 0f, 0f);
		cannonTube.transform.localRotation = Quaternion.Euler(0f, 0f, 270f);
	}

	/// <summary>
	/// The fuse timer starts only if no shot is queued yet, since a queued shot fires right away.
	/// After the jump the cannon springs upright, and after 0.8 s it holds the ball and fires if a
	/// shot is waiting.
	/// </summary>
	private IEnumerator StartCannon(float waitForSeconds) {
		WaitForStartTime = waitForSeconds;
		while (WaitForStartTime > 0) {
			WaitForStartTime -= Time.deltaTime;
			yield return null;
		}
		
		if (shootInstructions.Count == 0) {
			StartCannonTimer();
		}

		soundManager.PlayCharlieJump();
		cannonBallController.JumpInCannon();
		cannonMeshTransform.localRotation = Quaternion.Euler(179.9f, 0f, 0f);
		cannonTube.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		
		AnimateRotation.Do(cannonMeshes.gameObject, EZAnimation.ANIM_MODE.By, 
			new Vector3(179.9f, 0f, 0f), 
			new Vector3(0f, 0f, 0f), 
			new EZAnimation.Interpolator(EZAnimation.spring), 
			0.6f, 
			0	
		);
		
		cannonTube.transform.localScale = tubeScale;
		if (Generic.IsNewDevice()) {
			ezAnimator.Cancel(cannonTube);
			AnimateScale.Do(cannonTube, EZAnimation.ANIM_MODE.By, 
				new Vector3(2.5f, 0.3f, 1.2f), 
				tubeScale, 
				new EZAnimation.Interpolator(EZAnimation.elasticOut), 
				0.8f, 
				0.6f
			);
		}
			
		yield return new WaitForSeconds(.8f);

		soundManager.PlayCannonRecieve();
		cannonState = CannonState.WithBall;
		
		if (shootInstructions.Count > 0) {
			MoveToShootDirection();
		}
	}

	private void FlashCannonDot() {
		if (!isDotFlashing) {
			return;
		}
		
		Hashtable flashTo = new Hashtable();
		flashTo.Add("color",new Color(1, 1f, 1));
		flashTo.Add("time",.4f);
		Hashtable flashBackTo = new Hashtable();
		flashBackTo.Add("color",new Color( 192 / 255f, 181 / 255f, 0 ));
		flashBackTo.Add("time",.4f);
		flashBackTo.Add("delay",.4f);
		flashBackTo.Add("oncomplete","FlashCannonDot");
		flashBackTo.Add("oncompletetarget",this.gameObject);	
	}

	/// <summary>
	/// Starts from -179.9 degrees and rotates by +179.9 to upright, then MoveToRecieveDirection
	/// runs; a final or dead-end front entry attaches the cupcake or sign first.
	/// </summary>
	private void PopUp() {	
		soundManager.PlayCannonPopup();	
		ToggleCannonRenderer(false);
		ezAnimator.Cancel(cannonMeshes);
		cannonState = CannonState.Ready;
		if (((RecieveInstruction)recieveInstructions[0]).IsFinal) {
			isFinal = true;	
			ShowCupCake();
		}
		if (((RecieveInstruction)recieveInstructions[0]).IsDeadEnd) {
			isDeadEnd = true;	
			ShowDeadEndSign();
		}
		cannonMeshTransform.localRotation = Quaternion.Euler(-179.9f, 0f, 0f);
		AnimateRotation.Do(cannonMeshes.gameObject, EZAnimation.ANIM_MODE.By, 
			new Vector3(179.9f, 0f, 0f), 
			new Vector3(0f, 0f, 0f), 
			new EZAnimation.Interpolator(EZAnimation.spring), 
			0.6f, 
			0f,
			null,
			MoveToRecieveDirection
		);
	}
	
	/// <summary>
	/// Final and dead-end cannons stay facing forward so the attached cupcake or sign stays facing
	/// the camera. The tube tilts to 320 instead of 270 for a ball coming from a portal.
	/// </summary>
	private void MoveToRecieveDirection(EZAnimation ezAnimation) {
		if (isFinal || isDeadEnd) {
			return;	
		}
		
		soundManager.PlayCannonTurn();
		RecieveInstruction recieveInstruction = recieveInstructions[0] as RecieveInstruction;
		
		cannonMeshTransform.localRotation = Quaternion.identity;
		AnimateRotation.Do(cannonMeshes.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0, recieveInstruction.RecieveAngle, 0), 
			new EZAnimation.Interpolator( EZAnimation.linear ), 
			0.4f, 0.1f
		);

		Vector3 tubeAngle = new Vector3(0, 0, 270f);
		if (recieveInstruction.IsRecieveFromPortal) {
			tubeAngle = new Vector3(0, 0, 320f);
		}
		
		AnimateRotation.Do(cannonTube, EZAnimation.ANIM_MODE.To, tubeAngle, 
				new EZAnimation.Interpolator( EZAnimation.linear ), 
				0.45f, 
				0
		);
	}
	
	/// <summary>
	/// A dead end counts a mistake, shakes the cannon and keeps its instruction, so the ball stays
	/// stuck. A final target hits the cake and stops the puzzle clock, and also keeps its
	/// instruction.
	/// </summary>
	private void RecieveCannonBall() {
		cannonState = CannonState.WithBall;
		soundManager.PlayCannonRecieve();	
		if (isDeadEnd) {
			puzzleManager.PuzzleMistake();
			soundManager.PlayPoleHit();
			ezAnimator.Cancel(cannonMeshes);
			cannonMeshTransform.localRotation = Quaternion.identity;
			PunchRotation.Do(cannonMeshes, new Vector3(0f, 0f, 45f), 
				0.8f, 
				0f
			);
			deadEndSignController.Hit();
			return;
		}
		
		if (!isFinal && !isDeadEnd && shootInstructions.Count == 0) {
			StartCannonTimer();
		}
		ezAnimator.Cancel(cannonMeshes);

		// Snaps to the receive angle in case the turn animation cancelled above had not finished.
		if (!isFinal && !isDeadEnd) {
			cannonMeshTransform.localRotation = Quaternion.Euler(0, ((RecieveInstruction)recieveInstructions[0]).RecieveAngle, 0);
		}

		tubeTransform.localScale = tubeScale;
		if (Generic.IsNewDevice()) {
			ezAnimator.Cancel(cannonTube);
			AnimateScale.Do(cannonTube, EZAnimation.ANIM_MODE.By, 
				new Vector3(2.5f, 0.3f, 1.2f), 
				tubeScale, 
				new EZAnimation.Interpolator(EZAnimation.elasticOut), 
				0.6f, 
				0
			);
		}
		
		if (isFinal) {
			soundManager.PlayCakeSplat();
			cupcakeController.HitCake();
			gameStatsController.StopTimer();
			return;
		}
		
		// Only a normal visit consumes its receive entry; if no shot is queued yet the fuse timer
		// waits for AddShootInstruction.
		recieveInstructions.RemoveAt(0);
		if (shootInstructions.Count > 0) {
			MoveToShootDirection();
		}
	}
	
	/// <summary>
	/// A shot without a fuse timer scores 100. The timer's score is read before stopping it, and
	/// the reference is cleared so ShowDeadEnd cannot stop the pooled timer a second time.
	/// </summary>
	private void MoveToShootDirection() {
		soundManager.PlayCannonTurn();
		cannonScore = 100;
		if (cannonTimerController != null) {
			cannonScore = cannonTimerController.GetScore();	
			cannonTimerController.StopTimer();
			cannonTimerController = null;
		}
		cannonState = CannonState.Ready;
		ShootInstruction shootInstruction = shootInstructions[0] as ShootInstruction;
		ezAnimator.Cancel(cannonMeshes);
		AnimateRotation.Do(cannonMeshes.gameObject, EZAnimation.ANIM_MODE.To, 
			new Vector3(0, shootInstruction.ShootAngle, 0), 
			new EZAnimation.Interpolator ( EZAnimation.linear ), 
			0.25f, 
			0,
			null,
			ShootAnim
		);
		
		Vector3 tubeAngle = new Vector3(0, 0, 270f);
		if (shootInstruction.IsBetweenPortals) {
			tubeAngle = new Vector3(0, 0, 320f);
		}
		
		AnimateRotation.Do(cannonTube, EZAnimation.ANIM_MODE.To, tubeAngle, 
				new EZAnimation.Interpolator( EZAnimation.linear ), 0.25f, 0
		);
	}
	
	/// <summary>
	/// Shot quality comes from cannonScore: above 94 is Amazing and above 79 is Great. For example,
	/// a timer score of 85 gives Great, and 100 with no timer gives Amazing. The shot entry is
	/// removed only after it has been read.
	/// </summary>
	private void ShootAnim(EZAnimation ezAnimation) {
		soundManager.PlayCannonShoot();
		achievementManager.Increment( AchievementType.FireCannons );
		ShootInstruction shootInstruction = shootInstructions[0] as ShootInstruction;
		cannonMeshTransform.localRotation = Quaternion.Euler( 0, shootInstruction.ShootAngle, 0 );
		ezAnimator.Cancel(cannonMeshes);

		if (cannonScore > 94) {
			puzzleManager.Shoot( ShotType.Amazing );	
		} else if (cannonScore > 79) {
			puzzleManager.Shoot( ShotType.Great );	
		} else {
			puzzleManager.Shoot( ShotType.None );
		}
		
		if (Generic.IsNewDevice()) {
			gameObjectPoolController.ActivateBlastEmitter( cannonTube.transform );
		}
		
		tubeTransform.localScale = tubeScale;
		if (Generic.IsNewDevice()) {
			ezAnimator.Cancel(cannonTube);
			AnimateScale.Do(cannonTube, EZAnimation.ANIM_MODE.By, 
				new Vector3(2.0f, 2.0f, 1f), 
				tubeScale, 
				new EZAnimation.Interpolator(EZAnimation.expOut), 
				0.8f, 
				0
			);
		}
		
		PunchRotation.Do(cannonTube, new Vector3(0f, 0f, 70f), 1.6f, 0f);
		PunchRotation.Do(cannonMeshes, new Vector3(0f, 0f, 40f), 0.6f, 0f, null, ShotFinnished);
		shootInstructions.RemoveAt(0);
	}
	
	/// <summary>
	/// If the ball will come back to this cannon, the next queued receive starts a new pop-up;
	/// otherwise the cannon turns forward and flips down.
	/// </summary>
	private void ShotFinnished(EZAnimation ezAnimation) {
		ezAnimator.Cancel(cannonMeshes);
		ezAnimator.Cancel(cannonTube);
		
		if (recieveInstructions.Count > 0) {
			PopUp();		
		} else {
			TurnBack();	
		}
	}
	
	/// <summary>
	/// State goes to Hidden at once, so a receive instruction added during the turn calls PopUp
	/// again.
	/// </summary>
	private void TurnBack() {
		soundManager.PlayCannonTurn();
		cannonState = CannonState.Hidden;

		AnimateRotation.Do(cannonMeshes, EZAnimation.ANIM_MODE.To, Vector3.zero, new EZAnimation.Interpolator( EZAnimation.spring ), 0.4f, 0, null, PopDown);
		AnimateRotation.Do(cannonTube, EZAnimation.ANIM_MODE.To, new Vector3(0f, 0f, 270f), new EZAnimation.Interpolator( EZAnimation.linear ), 0.3f, 0);
	}

	/// <summary>
	/// Rotates by 179.9 on X back to the flipped pose; Update then hides the renderers.
	/// </summary>
	private void PopDown(EZAnimation ezAnimation) {
		AnimateRotation.Do(cannonMeshes.gameObject, EZAnimation.ANIM_MODE.By, 
			Vector3.zero, new Vector3(179.9f, 0f, 0f), 
			new EZAnimation.Interpolator(EZAnimation.spring), 0.65f, 0);
	}

	private void PlaceStartClown() {
		cannonBallController.Init(transform.position + new Vector3(0, 1.2f, -1));
	}

	/// <summary>
	/// Parents the shared cupcake to the rotating mesh so it turns and flips with the cannon;
	/// CupcakeController.Hide moves it back.
	/// </summary>
	private void ShowCupCake() {
		cupcakeController.transform.parent = cannonMeshes.transform;
		cupcakeController.transform.localPosition = new Vector3(0, 0.7f, -1);
		cupcakeController.transform.localRotation = Quaternion.Euler(30, 0, 0);
		cupcakeController.Init(cupcakeColor);
	}

	private void ShowDeadEndSign() {
		deadEndSignController.transform.parent = cannonMeshes.transform;
		deadEndSignController.transform.localPosition = new Vector3(0, 0.7f, -1);
		deadEndSignController.transform.localRotation = Quaternion.Euler(30, 0, 0);
	}

	/// <summary>
	/// No fuse in tutorials or time challenges. The timer goes 1.2 units to the left of a cannon
	/// whose x is above 1 and to the right otherwise, and it is drawn at a fixed depth of -11.
	/// </summary>
	private void StartCannonTimer() {
		if (StaticGameInfo.curTutorialData != null || StaticGameInfo.challengeType == ShowDataChallengeType.Time) {
			return;
		}
		
		cannonTimerController = gameObjectPoolController.GetCannonTimer();
		if (transform.position.x > 1) {
			cannonTimerController.transform.position = transform.position + new Vector3(-1.2f, 2.3f, 0);
		} else {
			cannonTimerController.transform.position = transform.position + new Vector3(1.2f, 2.3f, 0);
		}
		cannonTimerController.transform.position = new Vector3(
			cannonTimerController.transform.position.x,
			cannonTimerController.transform.position.y,
			-11f
		);
		cannonTimerController.StartTimer(this);
	}

	/// <summary>
	/// Tutorial visits give no stars; in other modes stars are always added, but the floating score
	/// appears only in Standard and OneLife challenges.
	/// </summary>
	private void ScorePoint(int pointValue, ShotType popScoreType) {
		if (StaticGameInfo.IsTutorial) {
			return;
		}
		
		gameStatsController.AddStars(pointValue);
		if (StaticGameInfo.challengeType == ShowDataChallengeType.Standard 
			|| StaticGameInfo.challengeType == ShowDataChallengeType.OneLife
		) {
			gameObjectPoolController.SetPopupScore(pointValue.ToString(), popScoreType, transform.position + new Vector3(0, 3f, -10f));
		}
	}

	/// <summary>
	/// Acts only when visibility changes. Final and dead-end cannons keep their own model hidden
	/// and show or hide the cupcake or sign instead.
	/// </summary>
	private void ToggleCannonRenderer(bool value) {
		if (isCannonShowing == value) {
			return;	
		}
		
		isCannonShowing = value;
		
		foreach (Renderer renderer in childRenderers) {
			renderer.enabled = isFinal || isDeadEnd ? false : value;
		}
		if(isFinal) {
			cupcakeController.ToggleRenderer( value );
		}
		
		if(isDeadEnd) {
			deadEndSignController.ToggleRenderer( value );
		}
	}
}
