using UnityEngine;

/// <summary>
/// In-place Fisher-Yates shuffles, as PuzzleLibrary.ShuffleArray does.
/// </summary>
public static class Utilities {
	
	public static void ShuffleShortArray (short[] array) {
		for (int i = array.Length - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			short tempVal = array[j];
			array[j] = array[i];
			array[i] = tempVal;
		}
	}
	
	public static void ShuffleBoolArray (bool[] array) {
		for (int i = array.Length - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			bool tempVal = array[j];
			array[j] = array[i];
			array[i] = tempVal;
		}
	}
	
	public static void ShuffleStringArray (string[] array) {
		for (int i = array.Length - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			string tempVal = array[j];
			array[j] = array[i];
			array[i] = tempVal;
		}
	}
}
