/*
 * Reads one season's show table from a text resource and makes a ShowData for each row. Show IDs
 * are numbered from 0 in file order. The other methods answer season-wide questions by walking
 * those shows: completion counts, gold ranks, total score and the leaderboard key.
 */
using System.Collections;
using System.IO;
using UnityEngine;

// Holds the whole data for a season
// Between 6 - 8 shows with different properties
public class SeasonData {

	ShowData[] showDataArray;
	short seasonID;

	// Loads textfile containing season data
	public SeasonData (string seasonFileName, short seasonID)
	{		
		this.seasonID = seasonID;
		
		StringReader textReader = null;
		TextAsset textAsset = Resources.Load(seasonFileName, typeof(TextAsset)) as TextAsset;
        textReader = new StringReader(textAsset.text);
		
		if (textReader == null) {
            Debug.LogError(seasonFileName + " not found or not readable");
        } else {
        	// load and store the show data
            string line;
            ArrayList dataArray = new ArrayList();
            short showID = 0;
            
            while ((line = textReader.ReadLine()) != null) {
				// A line is a header only if it contains both "show" and "obstacles" in any case;
				// every other line, blank ones included, is parsed as a show row.
				if (line.ToLower().Contains("show") && line.ToLower().Contains("obstacles")) {
					// Skip, no use for the header lines
				} else {
					ShowData showData = new ShowData(seasonID, showID, line);
					dataArray.Add(showData);
					showID++;
				}
            }
            showDataArray = dataArray.ToArray(typeof(ShowData)) as ShowData[];
        }
	}
	
	public ShowData GetShow (short showNumber) 
	{
		// Out-of-range show numbers give null instead of an exception.
		if (showNumber >= 0 && showNumber < showDataArray.Length) {
			return showDataArray[showNumber];
		}
		
		return null;
	}
	
	public bool IsSeasonComplete ()
	{
		foreach (ShowData showData in showDataArray) {
			if (!showData.HasBeenCompleted) {
				return false;
			}
		}
		
		return true;
	}
	
	public int NumSeasonComplete () 
	{
		int numComplete = 0;
		
		foreach (ShowData showData in showDataArray) {
			if (showData.HasBeenCompleted) {
				numComplete++;
			}
		}
		
		return numComplete;
	}

	public int NumSeasonGoldLetter () 
	{
		int numGold = 0;
		
		foreach (ShowData showData in showDataArray) {
			// Standard shows count as gold only with all Charlie letters collected; challenge
			// shows need the gold score alone.
			if ((showData.ChallengeType == ShowDataChallengeType.None &&
					showData.GetRank(showData.Score) == ShowDataRank.Gold &&
					showData.HasAllCharlieLetters) ||
				(showData.ChallengeType != ShowDataChallengeType.None &&
					showData.GetRank(showData.Score) == ShowDataRank.Gold)
				) 
			{
				numGold++;
			}
		}
		
		return numGold;
	}
	
	public string GetOpenFeintID ()
	{
		// seasonID is 0-based, so IDs 0 to 2 map to the three leaderboard keys; anything else logs
		// an error and returns an empty string.
		switch (seasonID+1) {
			case 1:
				return "LEADERBOARD_ID_SEASON_1";
			case 2:
				return "LEADERBOARD_ID_SEASON_2";
			case 3:
				return "LEADERBOARD_ID_SEASON_3";
			default:
				Debug.LogError("Cannot return OpenFeintID for season: " + (seasonID+1));
				return string.Empty;
		}
	}
	
	public int GetSeasonScore ()
	{
		int totalScore = 0;
		
		foreach (ShowData showData in showDataArray) {
			// Only standard shows add to the season total; challenge scores are left out.
			if (showData.ChallengeType == ShowDataChallengeType.None) {
				totalScore += showData.Score;
			}
		}
		
		return totalScore;
	}

	public void CompleteAllShows ()
	{
		foreach (ShowData curShowData in showDataArray) {
			curShowData.CompleteShow();
		}
	}
}
