/*
 * Creates a fixed set of effect objects once and reuses them instead of instantiating them during
 * play: one cannon timer, one explosion sprite and one explosion mark. Popup scores, the blast
 * emitter and punch bubbles are created only when Generic.IsNewDevice() is true. Their public
 * methods return early otherwise, because the lists and emitter they use are filled only in that
 * case. Popups and punch bubbles are handed out round robin, and the other effects are single
 * shared instances moved to wherever they are needed.
 */
using UnityEngine;
using System.Collections;

public class GameObjectPoolController : MonoBehaviour {
	
	public GameObject pCannonTimer;
	public GameObject pPopupScore;
	public GameObject pBlastParticleSystem;
	public GameObject pExplosion;
	public GameObject pExplosionMark;
    public GameObject pPunchBubble;
	
	private CannonTimerController cannonTimerController;
	/// <summary>
	/// Holds four popups on new devices, kept in least-recently-used order by SetPopupScore.
	/// </summary>
	private ArrayList popUpPointControllers = new ArrayList();
	private ParticleEmitter blastParticleEmitter;
	private PackedSprite explosionSprite;
	private GameObject explosionMark;
    /// <summary>
    /// Holds six bubbles on new devices, rotated the same way as the popups.
    /// </summary>
    private ArrayList punchBubbleControllers = new ArrayList();

	// Use this for initialization
	void Awake () {
		GameObject go;
		go = Instantiate(pCannonTimer) as GameObject;
		go.transform.parent = transform;
		// The timer starts at world position (20, 20, 20) rather than at the pool origin.
		go.transform.position = Vector3.one * 20;
		cannonTimerController = go.GetComponent<CannonTimerController>();

        if (Generic.IsNewDevice())
        {
            for (int i = 0; i < 4; i++)
            {
                go = Instantiate(pPopupScore) as GameObject;
                go.transform.parent = transform;
                go.transform.localPosition = Vector3.zero;
                popUpPointControllers.Add(go.GetComponent<PopupPointController>());
            }
        }
        if (Generic.IsNewDevice())
        {
            go = Instantiate(pBlastParticleSystem) as GameObject;
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            blastParticleEmitter = go.GetComponent<ParticleEmitter>();
        }
		
		go = Instantiate(pExplosion) as GameObject;
		go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        explosionSprite = go.GetComponent<PackedSprite>();
		
		explosionMark = Instantiate(pExplosionMark) as GameObject;
		explosionMark.transform.parent = transform;
        explosionMark.transform.localPosition = Vector3.zero;

        if (Generic.IsNewDevice())
        {
            for (int i = 0; i < 6; i++)
            {
                go = Instantiate(pPunchBubble) as GameObject;
                go.transform.parent = transform;
                go.transform.localPosition = Vector3.zero;
                punchBubbleControllers.Add(go.GetComponent<PunchBubbleController>());
            }
        }
	}

	/// <summary>
	/// There is a single timer, so every caller gets the same instance, reset first.
	/// </summary>
	public CannonTimerController GetCannonTimer() {
		cannonTimerController.ResetGameObject();
		return cannonTimerController;
	}
	
	public void SetPopupScore(string point, ShotType shotType, Vector3 position) {
        if (!Generic.IsNewDevice())
        {
            return;
        }
		// Takes the oldest popup and moves it to the end. With four popups, the fifth call reuses
		// the one the first call showed.
		PopupPointController popupPointController = popUpPointControllers[0] as PopupPointController;
		popUpPointControllers.Remove(popupPointController);
		popUpPointControllers.Add(popupPointController);
		
		popupPointController.ShowPoint(point, shotType, position);
	}
	
	public void ActivateBlastEmitter(Transform blastTransform) {
        if (!Generic.IsNewDevice())
        {
            return;
        }
		// The emitter is placed two units along the blast object's up direction and takes its
		// rotation.
		blastParticleEmitter.transform.position = blastTransform.position + blastTransform.up * 2;
		blastParticleEmitter.transform.rotation = blastTransform.rotation;
		blastParticleEmitter.Emit();
	}
	
	public void ActivateExplosion(Vector3 explosionPosition, bool withExplosionMark) {
		explosionSprite.Hide(false);
		explosionSprite.PlayAnim(explosionSprite.defaultAnim);
		explosionSprite.transform.position = explosionPosition;
		// The mark is set 1.2 units below the explosion and only when asked. Otherwise it stays
		// where it was last placed.
		if(withExplosionMark) explosionMark.transform.position = explosionPosition + Vector3.down * 1.2f;
	}
    public void PlacePunchBubble(Vector3 position)
    {
        if (!Generic.IsNewDevice())
        {
            return;
        }
        // Same rotation as the popups. The seventh bubble reuses the first, and the z of -15 is
        // applied regardless of the given position.
        PunchBubbleController punchBubbleController = punchBubbleControllers[0] as PunchBubbleController;
        punchBubbleControllers.Remove(punchBubbleController);
        punchBubbleControllers.Add(punchBubbleController);
        punchBubbleController.transform.position = new Vector3(position.x, position.y, -15);
        punchBubbleController.Init();
    }

	public void PutBackInPool(GameObject poolObject) {
		// Returns the object to the pool by moving it to the pool's origin. Nothing is disabled or
		// destroyed.
		poolObject.transform.localPosition = Vector3.zero;
	}

	public void CleanUpPool() {
		// Parks the shared timer and explosion mark at the pool origin again. The explosion sprite
		// is not moved here.
		cannonTimerController.transform.localPosition = Vector3.zero;
		cannonTimerController.ResetGameObject();
		explosionMark.transform.localPosition = Vector3.zero;
	}
}
