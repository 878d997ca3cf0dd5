using UnityEngine;

public class ShowDataManager : MonoBehaviour {
	const short numSeasons = 3;
	
	private SeasonData[] seasonDataArray;
	
	// Holds data for referring to each individual show	
	
	public ShowData GetShowData (short seasonNumber, short showNumber)
	{
		ShowData showData = null;
		
		short seasonID = (short)(seasonNumber-1); // Represents ID of array
		short showID = (short)(showNumber - 1); // Represents ID of array
		
		// Checking if this season ID does exit
		if (seasonID >= 0 && seasonID < seasonDataArray.Length) {
			// Get the instance of the needed showData
			showData = seasonDataArray[seasonID].GetShow(showID);
		}
		
		if (showData != null) {
			return showData;
		}
		
		Debug.LogError("Couldn't get Show: " + showNumber + " for Season: " + seasonNumber);
		
		return null;
	}
	
	public SeasonData GetSeasonData (short seasonNumber) 
	{
		// One-based; out-of-range numbers clamp to the first or last season rather than failing.
		seasonNumber = (short)Mathf.Clamp(seasonNumber, 1, seasonDataArray.Length);
		return seasonDataArray[seasonNumber-1];
	}

	public void LoadSeasons ()
	{
		// Resource files must be named season1 to season3, matching numSeasons.
		seasonDataArray = new SeasonData[numSeasons];
		
		// Load seasondata into array from textfile
		seasonDataArray[0] = new SeasonData("season1", 0);
		seasonDataArray[1] = new SeasonData("season2", 1);
		seasonDataArray[2] = new SeasonData("season3", 2);
	}
	
	public void CompleteAllShows ()
	{
		foreach (SeasonData seasonData in seasonDataArray) {
			seasonData.CompleteAllShows();
		}
	}

	public void SyncWithGameCenter ()
	{
		// Only seasons with a positive non-challenge total are reported, each to its own
		// leaderboard.
		foreach (SeasonData seasonData in seasonDataArray) {
			if (seasonData.GetSeasonScore() > 0) {
				OpenFeintController.ReportScore(seasonData.GetSeasonScore(), seasonData.GetOpenFeintID());
			}
		}
	}
}
