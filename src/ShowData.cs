/*
 * Parses one tab-separated season row into a show's settings and restores saved progress through
 * LoadScoreData. It then derives the silver and bronze thresholds from the gold one. SetNewScore
 * records a finished run and saves completion, best score and the letters flag to
 * EncryptedPlayerPrefs. The save key is built from the 0-based season and show IDs. GetRank maps a
 * score onto those thresholds.
 */
using UnityEngine;

public enum ShowDataRank {
	Gold,
	Silver,
	Bronze,
	None
}

public enum ShowDataChallengeType {
	None,
	Time,
	Ring,
	OneLife,
	Bobo,
	Mini,
	/// <summary>
	/// Standard and None are the same value, so a comparison against either matches standard shows.
	/// </summary>
	Standard = None
}

// Holds the data for a show of seasonID and showID
public class ShowData {
	
	private short showID;
	private short seasonID;
	
	// Threshold of scoes
	private int pointForGold;
	private int pointForSilver;
	private int pointForBronze;
	
	private ShowDataChallengeType challengeType;
	
	private bool isCompleted;
	private int score;
	private bool hasAllCharlieLetters;

	private string tutorialName = string.Empty;
	
	private short numActs;
	private short difficulty;
	
	// Data about the acts of this show
	private short numDots;
	private short numObstacles;
	private short numDoubleCannons;
	private bool hasPortalCannon;
	private bool hasBomb;
	private float cannonTime;
	private string[] ringPuzzles;

	public ShowData (short seasonID, short showID, string showDataString) 
	{
		this.seasonID = seasonID;
		this.showID = showID;
		
		// Columns 1 to 14 are read and column 0 is skipped; a row with fewer than 15 fields throws
		// here.
		string[] showDataArray = showDataString.Split('\t');
		numActs = short.Parse(showDataArray[1]);
		difficulty = short.Parse(showDataArray[2]);
		numDots = short.Parse(showDataArray[3]);
		numObstacles = short.Parse(showDataArray[4]);
		numDoubleCannons = short.Parse(showDataArray[5]);
		hasPortalCannon = showDataArray[6].ToLower() == "true";
		hasBomb = showDataArray[7].ToLower() == "true";
		// Invariant culture makes a value such as 1.5 parse the same on devices whose locale uses
		// a decimal comma.
		cannonTime = float.Parse(showDataArray[8], System.Globalization.CultureInfo.InvariantCulture);
		challengeType = ParseChallengeType(showDataArray[9]);
		tutorialName = showDataArray[10];
		pointForGold = int.Parse(showDataArray[11]);
		pointForSilver = int.Parse(showDataArray[12]);
		pointForBronze = int.Parse(showDataArray[13]);	
		// Puzzles are separated by single spaces; an empty column yields one empty string.
		ringPuzzles = showDataArray[14].Split(' ');
		
		LoadScoreData();
		
		// Standard and one-life shows round the derived thresholds down to hundreds, other shows
		// only to whole points. For example, gold 5000 gives silver 3700 and bronze 2000, while
		// gold 50 in a timed show gives 37 and 20.
		if (challengeType == ShowDataChallengeType.None || challengeType == ShowDataChallengeType.OneLife) {
			pointForSilver = Mathf.FloorToInt((pointForGold * 0.75f)/ 100) * 100;
			pointForBronze = Mathf.FloorToInt((pointForGold * 0.4f)/ 100) * 100;
		} else {
			pointForSilver = Mathf.FloorToInt((pointForGold * 0.75f));
			pointForBronze = Mathf.FloorToInt((pointForGold * 0.4f));	
		}
	}
	
	// Properties:  ********************************************************
	
	public short ShowNumber {
		get {
			return (short)(showID + 1);
		}
	}
	
	public short SeasonNumber {
		get {
			return (short)(seasonID + 1);
		}
	}
	
	public short NumActs {
		get {
			return numActs;
		}
	}

	public short Difficulty {
		get {
			return difficulty;
		}
	}
		
	public short NumDots {
		get {
			return numDots;
		}
	}
	
	public short NumObstacles {
		get {
			return numObstacles;
		}
	}
	
	public short NumDoubleCannons {
		get {
			return numDoubleCannons;
		}
	}
	
	public bool HasPortalCannon {
		get {
			return hasPortalCannon;
		}
	}
	
	public bool HasBomb {
		get {
			return hasBomb;
		}
	}

	public float CannonTime {
		get {
			return cannonTime;
		}
	}
	
	public string TutorialName {
		get {
			return tutorialName;
		}
	}

	public ShowDataChallengeType ChallengeType {
		get {
			return challengeType;
		}
	}
	
	public string[] RingPuzzles {
		get {
			return ringPuzzles;
		}
	}
	
	public bool HasBeenCompleted {
		get {
			return isCompleted;
		}
	}
	
	public int Score {
		get {
			return score;
		}
	}

	public bool HasAllCharlieLetters {
		get {
			return hasAllCharlieLetters;
		}
	}
	
	public int PointForGold {
		get {
			return pointForGold;
		}
	}
	
	public int PointForSilver {
		get {
			return pointForSilver;
		}
	}
	
	public int PointForBronze {
		get {
			return pointForBronze;
		}
	}
	
	//  ********************************************************

	public void SetNewScore (GameStatsController gameStatsController, out bool isHighScore)
	{
		isHighScore = false;
		
		int newScore = gameStatsController.GetTotalScore();
		// Only a strictly higher score replaces the stored one. isHighScore is raised only when
		// that happens on an already completed show, so a first clear is never flagged.
		if (newScore > score) {
			score = newScore;
			
			// Show has already been completed, but new highscore was achieved
			if (isCompleted) {
				isHighScore = true;
			}
		}
			
		isCompleted = true;
		
		// The letters flag only turns on here; a later run without all letters does not clear it.
		if (gameStatsController.HasAllLetters()) {
			hasAllCharlieLetters = true;
		}
		
		SaveScoreData();
	}
	
	public ShowDataRank GetRank (float scorePoint) 
	{	
		// Thresholds are inclusive and tested from gold down, so a score equal to pointForSilver
		// ranks Silver.
		if (scorePoint >= pointForGold) {
			return ShowDataRank.Gold;
		} else if (scorePoint >= pointForSilver) {
			return ShowDataRank.Silver;
		} else if (scorePoint >= pointForBronze) {
			return ShowDataRank.Bronze;
		} else {
			return ShowDataRank.None;
		}
	}
	
	public void CompleteShow () 
	{
		// Sets the flag in memory only; unlike SetNewScore it does not call SaveScoreData.
		isCompleted = true;
	}
	
	// Saves data about the score of this show with EncryptedPlayerPrefs
	private void SaveScoreData ()
	{
		// Stored as completed flag, score and letters flag, each followed by a tab, matching the
		// field order LoadScoreData splits on.
		string saveString = (isCompleted ? "1" : "0") + '\t' +
							score.ToString() + '\t' +
							(hasAllCharlieLetters ? "1" : "0") + '\t';
							
		EncryptedPlayerPrefs.SetString(GetShowDataSaveKey(), saveString);
	}
	
	// Load data about the score of this show with EncryptedPlayerPrefs
	private void LoadScoreData ()
	{
		if (EncryptedPlayerPrefs.HasKey(GetShowDataSaveKey())) {
			string loadString = EncryptedPlayerPrefs.GetString(GetShowDataSaveKey(), string.Empty);
			
			if (loadString != string.Empty) {
				string[] loadStringArray = loadString.Split('\t');
				isCompleted = loadStringArray[0] == "1";
				score = int.Parse(loadStringArray[1]);
				hasAllCharlieLetters = loadStringArray[2] == "1";
				
				if (score > 70000) {
					score = 0;
				}
			}
		}
	}
	
	private ShowDataChallengeType ParseChallengeType (string challengeTypeString)
	{
		// Matching is exact and case-sensitive. Only the empty string and the four listed names
		// map; anything else is logged and treated as None.
		switch (challengeTypeString) {
			case "":
				return ShowDataChallengeType.None;
			case "time":
				return ShowDataChallengeType.Time;
			case "ring":
				return ShowDataChallengeType.Ring;
			case "onelife":
				return ShowDataChallengeType.OneLife;
			case "bobo":
				return ShowDataChallengeType.Bobo;
		}
		
		Debug.LogError("Cannot set challenge type: " + challengeTypeString);
		return ShowDataChallengeType.None;
	}

	private string GetShowDataSaveKey ()
	{	
		return "show_" + seasonID + "_" + showID;
	}
}
