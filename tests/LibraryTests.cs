/*
 * Gathers the library's puzzles and the seasons' ring puzzles into one list, then builds each on
 * the board and presses the pointer through its dots in order. Any puzzle that joins too few dots,
 * leaves a dead end or does not finish on an end dot is recorded, and all failures are asserted
 * together at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LibraryTests {
	// Every library line in its four orientations (obstacles blocking, hitables left out) and every ring
	// puzzle of the seasons is drawn with the pointer through to its end dot.
	[Fact]
	public void EveryPuzzleOfTheLibraryIsPlayable () {
		Play.Start(1, 2);
		List<short[][]> puzzles = new List<short[][]>();
		for (int n = 4; n <= 6; n++) {
			foreach (string line in ((TextAsset)Resources.Load("solutions" + n, typeof(TextAsset))).text.Split('\n')) {
				string[] f = line.Trim().Split(' ');
				// Lines with fewer than four space-separated fields are skipped; field 1 holds the
				// dots, field 2 the obstacles.
				if (f.Length < 4) continue;
				short[] d = RuleTests.Ids(f[1]), o = RuleTests.Ids(f[2]);
				puzzles.Add(new short[][] { d, o });
				puzzles.Add(new short[][] { PuzzleFlipper.FlipVertical(d), PuzzleFlipper.FlipVertical(o) });
				puzzles.Add(new short[][] { PuzzleFlipper.FlipHorizontal(d), PuzzleFlipper.FlipHorizontal(o) });
				puzzles.Add(new short[][] { PuzzleFlipper.FlipBothSides(d), PuzzleFlipper.FlipBothSides(o) });
			}
		}
		for (short s = 1; s <= 3; s++) {
			SeasonData season = GameScene.Find<GameDataManager>().showDataManager.GetSeasonData(s);
			for (short i = 0; season.GetShow(i) != null; i++) {
				foreach (string ring in season.GetShow(i).RingPuzzles) {
					// Empty ring entries are skipped, and ring puzzles are built with no
					// obstacles.
					if (ring != string.Empty) puzzles.Add(new short[][] { RuleTests.Ids(ring), new short[0] });
				}
			}
		}
		// Ensures the resources actually loaded, so an empty list cannot pass vacuously.
		Assert.True(puzzles.Count > 720);
		List<string> failed = new List<string>();
		foreach (short[][] p in puzzles) {
			RuleTests.Board(p[0], p[1]);
			for (int i = 0; i < p[0].Length; i++) {
				Input.SetPointer(GameScene.ScreenPoint(p[0][i] % 100), true);
				GameScene.Step();
				// Ids of 100 or more are portals, at spot id % 100; between two in a row the
				// pointer lifts and half a second passes.
				if (p[0][i] >= 100 && i + 1 < p[0].Length && p[0][i + 1] >= 100) {
					Input.SetPointer(GameScene.ScreenPoint(p[0][i] % 100), false);
					GameScene.Wait(0.5f);
				}
			}
			Input.SetPointer(GameScene.ScreenPoint(p[0][p[0].Length - 1] % 100), false);
			GameScene.Step();
			ArrayList dots = Play.Puzzle.DotControllerArray;
			int joined = Play.Puzzle.DotConnectionOrder.Count;
			bool deadEnd = false;
			foreach (DotController d in dots) deadEnd |= d.IsDeadEnd;
			// A pass needs every dot joined, no dead end and the last dot an end dot.
			if (deadEnd || joined != p[0].Length || !((DotController)dots[dots.Count - 1]).IsEndDot) {
				failed.Add(string.Join(",", p[0]) + " | " + string.Join(",", p[1]) + ": " + joined + " joined" + (deadEnd ? ", dead end" : ""));
			}
		}
		Assert.Empty(failed);
	}
}
