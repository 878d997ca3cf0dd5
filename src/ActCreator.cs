/*
 * Turns one ShowData into an ActData per act. It builds a separate per-act array for each setting
 * and joins them by index. Dot, obstacle and double-cannon counts sit at the show's value, one
 * below or one above it. The portal, bomb and star-line flags are split between true and false by
 * a fraction. Each generated array is passed to a Utilities shuffle before it is returned. The
 * class keeps no state between calls.
 */
using System;
using UnityEngine;

public class ActCreator
{
		/// <summary>
		/// Per-act dot counts are clamped into 2..8, so a show value of 2 keeps 2 in the acts that
		/// would otherwise get 1.
		/// </summary>
		private const short MIN_NUMBER_OF_DOTS = 2;
		private const short MAX_NUMBER_OF_DOTS = 8;
		private const float PCT_SPECIFIC_NUMBERS_OF_DOTS = 0.6f;
	
		private const short MIN_NUMBER_OF_OBSTACLES = 0;
		private const short MAX_NUMBER_OF_OBSTACLES = Int16.MaxValue;
		private const float PCT_SPECIFIC_NUMBERS_OF_OBSTACLES = 0.6f;   
	
		private const short MIN_NUMBER_OF_DOUBLE_CANNONS = 0;
		private const float PCT_SPECIFIC_NUMBERS_OF_DOUBLE_CANNONS = 0.6f;
	
		private const float PCT_PORTALS = 0.6f;
		private const float PCT_BOMBS = 1f;
		private const float PCT_STARLINES = 0.4f;
	
		private const float PCT_CHANCE_ADDING_EXTRA_LETTER = 0.1f;
	
		public ActCreator ()
		{	
		}
	
		public ActData[] CreateActs (ShowData showData)
		{
				ActData[] actDataArray = new ActData[showData.NumActs];
		
				short[] numDotsArray = CreateShortArray (showData.NumActs, showData.NumDots, MIN_NUMBER_OF_DOTS, MAX_NUMBER_OF_DOTS, PCT_SPECIFIC_NUMBERS_OF_DOTS);
				short[] numObstaclesArray = CreateShortArray (showData.NumActs, showData.NumObstacles, MIN_NUMBER_OF_OBSTACLES, MAX_NUMBER_OF_OBSTACLES, PCT_SPECIFIC_NUMBERS_OF_OBSTACLES);
				// The show's own count is passed as the maximum, so acts that would get one extra
				// double cannon are clamped back to the show value.
				short[] numDoubleCannonsArray = CreateShortArray (showData.NumActs, showData.NumDoubleCannons, MIN_NUMBER_OF_DOUBLE_CANNONS, showData.NumDoubleCannons, PCT_SPECIFIC_NUMBERS_OF_DOUBLE_CANNONS);
		
				// A flag is false for every act when the show lacks that feature; star lines have
				// no such switch.
				bool[] hasPortalArray = CreateBoolArray (showData.NumActs, PCT_PORTALS, !showData.HasPortalCannon);		
				bool[] hasBombArray = CreateBoolArray (showData.NumActs, PCT_BOMBS, !showData.HasBomb);
				bool[] hasStarLineArray = CreateBoolArray (showData.NumActs, PCT_STARLINES, false);
		
				string[] charlieLetterArray = CreateCharlieLetterArray (showData.NumActs);
		
				// Ring puzzles are copied by index; acts past the end of RingPuzzles keep null,
				// and puzzles beyond NumActs are dropped.
				string[] ringPuzzleArray = new string[showData.NumActs];
				for (int i = 0; i < showData.RingPuzzles.Length && i < ringPuzzleArray.Length; i++) {
						ringPuzzleArray [i] = showData.RingPuzzles [i];
				}
		
				for (int i = 0; i < actDataArray.Length; i++) {
						actDataArray [i] = new ActData (showData.Difficulty, numDotsArray [i], numObstaclesArray [i],
													numDoubleCannonsArray [i], hasPortalArray [i], hasBombArray [i], hasStarLineArray [i], charlieLetterArray [i], ringPuzzleArray [i]);
				}
		
				return actDataArray;
		}
	
		// Will generate a random array of shorts. The value of the specific number will appear more often
		// PctSpecific is the percentage that the specific number will appear compared to its original part
		private short[] CreateShortArray (short numberOfActs, short numberOfItemsProAct, short minItems, short maxItems, float pctSpcfNumItems)
		{
				short[] itemArray = new short[numberOfActs];
				for (int i = 0; i < itemArray.Length; i++) {
						short item = numberOfItemsProAct;
			
						// Example with 5 acts, show value 4 and pct 0.6: the lower cut is
						// 0.4*0.49=0.196 and the upper cut is 1-0.4*0.51=0.796. Positions 0, 0.2,
						// 0.4, 0.6 and 0.8 then give 3,4,4,4,5 before clamping and the shuffle.
						if (i / (float)itemArray.Length < (1 - pctSpcfNumItems) * 0.49f) {
								item--;
						} else if (i / (float)itemArray.Length > 1 - (1 - pctSpcfNumItems) * 0.51f) {
								item++;
						}
			
						item = (short)Mathf.Clamp (item, minItems, maxItems);
			
						itemArray [i] = item;
				}
		
				Utilities.ShuffleShortArray (itemArray);
				return itemArray;
		}
	
		private bool[] CreateBoolArray (short numberOfActs, float pctSpcfBoolItems, bool onlyFalseArray)
		{
				bool[] itemArray = new bool[numberOfActs];
				if (onlyFalseArray) {
						for (int i = 0; i < itemArray.Length; i++) {
								itemArray [i] = false;
						}	
						return itemArray;
				}
		
				for (int i = 0; i < itemArray.Length; i++) {
						// Leading positions are true while i/n stays below the fraction: 5 acts at
						// 0.6 gives three trues, at 0.4 two, and at 1 all five.
						bool toEnableItem = i / (float)itemArray.Length < pctSpcfBoolItems;
			
						itemArray [i] = toEnableItem;
				}
		
				Utilities.ShuffleBoolArray (itemArray);
				return itemArray;
		}
	
		// Will generate a random array of charlie strings on acts
		// Every Act will get a random letter "C","H","A","R","L","I" or "E"
		private string[] CreateCharlieLetterArray (short numberOfActs)
		{
				// With fewer than 8 acts no letters are handed out; the seven empty strings still
				// cover every index for shows of up to seven acts.
				if (numberOfActs < 8) {
						Debug.Log ("Cannot create charlie letter array. Too few acts");
						return new string[]{ string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
				}
				
				char[] letterChar = new char[]{ 'c', 'h', 'a', 'r', 'l', 'i', 'e' };
		
				string[] lettersArray = new string[numberOfActs];
				for (int i = 0; i < lettersArray.Length; i++) {
						lettersArray [i] = string.Empty;
				}
		
				for (int i = 0; i < letterChar.Length; i++) {
						lettersArray [i] += letterChar [i].ToString ();
			
						// Chance to add random letter next to the current
						if (i + 1 < letterChar.Length && UnityEngine.Random.Range (0f, 1f) <= PCT_CHANCE_ADDING_EXTRA_LETTER) {
								lettersArray [i] += letterChar [i + 1].ToString ();
								i++;
						}
				}
		
				Utilities.ShuffleStringArray (lettersArray);
				return lettersArray;
		}
}
