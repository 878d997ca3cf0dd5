/*
 * Flies a clown sprite in a straight line from one dot to another, detects what it passes through,
 * and hands it to the cannon at the target dot. Init resets the pose and flags. MoveCannonBall
 * sets the endpoints, speed multiplier and animation. Update then advances a 0–1 progress value
 * each frame until BallArrived runs. On every second frame, Update raycasts from the previous
 * position to the current one to notify point elements and bombs, except on portal-to-portal
 * flights. Awake caches the managers, transforms and emitter that the other methods use, so it
 * must run before them.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Puzzle/Charlie/CannonBallController")]
public class CannonBallController : MonoBehaviour {
	public PackedSprite clownSprite; 
	public PackedSprite shadow; 
	
	private PuzzleManager puzzleManager;
	private RingOfFireManager ringOfFireMananger;
	private SoundManager soundManager;
	
	private EZAnimator ezAnimator;

	private float clownScale = 1.0f; 
	/// <summary>
	/// Speed in world units per second at multiplier 1; Update divides it by flyDistance to get
	/// progress per second.
	/// </summary>
	private float clownSpeed = 25.0f; 
	private float clownSpeedMultiplier = 1.0f;
	
	private DotController fromDotController;
	private DotController toDotController;
	private Vector3 fromPosition;
	private Vector3 toPosition;
	
	private ParticleEmitter smokeEmitter;
	
	private Transform thisTransform;
	private Transform clownSpriteTransform;
	private Transform smokeEmitterTransform;
	
	private int pointElementLayer;
	private int bombLayer;
	
	/// <summary>
	/// Set by FinishFast and cleared only by Init, so once set it speeds up every later flight
	/// until the next reset.
	/// </summary>
	private bool finnishFast;
	
	private Vector3 oldPosition;
	/// <summary>
	/// Normalized progress along the flight, 0 at fromPosition and 1 at toPosition.
	/// </summary>
	private float flyPosition;
	private float flyDistance;
	
	private bool isPlaying;
	private bool isFlying;
	private bool isBetweenPortals;


	public void Init ( Vector3 spawnPosition ) {
		// Cancels running tweens on the sprite so a pending jump or explosion tween cannot undo
		// the rotation and position reset below.
		ezAnimator.Cancel(clownSprite);
		
		isPlaying = false;
		isFlying = false;
		isBetweenPortals = false;
		
		finnishFast = false;
		
		clownSprite.Hide(false);
		smokeEmitter.emit = false;

		clownSpeedMultiplier = 1.0f; 
		
		clownSpriteTransform.localRotation = Quaternion.identity;
		clownSpriteTransform.localPosition = Vector3.zero;

		thisTransform.position = spawnPosition;

		shadow.Hide(false);
		
		// Bobo challenges and Bobo tutorials use their own animation set.
		if ( StaticGameInfo.challengeType == ShowDataChallengeType.Bobo || 
			( StaticGameInfo.curTutorialData != null && StaticGameInfo.curTutorialData.IsBobo )) {
			clownSprite.PlayAnim("bobostand");
		} else {
			clownSprite.PlayAnim("stand");
		}
	}

	public void JumpInCannon () {
		// Rises 3 units in 0.3 s, then drops to 1 unit above the start in the next 0.3 s and
		// hides; meanwhile the sprite spins 540 degrees over 0.6 s.
		AnimatePosition.Do(gameObject,EZAnimation.ANIM_MODE.FromTo,thisTransform.localPosition,thisTransform.localPosition+Vector3.up*3.0f,new EZAnimation.Interpolator(EZAnimation.quinticOut),0.3f,0f,null,null);
		AnimatePosition.Do(gameObject,EZAnimation.ANIM_MODE.FromTo,thisTransform.localPosition+Vector3.up*3.0f,thisTransform.localPosition+Vector3.up*1.0f,new EZAnimation.Interpolator(EZAnimation.quinticIn),0.3f,0.3f,null,HideAfterJump);
		AnimateRotation.Do(clownSprite.gameObject,EZAnimation.ANIM_MODE.By,Vector3.forward*540f,new EZAnimation.Interpolator(EZAnimation.expOut),0.6f,0f,null,null);	
	}

	void HideAfterJump ( EZAnimation ezAnimation ) {
		clownSprite.Hide(true);
		shadow.Hide(true);
	}

	public void MoveCannonBall ( DotController fromDotController, DotController toDotController, ShotType shotType ) {
		isPlaying = true;
		isFlying = true;
		flyPosition = 0f;
		
		smokeEmitterTransform.localPosition = clownSpriteTransform.localPosition = Vector3.zero;
		
		// Fast finish triples speed outside tutorials; each combo shot adds 0.2 to the previous
		// value, so successive combos give 1.2, 1.4, 1.6; any other shot resets it to 1.
		if ( finnishFast && StaticGameInfo.curTutorialData == null ) {
			clownSpeedMultiplier = 3.0f;
		} else if ( shotType == ShotType.Combo ) {
			clownSpeedMultiplier += 0.2f;
		} else {
			clownSpeedMultiplier = 1.0f;
		}
		
		this.fromDotController = fromDotController;
		this.toDotController = toDotController;
		
		// Both ends are offset 0.6 up and -0.8 in z from the dot centres.
		fromPosition = this.fromDotController.transform.position + new Vector3(0f,0.6f,-0.8f);
		toPosition = this.toDotController.transform.position + new Vector3(0f,0.6f,-0.8f);
		
		transform.position = fromPosition;
		oldPosition = fromPosition;

		// Points the sprite's up axis at the target; when the resulting z angle is 180 or more, x
		// scale is negated to mirror the sprite.
		clownSpriteTransform.localRotation = Quaternion.LookRotation(Vector3.back,toPosition-transform.position);
		
		Vector3 localEuler = clownSpriteTransform.localRotation.eulerAngles;
		
		if ( localEuler.z < 180.0f ) {
			clownSpriteTransform.localScale = new Vector3(clownScale,clownScale,clownScale);
		} else {
			clownSpriteTransform.localScale = new Vector3(-clownScale,clownScale,clownScale);
		}
		
		if ( StaticGameInfo.challengeType == ShowDataChallengeType.Bobo || 
			( StaticGameInfo.curTutorialData != null && StaticGameInfo.curTutorialData.IsBobo )) {
			clownSprite.PlayAnim("bobofly");
		} else {
			clownSprite.RevertToStatic();
		}
		
		// Portal-to-portal flights keep full length, spin and arc, and skip hit detection.
		if ( fromDotController.GetDotType() == DotType.Portal && toDotController.GetDotType() == DotType.Portal ) {				
			soundManager.PlayCharlieFly(true);
			
				if ( StaticGameInfo.challengeType != ShowDataChallengeType.Bobo && 
					!( StaticGameInfo.curTutorialData != null && StaticGameInfo.curTutorialData.IsBobo )) {
					clownSprite.PlayAnim("round");
				} else {
					clownSprite.PlayAnim("boboround");
				}
			
			isBetweenPortals = true;
		} else {
			// Otherwise each end is pulled 1 unit toward the other, so dots 10 apart give a flight
			// of 8.
			Vector3 dif = (toPosition - fromPosition).normalized;
			fromPosition += dif;
			thisTransform.position = fromPosition;
			toPosition -= dif;
			isBetweenPortals = false;
		}
		
		flyDistance = Vector3.Distance(fromPosition,toPosition);
		
		clownSprite.Hide(false);
		shadow.Hide(false);
		
		if ( Generic.IsNewDevice() ) { 	
			smokeEmitter.emit = true;
		}

		// Rings are placed using the unshortened dot positions, not the flight endpoints.
		ringOfFireMananger.InitRingsBetweendots(this.fromDotController.transform.position,
								this.toDotController.transform.position);
	}
	
	public void FinishFast () {
		finnishFast = true;
	}
	
	public void ExplodeCharlie () {	
		isFlying = false;
		
		smokeEmitter.emit = false;
		shadow.Hide(true);

		// Throws the sprite 40 units sideways, away from its last horizontal movement, and 30 up
		// over 1 s, while it spins once in 0.5 s.
		AnimatePosition.Do(clownSprite.gameObject,
						EZAnimation.ANIM_MODE.By,
						new Vector3((oldPosition - transform.position).x > 0f ? 40 : -40,30,0),
						new EZAnimation.Interpolator(EZAnimation.linear),
						1.0f,0f,null,null);
		
		AnimateRotation.Do(clownSprite.gameObject,
						EZAnimation.ANIM_MODE.By,Vector3.forward*360.0f,
						new EZAnimation.Interpolator(EZAnimation.linear),
						0.5f,0f,null,null);	
		
		puzzleManager.PuzzleMistake();
	}
	
	public void Stop () {
		Init(Vector3.zero);
	}
	
	void BallArrived () {
		isFlying = false;
		
		// The target dot must hold a CannonController among its children; the final check runs
		// before the cannon receives the ball.
		CannonController cannonController = toDotController.GetComponentInChildren<CannonController>();
		
		if ( fromDotController.GetDotType() == DotType.Portal && toDotController.GetDotType() == DotType.Portal ) {
			soundManager.PlayCharlieFly(false);
		}
		
		if ( cannonController.IsFinal ) {
			puzzleManager.PuzzleComplete();
		}
		
		cannonController.RecieveBall();
		
		clownSprite.Hide(true);
		shadow.Hide(true);
		smokeEmitter.emit = false;
		isBetweenPortals = false;
	}

	void Awake () { 
		clownSprite.Hide(true);
			
		smokeEmitter = GetComponentInChildren<ParticleEmitter>();
		
		puzzleManager = FindObjectOfType(typeof(PuzzleManager)) as PuzzleManager;
		ringOfFireMananger = FindObjectOfType(typeof(RingOfFireManager)) as RingOfFireManager;
		soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
	
		
		ezAnimator = EZAnimator.instance;
		
		thisTransform = transform;
		clownSpriteTransform = clownSprite.transform;
		smokeEmitterTransform = smokeEmitter.transform;
		
		// Layer indices become bitmasks so they can be OR-ed into one raycast mask.
		pointElementLayer = 1 << LayerMask.NameToLayer("PointElement");
		bombLayer = 1 << LayerMask.NameToLayer("Bomb");
	}
	
	void Update () {
		if ( isFlying ) {
			// Example: speed 25, distance 8, multiplier 1 and 0.02 s frames add 0.0625 per frame,
			// so arrival takes 16 frames.
			flyPosition += ( Time.deltaTime * clownSpeed / flyDistance ) * clownSpeedMultiplier; 
			
			// Lerp clamps progress, so an overshoot past 1 lands exactly on toPosition.
			thisTransform.position = Vector3.Lerp(fromPosition,toPosition,flyPosition);
			
			if ( isBetweenPortals ) {
				clownSpriteTransform.Rotate(0f,0f,Time.deltaTime*1500.0f);
				// Only the sprite is offset, in an arc of height (0.5 - |t - 0.5|) × distance,
				// peaking at half the distance; the root stays on the straight line.
				smokeEmitterTransform.localPosition = clownSpriteTransform.localPosition = Vector3.up*((0.5f-Mathf.Abs(flyPosition-0.5f))*flyDistance);
			}
			
			if ( flyPosition >= 1.0f ) {
				BallArrived();
			}
		}
		
		// Hits are checked every other frame, and oldPosition is kept across both frames, so each
		// ray still covers the full path travelled.
		if ( Time.frameCount % 2 != 0 ) return; 
		
		if ( oldPosition != thisTransform.position && isPlaying && !isBetweenPortals ) {
			DetectHits(oldPosition,thisTransform.position);
		}
		
		oldPosition = thisTransform.position;
	}
		
	void DetectHits ( Vector3 fromPos, Vector3 toPos ) {
		Ray ray = new Ray(fromPos,toPos-fromPos);
		RaycastHit[] hits = Physics.RaycastAll(ray,(toPos-fromPos).magnitude,pointElementLayer | bombLayer);
		
		foreach ( var hit in hits ) {
			// Each hit collider on either layer is sent HitPointElement, including colliders hit
			// again in later rays.
			hit.collider.SendMessage("HitPointElement");
		}
	}
}
