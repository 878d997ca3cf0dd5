/*
 * Keeps a single copy alive across scene loads and loads show data and achievements at start;
 * Reset wipes PlayerPrefs and loads again.
 */
using UnityEngine;

public class GameDataManager : MonoBehaviour {
	public ShowDataManager showDataManager;
	public AchievementManager achievementManager;
	
	public void Reset () 
	{
		PlayerPrefs.DeleteAll();
		InitGame();
	}
	
	public void CompleteAllShows ()
	{
		showDataManager.CompleteAllShows();
	}
	
	void Awake () 
	{
		GameDataManager[] gdmArray = FindObjectsOfType(typeof(GameDataManager)) as GameDataManager[];
		for (int i = 0; i < gdmArray.Length; i++) {
			if (gdmArray[i].gameObject != gameObject) {
				Destroy(gameObject);
				return;
			}
		}
		
		DontDestroyOnLoad(gameObject);
		InitGame();
	}
	
	void InitGame () 
	{
		showDataManager.LoadSeasons();
		achievementManager.InitAchivements(showDataManager);
		
		// OpenFeint starts unless the stored op_enabled string is exactly "false"; a missing key
		// counts as enabled.
		if (PlayerPrefs.GetString("op_enabled", string.Empty) != "false") {
			OpenFeintController.Init();
		}
	}
}
