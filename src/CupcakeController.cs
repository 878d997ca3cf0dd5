/*
 * Controls the single cupcake that sits on the final cannon: Init picks its colour and clown
 * sprite, HitCake plays the splat, music and clown reveal, and Hide puts it back where it started.
 * CannonController moves it under its own mesh and toggles its renderer. On one set puzzle,
 * tapping the revealed clown awards an achievement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CupcakeController : MonoBehaviour {

	public PackedSprite Cake;
	public PackedSprite CharlieCake;

	public CakeSplatController splatController;
	
	private SoundManager soundManager;
	
	private PuzzleManager puzzleManager;
	
	private AchievementManager achievementManager;
	
	private Vector3 offScreenPosition;
	private Transform transformParent;
	
	private bool isShowingRedBeard = false;
	private bool isRedBeard = false;
	
	private string cakeColorAnim;

	public void HitCake() {
		achievementManager.Increment( AchievementType.CupCakes );
		StartCoroutine(ShowClownCouroutine());
	}
	
	/// <summary>
	/// Amazing gives red, Great gives green and any other type gives blue. The cake starts hidden
	/// and the clown sprite stays hidden until HitCake reveals it.
	/// </summary>
	public void Init(ShotType cupcakeColor) {
		if (StaticGameInfo.challengeType == ShowDataChallengeType.Bobo) {
			CharlieCake.PlayAnim("bobo");
		} else {
			CharlieCake.PlayAnim("charlie");
		}
		
		switch (cupcakeColor) {
		case ShotType.Amazing: 
			cakeColorAnim = "red";
			break;
		case ShotType.Great:
			cakeColorAnim = "green";
			break;
		default:
			cakeColorAnim = "blue";
			break;
		}
		Cake.PlayAnim(cakeColorAnim);

		// Only this season, show and puzzle combination swaps in the special sprite and makes it
		// tappable.
		if (StaticGameInfo.seasonNumber == 3 && StaticGameInfo.showNumber == 11 && puzzleManager.CurrentPuzzleNumber == 4) {
			isRedBeard = true;
			CharlieCake.PlayAnim("redbeard");
		} else {
			isRedBeard = false;
		}
		
		isShowingRedBeard = false;
		renderer.enabled = false;
		CharlieCake.Hide( true );
		
		gameObject.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Returns to the parent and position captured in Awake, undoing ShowCupCake's reparenting.
	/// </summary>
	public void Hide() {
		renderer.enabled = true;
		CharlieCake.Hide( true );
		
		transform.parent = transformParent;
		transform.position = offScreenPosition;
	}

	public void ToggleRenderer(bool rendererBool)
	{
		this.renderer.enabled = rendererBool;
	}
	
	void Awake() {
		soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
		puzzleManager = FindObjectOfType(typeof(PuzzleManager)) as PuzzleManager;
		achievementManager = FindObjectOfType(typeof(AchievementManager)) as AchievementManager;
		offScreenPosition = transform.position;
		transformParent = transform.parent;
		isRedBeard = false;
		isShowingRedBeard = false;
	}
	
	/// <summary>
	/// Bounces, waits 0.5 s, plays the completion music on the last non-tutorial puzzle with music
	/// on (otherwise the cake finale), waits 0.6 s, then reveals the clown and bounces again.
	/// </summary>
	private IEnumerator ShowClownCouroutine() {
		BounceCake();

		yield return new WaitForSeconds( 0.5f );
		if (StaticGameInfo.curTutorialData == null 
			&& puzzleManager.CurrentPuzzleNumber == puzzleManager.NumberOfPuzzles 
			&& StaticGameInfo.MusicOn
		) {
			soundManager.PlayCompleteScreenStartMusic();
		} else {
			soundManager.PlayCakeFinale();	
		}
		yield return new WaitForSeconds( 0.6f );

		if (isRedBeard) {
			isShowingRedBeard = true;
		}

		CharlieCake.Hide( false );
		BounceCake();
	}

	private void BounceCake() {
		PunchScale.Do( 
			gameObject, 
			Vector3.one * 0.3f, 
			1.0f, 
			0
		);
		splatController.DoSplat( cakeColorAnim );
	}

	void Update() {
		if (!isShowingRedBeard) {
			return;
		}
		
		// A click within 100 screen pixels of the cake counts, and the flag is cleared so it
		// counts only once.
		if (Input.GetMouseButtonDown(0)) {
			Vector3 clownPosition = Camera.main.WorldToScreenPoint(transform.position);
			if (Vector3.Distance(new Vector3(clownPosition.x, clownPosition.y, 0), Input.mousePosition) < 100) {
				achievementManager.WinAchievement(AchievementType.RedBeard);
				soundManager.PlaySoundRedBeard();
				isShowingRedBeard = false;
			}
		}
	}
}
