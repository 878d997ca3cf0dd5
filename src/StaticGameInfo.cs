using UnityEngine;

/// <summary>
/// What the menu chose and what the current show is: numbers are one-based, as ShowDataManager
/// takes them. A tutorial is current while curTutorialData is set.
/// </summary>
public static class StaticGameInfo {
	public static ShowDataChallengeType challengeType;
	public static TutorialData curTutorialData;
	public static int seasonNumber = 1;
	public static int showNumber = 1;
	public static bool MusicOn = true;
	
	public static bool IsTutorial {
		get {
			return curTutorialData != null;
		}
	}
}
