using UnityEngine;

/// <summary>
/// The board: 45 spots, 9 columns by 5 rows, id = row * 9 + column. Depth is taken from y.
/// </summary>
public static class PuzzlePositions {
	
	public static Vector3 GetPuzzlePosition (short id) {
		int column = id % 9;
		int row = id / 9;
		float y = 5f - 3.25f * row;
		return new Vector3(-13f + 3.25f * column, y, y);
	}
}
