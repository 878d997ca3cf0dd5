using UnityEngine;

/// <summary>
/// One tab-separated line in Resources/tutorialName: puzzle dots, obstacles (comma-separated, may
/// be empty), IsHand, IsBomb, BombPosition, IsPoint, IsBobo. Only "true", in any letter case,
/// counts as true.
/// </summary>
public class TutorialData {
	
	private short[] puzzle;
	private short[] obstacles;
	private bool isHand;
	private bool isBomb;
	private short bombPosition;
	private bool isPoint;
	private bool isBobo;
	
	public TutorialData (string tutorialName) {
		TextAsset tutorialFile = (TextAsset)Resources.Load(tutorialName, typeof(TextAsset));
		string[] tutorialDataArray = tutorialFile.text.Trim().Split('\t');
		puzzle = ParseShortArray(tutorialDataArray[0]);
		obstacles = ParseShortArray(tutorialDataArray[1]);
		isHand = tutorialDataArray[2].ToLower() == "true";
		isBomb = tutorialDataArray[3].ToLower() == "true";
		bombPosition = short.Parse(tutorialDataArray[4]);
		isPoint = tutorialDataArray[5].ToLower() == "true";
		isBobo = tutorialDataArray[6].ToLower() == "true";
	}
	
	public short[] Puzzle {
		get {
			return puzzle;
		}
	}
	
	public short[] Obstacles {
		get {
			return obstacles;
		}
	}
	
	public bool IsHand {
		get {
			return isHand;
		}
	}
	
	public bool IsBomb {
		get {
			return isBomb;
		}
	}
	
	public short BombPosition {
		get {
			return bombPosition;
		}
	}
	
	public bool IsPoint {
		get {
			return isPoint;
		}
	}
	
	public bool IsBobo {
		get {
			return isBobo;
		}
	}
	
	// An empty field gives an empty array.
	private short[] ParseShortArray (string idString) {
		if (idString == string.Empty) {
			return new short[0];
		}
		
		string[] ids = idString.Split(',');
		short[] idArray = new short[ids.Length];
		for (int i = 0; i < ids.Length; i++) {
			idArray[i] = short.Parse(ids[i]);
		}
		return idArray;
	}
}
