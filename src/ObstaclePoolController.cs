using UnityEngine;
using System.Collections;

/// <summary>
/// A fixed pool of obstacles built in Awake, each with its own animal. GetObstacle hands them out
/// in order, and they are not reused until Reset rewinds the cursor.
/// </summary>
public class ObstaclePoolController : MonoBehaviour {
	public GameObject obstaclePrefab;
	public int numObstacles;
	
	private ArrayList obstacles = new ArrayList();
	private short curObstacle;
	// Punches per animal kind. A kind is the wrapped prefab index, so it stays below numObstacles.
	private int[] animalHits;
	
	Vector3 poolPosition = new Vector3 (-40, -40, 6);
	
	/// <summary>
	/// Returns null when the pool is used up.
	/// </summary>
	public ObstacleController GetObstacle() {
		if(curObstacle >= obstacles.Count) {
			Debug.LogError("Could not return obstacle. Array out of...");
			return null;
		}
		ObstacleController rObstacleController = obstacles[curObstacle] as ObstacleController;
		curObstacle++;
		return rObstacleController;
	}
	
	/// <summary>
	/// Every pooled obstacle gets its animal back and is parked at poolPosition.
	/// </summary>
	public void Reset() {
		curObstacle = 0;
		foreach(ObstacleController obstacleController in obstacles) {
			obstacleController.Reset();
			obstacleController.transform.position = poolPosition;
		}
	}
	
	public void HitAnimal(int animalNumber) {
		animalHits[animalNumber]++;
	}
	
	void Awake () {
		animalHits = new int[numObstacles];
		for(int i = 0; i < numObstacles; i++) {
			GameObject newObstacleGO = Instantiate(obstaclePrefab, poolPosition, Quaternion.identity) as GameObject;
			newObstacleGO.transform.parent = this.transform;
			ObstacleController newObstacleController = newObstacleGO.GetComponent<ObstacleController>();
			newObstacleController.CreateAnimal(i);
			obstacles.Add(newObstacleController);
		}
	}
}
