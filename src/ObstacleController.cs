/*
 * An obstacle carrying an animal model that can act either as a point element or as a plain
 * blocking obstacle. CreateAnimal attaches the model, and Init chooses the role by setting the
 * layer and collider size; both must run before Reset or a hit, since those use the animal object
 * and the layer stored by Init. A hit or a bomb explosion moves the obstacle to the "Ignore
 * Raycast" layer so later lines pass through it, and sends the animal flying away. Reset cancels
 * the animation and restores the animal and the stored layer.
 */
using UnityEngine;

public class ObstacleController : MonoBehaviour {

    public GameObject[] animalPrefabs;
    private GameObject animalGameObject;
	private GameStatsController gameStatsController;
	private AchievementManager achievementManager;
    private SoundManager soundManager;
    private ObstaclePoolController obstaclePoolController;
    private GameObjectPoolController gameObjectPoolController;
    private EZAnimator ezAnimator;
    /// <summary>
    /// The layer chosen by Init, which Reset restores after a hit or explosion.
    /// </summary>
    private LayerMask curLayer;

    private LayerMask pointElementLayer, obstacelLayer, ignoreLayer;

    private Vector3 colliderSize;
    private int animalNumber = 0;

    void Awake() {
		gameStatsController = (GameStatsController)FindObjectOfType(typeof(GameStatsController));
		achievementManager = (AchievementManager) FindObjectOfType(typeof(AchievementManager));
        soundManager = (SoundManager)FindObjectOfType(typeof(SoundManager));
        obstaclePoolController = (ObstaclePoolController)FindObjectOfType(typeof(ObstaclePoolController));
        gameObjectPoolController = (GameObjectPoolController)FindObjectOfType(typeof(GameObjectPoolController));
        ezAnimator = EZAnimator.instance;
        pointElementLayer = LayerMask.NameToLayer("PointElement");
        obstacelLayer = LayerMask.NameToLayer("Obstacle");
        ignoreLayer = LayerMask.NameToLayer("Ignore Raycast");
        // The prefab's original collider size is cached here, so the 1.2 scale in Init never
        // compounds over repeated calls.
        colliderSize = this.GetComponent<BoxCollider>().size;
    }

    public void CreateAnimal(int animalNumber) {
        // The number wraps around the prefab count. With 5 prefabs, 7 picks index 2, and that
        // wrapped index is also what is stored for sounds and stats.
        animalGameObject = Instantiate(animalPrefabs[animalNumber % animalPrefabs.Length]) as GameObject;
        animalGameObject.transform.parent = this.transform;
        animalGameObject.transform.localPosition = Vector3.zero;
        this.animalNumber = animalNumber % animalPrefabs.Length;
    }

    /// <summary>
    /// When isBobo is true, the obstacle sits on the "PointElement" layer with a collider 1.2 times
    /// larger. Otherwise it is an ordinary obstacle at the original size.
    /// </summary>
    public void Init(bool isBobo) {
        if (isBobo)
        {
            this.gameObject.layer = this.pointElementLayer;
            this.GetComponent<BoxCollider>().size = colliderSize * 1.2f;
        } else {
            this.gameObject.layer = this.obstacelLayer;
            this.GetComponent<BoxCollider>().size = colliderSize;
        }
        this.curLayer = gameObject.layer;
    }
	
	public void Reset() {
        // Cancels any running fly-away animation before putting the animal back in place.
        ezAnimator.Cancel(animalGameObject);
        animalGameObject.transform.localPosition = Vector3.zero;
        animalGameObject.transform.localRotation = Quaternion.identity;
        this.gameObject.layer = curLayer;
	}
	
	/**
	 * This method is called when a line hits the point element. It moves
	 * the element to the ignore layer and triggers the fly-away animation
	 * of the animal.
	 */
    public void HitPointElement()
    {
        // Moving to "Ignore Raycast" keeps later line and dot raycasts from hitting this obstacle
        // again.
        this.gameObject.layer = this.ignoreLayer;
        FlyAwayAnimation();
        gameStatsController.AddAnimalHit();
        obstaclePoolController.HitAnimal(animalNumber);
        achievementManager.Increment(AchievementType.PunchAnimals);
        soundManager.PlayPunch();
        soundManager.PlayAnimalSound(animalNumber);
        gameObjectPoolController.PlacePunchBubble(transform.position);
    }
    public void ExplodeObstace()
    {
        // An explosion gives only the bomb achievement and the animal sound, without hit stats,
        // punch sound or bubble.
        this.gameObject.layer = this.ignoreLayer;
		FlyAwayAnimation();
        achievementManager.Increment(AchievementType.BombAnimals);
        soundManager.PlayAnimalSound(animalNumber);
    }
	
    private void FlyAwayAnimation()
    {
        // Random.Range(0, 2) returns 0 or 1, so each direction has an even chance.
        bool animalFlyToRight = !(Random.Range(0, 2) == 0);
        // The animal moves by (±40, 30, 0) over one second and makes one full turn in half a
        // second, both linear and in the same direction.
        AnimatePosition.Do(animalGameObject, EZAnimation.ANIM_MODE.By, 
            new Vector3(40 * ((animalFlyToRight) ? 1 : -1), 30, 0),
            new EZAnimation.Interpolator(EZAnimation.linear),
            1, 0, null, null);

        AnimateRotation.Do(animalGameObject, EZAnimation.ANIM_MODE.By,
            Vector3.forward * 360 * ((animalFlyToRight) ? 1 : -1),
            new EZAnimation.Interpolator(EZAnimation.linear),
            0.5f, 0, null, null);
    }
}
