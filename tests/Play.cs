using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a show in the scene the example lays out, and plays it with the pointer as a player would.
static class Play {
	public static PuzzleManager Puzzle {
		get { return GameScene.Find<PuzzleManager>(); }
	}

	public static GameStatsController Stats {
		get { return GameScene.Find<GameStatsController>(); }
	}

	// A fresh scene with no saves; its first frame starts the show.
	public static void Start (int season, int show) {
		PlayerPrefs.FilePath = null;
		PlayerPrefs.DeleteAll();
		OpenFeintController.isStarted = false;
		OpenFeintController.lastScores.Clear();
		GameScene.Load(season, show);
		GameScene.Step();
	}

	// The current puzzle's dots in solution order.
	public static int[] Solution () {
		List<int> spots = new List<int>();
		foreach (DotController d in Puzzle.DotControllerArray) spots.Add(d.dotID);
		return spots.ToArray();
	}

	// Draws the current puzzle's solution; after a portal jump it draws on from the linked portal.
	public static void Solve () {
		ArrayList dots = Puzzle.DotControllerArray;
		List<int> stroke = new List<int>();
		for (int i = 0; i < dots.Count; i++) {
			stroke.Add(((DotController)dots[i]).dotID);
			if (((DotController)dots[i]).GetDotType() == DotType.Portal && i + 1 < dots.Count && ((DotController)dots[i + 1]).GetDotType() == DotType.Portal) {
				GameScene.Draw(stroke.ToArray());
				GameScene.Wait(0.5f);
				stroke.Clear();
			}
		}
		GameScene.Draw(stroke.ToArray());
	}

	// Runs frames until the condition holds or the time is up, and tells which.
	public static bool RunUntil (Func<bool> done, float seconds = 30f) {
		for (float t = 0f; t < seconds && !done(); t += Engine.FixedStep) GameScene.Step();
		return done();
	}

	public static bool ShowOver () {
		return GameScene.GameOverText() != string.Empty;
	}
}
