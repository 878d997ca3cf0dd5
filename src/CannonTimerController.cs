/*
 * Shows a pooled fuse countdown over a cannon, shrinking a mask through the material's _Cutoff
 * value and raising the fuse sound as time runs. StartTimer ties it to a cannon, GetScore turns
 * elapsed time into a 0–100 score, and StopTimer shrinks it and returns it to the pool. If time
 * runs out, it explodes its cannon and counts a mistake.
 */
using UnityEngine;

public class CannonTimerController : MonoBehaviour {

	public GameObject timerMask;

	private CannonController cannonController;

	private Material maskMaterial;

	private SoundManager soundManager;

	private Transform thisTransform;

	private Renderer timerMaskRenderer;

	private bool isStarted = false;

	private float time = 0;

	/// <summary>
	/// Default fuse length in seconds; SetTimer can replace it.
	/// </summary>
	private float totalTime = 4.0f;
	
	void Awake() {
		timerMaskRenderer = timerMask.GetComponent<Renderer>();
		maskMaterial = timerMaskRenderer.material;
		thisTransform = transform;
		soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
		isStarted = false;
	}
	
	void Start () {
	
	}

	void Update () {
		if (isStarted) {
			time += Time.deltaTime;
			if (time > totalTime) {
				TimeIsUp();
			} else {
				// Cutoff falls from 1 but never below 0.011; at 2 of 4 seconds both cutoff and
				// fuse volume are 0.5.
				maskMaterial.SetFloat("_Cutoff", Mathf.Max(1f - (time/totalTime), .011f));
				soundManager.SetFuseVolume(time/totalTime);	
			}
		}
	}

	public void ResetGameObject() {
		timerMaskRenderer.material.SetFloat("_Cutoff", 1f);
		time = 0;
		isStarted = false;
	}
	
	public void SetTimer(float time) {
		totalTime = time;
	}

	public void StartTimer(CannonController cannonController) {
		soundManager.PlayCannonFuse( true );
		this.cannonController = cannonController;
		timerMaskRenderer.material.SetFloat("_Cutoff", 1f);
		isStarted = true;
		
		if (Generic.IsNewDevice()) {
			thisTransform.localScale = new Vector3(0,0,0);
			AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.To, 
				Vector3.one, 
				new EZAnimation.Interpolator(EZAnimation.backOut),
				0.3f, 
				0);
		} else {
			thisTransform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Elapsed fraction taken from 100 and truncated: 0.6 s of 4 s gives 100 - 15 = 85. Past the
	/// full time it would be negative, but TimeIsUp stops the timer first.
	/// </summary>
	public int GetScore() {
		return 100 - (int)((time / totalTime) * 100);
	}

	public void StopTimer() {
		soundManager.PlayCannonFuse( false );
		isStarted = false;
		AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.To, 
				Vector3.zero, 
				new EZAnimation.Interpolator(EZAnimation.backIn),
				0.3f, 
				0,
				null,
				RemoveTimer);
	}

	/// <summary>
	/// The cannon reference can already be cleared by RemoveTimer, so explosion and mistake happen
	/// only while a cannon owns the timer.
	/// </summary>
	private void TimeIsUp() {
		if (cannonController != null) {
			cannonController.ExplodeCannon();
			PuzzleManager puzzleManager = FindObjectOfType(typeof(PuzzleManager)) as PuzzleManager;
			puzzleManager.PuzzleMistake();
		}
		
		StopTimer();
	}

	/// <summary>
	/// Runs after the shrink animation; dropping the cannon reference stops a reused timer from
	/// exploding its old cannon.
	/// </summary>
	private void RemoveTimer(EZAnimation ezAnimation) {
		cannonController = null;
		GameObjectPoolController gameObjectPoolController = FindObjectOfType(typeof(GameObjectPoolController)) as GameObjectPoolController;
		gameObjectPoolController.PutBackInPool(gameObject);
	}
}
