/*
 * Holds the settings of one act as ActCreator produced them; values are fixed at construction and
 * only exposed through read-only properties.
 */
using UnityEngine;

public class ActData
{	
		private short difficulty;
		private short numDots;
		private short numObstacles;
		/// <summary>
		/// Not a constructor parameter, so every act reports 4 hittable obstacles regardless of the
		/// show data.
		/// </summary>
		private short numHitableObstacles = 4;
		private short numDoubleCannons;
	
		private bool hasPortalCannon;
		private bool hasBomb;
		private bool hasStarLine;
	
		/// <summary>
		/// Empty, one letter, or two adjacent letters of the word, depending on the slot this act
		/// got after the shuffle.
		/// </summary>
		private string charlieLetters;
	
		/// <summary>
		/// Null when the show listed fewer ring puzzles than it has acts.
		/// </summary>
		private string ringPuzzle;
	
		public ActData (short difficulty, 
							short numDots, 
							short  numObstacles, 
							short numDoubleCannons, 
							bool hasPortalCannon, 
							bool hasBomb, 
							bool hasStarLine, 
							string  charlieLetters,
							string  ringPuzzle)
		{
				this.difficulty = difficulty;
				this.numDots = numDots;
				this.numObstacles = numObstacles;
				this.numDoubleCannons = numDoubleCannons;
		
				this.hasPortalCannon = hasPortalCannon;
				this.hasBomb = hasBomb;
				this.hasStarLine = hasStarLine;
	
				this.charlieLetters = charlieLetters;
				this.ringPuzzle = ringPuzzle;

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
	
		public short NumHitableObstacles {
				get {
						return numHitableObstacles;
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
	
		public bool HasStarLine {
				get {
						return hasStarLine;
				}
		}
	
		public string CharlieLetters {
				get {
						return charlieLetters;
				}
		}
	
		public string RingPuzzle {
				get {
						return ringPuzzle;
				}
		}
	
}
