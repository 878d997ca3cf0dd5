/*
 * Each typed wrapper hands its array to the one generic loop below; arrays shorter than two
 * elements come back unchanged.
 */
using UnityEngine;

/// <summary>
/// In-place Fisher-Yates shuffles, as PuzzleLibrary.ShuffleArray does.
/// </summary>
public static class Utilities {
	
	public static void ShuffleShortArray (short[] array) {
		Shuffle(array);
	}
	
	public static void ShuffleBoolArray (bool[] array) {
		Shuffle(array);
	}
	
	public static void ShuffleStringArray (string[] array) {
		Shuffle(array);
	}
	
	private static void Shuffle<T> (T[] array) {
		for (int i = array.Length - 1; i > 0; i--) {
			// Random.Range's int form excludes its top, so i + 1 lets element i stay where it is.
			int j = Random.Range(0, i + 1);
			T tempVal = array[j];
			array[j] = array[i];
			array[i] = tempVal;
		}
	}
}
