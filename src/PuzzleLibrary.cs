/*
 * Loads puzzle templates from a text resource chosen by dot count. For each act it hands out one
 * solution string from a difficulty band, trims it to the act's obstacle counts and randomly
 * mirrors it. InitLibrary must run before GetSolution because it builds templateDataArray. Each
 * template is flagged when used, so every valid template is handed out once before the set starts
 * over.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public class PuzzleLibrary : MonoBehaviour 
{
	private const short numDifficultyLevels = 3;

	private ArrayList templateDataArray;
	
	#region Public functions
	public void InitLibrary(ShowData showData)
	{
		StringReader reader = null;
		string filePath = "solutions";
		// The clamp keeps NumDots between 4 and 6: 3 loads "solutions4" and 8 loads "solutions6",
		// so the default case never runs.
		switch (Mathf.Clamp(showData.NumDots, 4, 6))
		{
			case 4:
				filePath += "4";
				break;
			case 5:
				filePath += "5";
				break;
			case 6:
				filePath += "6";
				break;
			default:
				break;
		}
		
		TextAsset solutionsFile = (TextAsset)Resources.Load(filePath, typeof(TextAsset));
		reader = new StringReader(solutionsFile.text);

		if (reader == null) 
		{
			Debug.LogError(filePath + " not found or not readable");
		}
		else 
		{
			string line;
			PuzzleTemplateData templateData = null;
			templateDataArray = new ArrayList();
			// File layout: a line containing "new template" in any case starts a template, and
			// each following non-empty line is one of its solutions.
			while ((line = reader.ReadLine()) != null)
			{
				if (line != string.Empty)
				{
					//Create new template data if file has "NEW TEMPLATE" tag
					if (line.ToLower().Contains("new template"))
					{
						templateData = new PuzzleTemplateData();
						templateDataArray.Add(templateData);
					}
					//Add the solution to the template data
					else if (templateData != null)
					{
						templateData.AddSolution(line);
					}
					else
					{
						// Solution lines that come before the first tag are logged and dropped.
						Debug.LogError("Puzzle Template Data is not assigned. Missing NEW TEMPLATE tag in: " + filePath);
					}
				}
			}
			
			//Set all templates to not used yet
			foreach(PuzzleTemplateData templateData2 in templateDataArray)
			{
				templateData2.isUsed = false;
			}
			
			// Shuffling the templates makes the file order not decide which template comes first.
			ShuffleArray(templateDataArray);
		}
	}
	
	public void GetSolution(ActData actData, out short[] dotArray, out short[] obstacleArray)
	{		
		string[] solutionStringArray = GetSolutionStringArray(actData);
		
		short difficulty = (short)Mathf.Clamp(actData.Difficulty, 1, numDifficultyLevels);
	
		// The solutions are cut into three bands by integer division, and the last band also takes
		// the remainder. With 10 solutions there are 3 per band: difficulty 1 picks index 0–2,
		// difficulty 2 picks 3–5, and difficulty 3 picks 6–9. Random.Range excludes its int
		// maximum.
		int numSolutionsPerDifficulty = solutionStringArray.Length / numDifficultyLevels;
		
		int indexPointPosition = (difficulty - 1) * numSolutionsPerDifficulty;
		int maxIndexPointPosition = difficulty == numDifficultyLevels ? solutionStringArray.Length : difficulty * numSolutionsPerDifficulty;
		
		int index = UnityEngine.Random.Range(indexPointPosition, maxIndexPointPosition);
		
		string solutionString = solutionStringArray[index];
		
		// Space-separated fields: field 1 holds the dots, field 2 the obstacles and field 3 the
		// hitable obstacles, each as comma lists. Field 0 is not read.
		string[] solutionStringlist = solutionString.Split(' '); //Split string into substrings
		string[] dots = solutionStringlist[1].Split(','); 
		string[] obstacles = solutionStringlist[2].Split(','); 
		string[] hitableObstacles = solutionStringlist[3].Split(','); 
		
		dotArray = new short[dots.Length];
		obstacleArray = new short[obstacles.Length];
		short[] hitableObstacleArray = new short[hitableObstacles.Length];
		
		for (int i = 0; i < dotArray.Length; i++) 
		{
			dotArray[i] = short.Parse(dots[i]);
		}
		
		// An empty field splits into one empty string. That case is treated as having no
		// obstacles.
		if (obstacles.Length > 0 && obstacles[0] != string.Empty)
		{
			for (int i = 0; i < obstacleArray.Length; i++) 
			{
				obstacleArray[i] = short.Parse(obstacles[i]);
			}
		}
		else
		{
			obstacleArray = new short[0];
		}
		
		if (hitableObstacles.Length > 0 && hitableObstacles[0] != string.Empty)
		{
			for (int i = 0; i < hitableObstacleArray.Length; i++) 
			{
				hitableObstacleArray[i] = short.Parse(hitableObstacles[i]);
			}
		}
		else
		{
			hitableObstacleArray = new short[0];
		}
		
		// Random obstacles are removed until the count equals actData.NumObstacles. Fewer are
		// never padded.
		if (obstacleArray.Length > actData.NumObstacles)
		{
			ArrayList obstacleList = new ArrayList();
			foreach (short o in obstacleArray)
			{
				obstacleList.Add(o);
			}
			

			while (obstacleList.Count > actData.NumObstacles)
			{
				obstacleList.RemoveAt(UnityEngine.Random.Range(0, obstacleList.Count));
			}
			obstacleArray = (short[])obstacleList.ToArray(typeof(short));
		}
		
		// Only Bobo challenges keep hitable obstacles. They are trimmed the same way to
		// NumHitableObstacles and appended after the regular ones. Otherwise they are dropped.
		if (StaticGameInfo.challengeType == ShowDataChallengeType.Bobo)
		{
			if (hitableObstacleArray.Length > actData.NumHitableObstacles)
			{
				ArrayList hitableObstacleList = new ArrayList();
				foreach (short o in hitableObstacleArray)
				{
					hitableObstacleList.Add(o);
				}
				
	
				while (hitableObstacleList.Count > actData.NumHitableObstacles)
				{
					hitableObstacleList.RemoveAt(UnityEngine.Random.Range(0, hitableObstacleList.Count));
				}
				hitableObstacleArray = (short[])hitableObstacleList.ToArray(typeof(short));
			}
			
			ArrayList obstacleList = new ArrayList();
			foreach (short o in obstacleArray)
			{
				obstacleList.Add(o);
			}
			
			foreach (short o in hitableObstacleArray)
			{
				obstacleList.Add(o);
			}
			
			obstacleArray = (short[])obstacleList.ToArray(typeof(short));
		}
		
		// Range(0, 4) yields 0 to 3. Value 3 leaves the puzzle as it is, so each of the four
		// orientations is equally likely. Dots and obstacles always get the same flip, so they
		// stay aligned.
		switch (UnityEngine.Random.Range(0, 4))
		{
			case 0:
				dotArray = PuzzleFlipper.FlipVertical(dotArray);
				obstacleArray = PuzzleFlipper.FlipVertical(obstacleArray);
			break;
			case 1:
				dotArray = PuzzleFlipper.FlipHorizontal(dotArray);
				obstacleArray = PuzzleFlipper.FlipHorizontal(obstacleArray);
			break;
			case 2:
				dotArray = PuzzleFlipper.FlipBothSides(dotArray);
				obstacleArray = PuzzleFlipper.FlipBothSides(obstacleArray);
			break;
			default:
			break;
		}
	}
	
	
	/// <summary>
	/// The valid templates are shuffled, and the first one not yet used is returned and marked
	/// used. Once all valid templates are used, their flags are cleared and one is picked at
	/// random, then marked used again.
	/// </summary>
	public string[] GetSolutionStringArray(ActData actData)
	{
		ArrayList validTemplates = new ArrayList();
		foreach(PuzzleTemplateData templateData in templateDataArray)
		{
			if (templateData.IsTemplateValid(actData))			
			{
				validTemplates.Add(templateData);	
			}
		}
		
		ShuffleArray(validTemplates);
		
		foreach(PuzzleTemplateData templateData in validTemplates)
		{
			if (!templateData.isUsed)
			{
				templateData.isUsed = true;
				return templateData.GetSolutionStringArray(actData);
			}
		}
		
		//Start from the beginning, as we are out of solutions
		foreach(PuzzleTemplateData templateData in validTemplates)
		{
			templateData.isUsed = false;
		}
		
		PuzzleTemplateData randomTemplateData = validTemplates[UnityEngine.Random.Range(0, validTemplates.Count)] as PuzzleTemplateData;
		randomTemplateData.isUsed = true;
		return randomTemplateData.GetSolutionStringArray(actData);
	}
	
	/// <summary>
	/// Shuffles the list in place by walking i down from the end and swapping it with a random j in
	/// 0..i. With 3 items, i=2 swaps with 0–2, then i=1 swaps with 0–1. Lists of 0 or 1 items are
	/// unchanged.
	/// </summary>
	public void ShuffleArray(ArrayList arrayList)
 	{
 		int i = arrayList.Count;

	    while (i > 1)
	    {
	      i--;
	      int j = UnityEngine.Random.Range(0, i + 1);
	      object tempVal = arrayList[j];
	      arrayList[j] = arrayList[i];
	      arrayList[i] = tempVal;
	    }
	}

	
	#endregion
}
