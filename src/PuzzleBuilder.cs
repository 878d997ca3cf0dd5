/*
 * Turns a puzzle description into pooled dot and obstacle objects placed on a 45-slot board. The
 * description can be an act's library solution, a tutorial's comma-separated string or raw short
 * IDs. Every overload ends in the short[] version. That version fills the caller's lists, reports
 * the cannon of the first dot it creates as the start cannon, and returns the board positions left
 * free. Dot IDs of 100 or more are portals at position ID−100. An ID listed more than once becomes
 * one multiple-hit dot, which is added to the list again for each repeat. The pools and the
 * library are found in Awake, so CreatePuzzle depends on Awake having run.
 */
using System;
using System.Collections;
using UnityEngine;

public class PuzzleBuilder : MonoBehaviour
{
	private PuzzleLibrary puzzleLibrary;
	
	private DotPoolController dotPoolController;		
	private ObstaclePoolController obstaclePoolController;
	
	public GameObject DotPrefab;
	public GameObject ObstaclePrefab;
	
	#region Public functions
	
	public void CreatePuzzle(ActData actData, GameObject puzzleContainer, ArrayList dotControllerArray, ArrayList obstacleControllerArray, out CannonController startCannonController, out ArrayList vacantPuzzleSpaces)
	{
		short[] dotArray = null;
		short[] obstacleArray = null;
		
		puzzleLibrary.GetSolution(actData, out dotArray, out obstacleArray);
		
		CreatePuzzle(dotArray, obstacleArray, puzzleContainer, dotControllerArray, obstacleControllerArray, out startCannonController, out vacantPuzzleSpaces);
	}
	
	public void CreatePuzzle(TutorialData tutorialData, GameObject puzzleContainer, ArrayList dotControllerArray, ArrayList obstacleControllerArray, out CannonController startCannonController, out ArrayList vacantPuzzleSpaces)
	{
		CreatePuzzle(tutorialData.Puzzle, tutorialData.Obstacles, puzzleContainer, dotControllerArray, obstacleControllerArray, out startCannonController, out vacantPuzzleSpaces);
	}
	
	public void CreatePuzzle(string dotsString, string obstaclesString, GameObject puzzleContainer, ArrayList dotControllerArray, ArrayList obstacleControllerArray, out CannonController startCannonController, out ArrayList vacantPuzzleSpaces)
	{
		// For example, "3,10,103" gives {3, 10, 103}. short.Parse throws on an empty or
		// non-numeric entry.
		string[] solutionStringlist = dotsString.Split(','); //Split string into substrings
		short[] dotArray = new short[solutionStringlist.Length];
		short[] obstacleArray = new short[0];

		for (int i = 0; i < solutionStringlist.Length; i++)
		{
			dotArray[i] = short.Parse(solutionStringlist[i]);
		}
		
		CreatePuzzle(dotArray, obstacleArray, puzzleContainer, dotControllerArray, obstacleControllerArray, out startCannonController, out vacantPuzzleSpaces);
	}
	
	public void CreatePuzzle(short[] dotShortArray, short[] obstacleShortArray, GameObject puzzleContainer, ArrayList dotControllerArray, ArrayList obstacleControllerArray, out CannonController startCannonController, out ArrayList vacantPuzzleSpaces)
	{
		// The list starts with every position 0 to 44 as boxed shorts, so Remove((short)x) matches
		// by value.
		vacantPuzzleSpaces = new ArrayList();
		for (int i = 0; i < 45; ++i)
		{
			vacantPuzzleSpaces.Add((short)i);
		}
		startCannonController = null;
		// Only the first dot created in this call gets Reset(true) and supplies the start cannon.
		bool isStart = true;
		
		foreach(short dotID in dotShortArray)
		{				
			// A repeated ID finds its existing controller here, so no second object is taken from
			// the pool.
			DotController newDotController = GetDotController(dotID, dotControllerArray);
			
			if (newDotController == null)
			{
				DotType dotType = DotType.Normal;
				
				if (IsDoubleDot(dotID, dotShortArray))
				{
					dotType = DotType.MultipleHit;
				}
					
				// The portal check comes after the double check, so it wins: 105 listed twice is
				// still one portal at position 5.
				if (dotID >= 100)
				{
					dotType = DotType.Portal;
				}
				Vector3 newDotPosition = PuzzlePositions.GetPuzzlePosition((short)(dotID>=100 ? dotID-100 : dotID));
				newDotController = dotPoolController.GetDot(dotType);
				newDotController.transform.position = newDotPosition;
				newDotController.dotID = (short)(dotID>=100 ? dotID-100 : dotID);
				newDotController.Reset(isStart);
				
				if (isStart)
				{
					startCannonController = newDotController.GetCannonController;
					isStart = false;
				}
			}
			// This runs for every occurrence. Removing a position that is already gone leaves the
			// list unchanged.
			vacantPuzzleSpaces.Remove((short)(dotID >= 100 ? dotID - 100 : dotID));
			// Repeats add the same controller again, so the list keeps the full visit order,
			// duplicates included.
			dotControllerArray.Add(newDotController);
		}
		
		foreach (short obstacleID in obstacleShortArray)
		{
			Vector3 obstaclePosition = PuzzlePositions.GetPuzzlePosition(obstacleID);
			
			ObstacleController obstacleController = obstaclePoolController.GetObstacle();
			
			// If the pool returns nothing, that obstacle is skipped and its position stays vacant.
			if (obstacleController)
			{	
				obstacleController.transform.position = new Vector3(obstaclePosition.x, obstaclePosition.y,  6f);
				// The flag is true when the challenge is Bobo or the current tutorial is marked
				// IsBobo.
				obstacleController.Init(StaticGameInfo.challengeType == ShowDataChallengeType.Bobo || (StaticGameInfo.curTutorialData != null && StaticGameInfo.curTutorialData.IsBobo));
				obstacleControllerArray.Add(obstacleController);
				vacantPuzzleSpaces.Remove(obstacleID);
			}
		}
	}
	
	public void LoadSolutions(ShowData showData)
	{
		puzzleLibrary.InitLibrary(showData);
	}
	
	#endregion
	
	#region Private functions
	
	/// <summary>
	/// Counts every occurrence of dotID in the whole array. The result is true when it appears
	/// twice or more.
	/// </summary>
	bool IsDoubleDot(short dotID, short[] puzzleArray)
	{
		short numOccurence = 0;
		foreach (short o in puzzleArray)
		{
			if (o == dotID)
			{
				numOccurence++;
			}
		}
		
		return numOccurence > 1;
	}
	
	DotController GetDotController(short dotID, ArrayList dotControllers)
	{
		foreach (DotController d in dotControllers)
		{
			// Portal dots store their board position, so 100 is added back to compare against the
			// raw ID.
			if (dotID == (d.GetDotType() == DotType.Portal ? d.dotID + 100 : d.dotID))
			{
				return d;
			}
		}
		return null;
	}
	
	void Awake()
	{
		puzzleLibrary = FindObjectOfType(typeof(PuzzleLibrary)) as PuzzleLibrary;		
		dotPoolController = FindObjectOfType(typeof(DotPoolController)) as DotPoolController;
		obstaclePoolController = FindObjectOfType(typeof(ObstaclePoolController)) as ObstaclePoolController;
	}
	#endregion
}
