// Stand-ins for two outside services the scripts call: the OpenFeint social service (it only
// records what it is told) and the third-party EncryptedPlayerPrefs script (it stores through
// PlayerPrefs).
using System.Collections.Generic;
using UnityEngine;

public static class OpenFeintController {
	public static bool isStarted;
	public static Dictionary<string, int> lastScores = new Dictionary<string, int>();

	public static void Init () {
		isStarted = true;
	}

	public static void ReportScore (int score, string leaderboardId) {
		Debug.Log("OpenFeint: score " + score + " reported to " + leaderboardId);
		lastScores[leaderboardId] = score;
	}
}

public static class EncryptedPlayerPrefs {
	public static void SetString (string key, string value) {
		PlayerPrefs.SetString(key, value);
	}

	public static string GetString (string key, string defaultValue) {
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static bool HasKey (string key) {
		return PlayerPrefs.HasKey(key);
	}
}
