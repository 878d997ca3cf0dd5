using UnityEngine;

public enum AchievementType {
	FireCannons,
	CupCakes,
	RedBeard,
	PunchAnimals,
	BombAnimals,
	ShowSolutions
}

/// <summary>
/// Counts game events per achievement type and wins an achievement once its count reaches the
/// type's goal. Counts and won flags are kept in PlayerPrefs.
/// </summary>
public class AchievementManager : MonoBehaviour {

	// Goals in AchievementType order.
	private static readonly int[] goals = { 500, 50, 1, 100, 20, 1 };

	private int[] counts = new int[goals.Length];
	private bool[] isWon = new bool[goals.Length];

	/// <summary>
	/// Called from GameDataManager.Awake, which may run before this component's Awake, and again
	/// after a reset.
	/// </summary>
	public void InitAchivements(ShowDataManager showDataManager) {
		for (int i = 0; i < goals.Length; i++) {
			counts[i] = PlayerPrefs.GetInt(CountKey(i));
			isWon[i] = PlayerPrefs.GetInt(WonKey(i)) == 1;
		}
	}

	public void Increment(AchievementType type) {
		int i = (int)type;
		if (isWon[i]) {
			return;
		}
		
		counts[i]++;
		PlayerPrefs.SetInt(CountKey(i), counts[i]);
		if (counts[i] >= goals[i]) {
			WinAchievement(type);
		}
	}

	public void WinAchievement(AchievementType type) {
		int i = (int)type;
		if (isWon[i]) {
			return;
		}
		
		isWon[i] = true;
		PlayerPrefs.SetInt(WonKey(i), 1);
		Debug.Log("Achievement won: " + type);
	}

	private string CountKey(int i) {
		return "achievement_count_" + (AchievementType)i;
	}

	private string WonKey(int i) {
		return "achievement_won_" + (AchievementType)i;
	}
}
