using UnityEngine;

/// <summary>
/// One star on the star line. The performer's hit hands it to the StarPointManager.
/// </summary>
public class StarPointController : MonoBehaviour {
	private StarPointManager starPointManager;
	
	public void HitPointElement() {
		starPointManager.CollectStar(this);
	}
	
	void Awake () {
		starPointManager = FindObjectOfType(typeof(StarPointManager)) as StarPointManager;
	}
}
