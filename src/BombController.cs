using UnityEngine;

/// <summary>
/// The bomb. Once activated the player can drag it: dropped on an animal it blows that animal
/// away and is used up, dropped elsewhere it goes back to its spot. The performer flying into it
/// is a mistake.
/// </summary>
public class BombController : MonoBehaviour {
	private GameObjectPoolController gameObjectPoolController;
	private SoundManager soundManager;
	private CannonBallController cannonBallController;
	
	private Vector3 bombPosition;
	private bool isPlaced, isUsed, canDrag, isMoving;
	private int bombLayer;
	private int targetLayer;
	
	public bool IsActive {
		get { return isPlaced && !isUsed; }
	}
	public bool IsMoving {
		get { return isMoving; }
	}
	
	public void Place(Vector3 position) {
		bombPosition = position;
		isPlaced = true;
		Reset();
	}
	
	/// <summary>
	/// Back on its spot and unused, waiting for Activate. A bomb never placed stays hidden.
	/// </summary>
	public void Reset() {
		isUsed = canDrag = isMoving = false;
		transform.position = bombPosition;
		gameObject.SetActiveRecursively(isPlaced);
	}
	
	public void Clear() {
		isPlaced = false;
		Reset();
	}
	
	public void Activate() {
		canDrag = IsActive;
	}
	
	/// <summary>
	/// The performer flew into the bomb.
	/// </summary>
	public void HitPointElement() {
		Explode(transform.position);
		cannonBallController.ExplodeCharlie();
	}
	
	void Awake () {
		gameObjectPoolController = FindObjectOfType(typeof(GameObjectPoolController)) as GameObjectPoolController;
		soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
		cannonBallController = FindObjectOfType(typeof(CannonBallController)) as CannonBallController;
		// Bit masks for the Physics raycasts.
		bombLayer = 1 << LayerMask.NameToLayer("Bomb");
		targetLayer = (1 << LayerMask.NameToLayer("Obstacle")) | (1 << LayerMask.NameToLayer("PointElement"));
	}
	
	void Update () {
		if (!canDrag) return;
		RaycastHit hit;
		if (isMoving) {
			if (Input.GetMouseButton(0)) {
				// Follows the pointer and keeps its depth.
				Vector3 pointerPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				transform.position = new Vector3(pointerPosition.x, pointerPosition.y, bombPosition.z);
			} else {
				Drop();
			}
		} else if (Input.GetMouseButtonDown(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.MaxValue, bombLayer)) {
			isMoving = true;
		}
	}
	
	/// <summary>
	/// An animal under the pointer is blown away, whether it blocks lines or waits for a punch.
	/// </summary>
	private void Drop() {
		isMoving = false;
		RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), float.MaxValue, targetLayer);
		foreach (RaycastHit hit in hits) {
			ObstacleController obstacleController = hit.collider.GetComponent<ObstacleController>();
			if (obstacleController) {
				obstacleController.ExplodeObstace();
				Explode(obstacleController.transform.position);
				return;
			}
		}
		transform.position = bombPosition;
	}
	
	private void Explode(Vector3 position) {
		gameObjectPoolController.ActivateExplosion(position, true);
		soundManager.PlayCannonExplosion();
		isUsed = true;
		canDrag = false;
		gameObject.SetActiveRecursively(false);
	}
}
