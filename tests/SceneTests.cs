using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One short test for each thing the game does, through the scene as the example lays it out.
public class SceneTests {
	// Starts the show, spreads its acts anew and builds each act in turn, as the show's start does.
	static IEnumerable<ActData> Acts (int season, int show) {
		Play.Start(season, show);
		ActManager acts = GameScene.Find<ActManager>();
		acts.CreateActs(GameScene.Find<GameSceneController>().CurrentShowData);
		for (ActData act; (act = acts.GetNextAct()) != null; ) {
			Play.Puzzle.InitPuzzle(act);
			Play.Puzzle.ActivatePuzzle();
			yield return act;
		}
	}

	static ShowData Load (int season, int show) {
		GameScene.Load(season, show);
		GameScene.Step();
		return GameScene.Find<GameSceneController>().CurrentShowData;
	}

	static int Flip (int id, int flip) {
		return ((flip & 1) > 0 ? 4 - id / 9 : id / 9) * 9 + ((flip & 2) > 0 ? 8 - id % 9 : id % 9);
	}

	static IEnumerable<ShootLineController> Shown (LineManager lines) {
		return lines.GetComponentsInChildren<ShootLineController>().Where(s => s.GetComponent<LineRenderer>().enabled);
	}

	// Seasons load with their shows and saved progress; ranks by the thresholds; season counts and totals.
	[Fact]
	public void SeasonsLoadWithTheirProgressQueries () {
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("show_0_1", "1\t2200\t1\t");
		PlayerPrefs.SetString("show_0_2", "1\t2200\t0\t");
		PlayerPrefs.SetString("show_0_3", "1\t2200\t0\t");
		Load(1, 2);
		ShowDataManager showDataManager = GameScene.Find<GameDataManager>().showDataManager;
		Assert.NotNull(showDataManager.GetSeasonData(3).GetShow(10));
		Assert.Null(showDataManager.GetSeasonData(3).GetShow(11));
		SeasonData season = showDataManager.GetSeasonData(1);
		Assert.Equal(3, season.NumSeasonComplete());
		Assert.False(season.IsSeasonComplete());
		Assert.Equal(2, season.NumSeasonGoldLetter());
		Assert.Equal(4400, season.GetSeasonScore());
		ShowData show = showDataManager.GetShowData(1, 2);
		Assert.Equal(new int[] { 2200, 1600, 800 }, new int[] { show.PointForGold, show.PointForSilver, show.PointForBronze });
		ShowDataRank[] ranks = { ShowDataRank.Gold, ShowDataRank.Silver, ShowDataRank.Silver, ShowDataRank.Bronze, ShowDataRank.Bronze, ShowDataRank.None };
		Assert.Equal(ranks, new float[] { 2200, 2199, 1600, 1599, 800, 799 }.Select(show.GetRank));
	}

	// A show's result is saved and read back on the next load; a better second result is a high score; over 70000 reads 0.
	[Fact]
	public void AShowsResultIsSavedAndReadBack () {
		Play.Start(1, 2);
		Play.Puzzle.EndPuzzle();
		Assert.True(Play.RunUntil(Play.ShowOver));
		ShowData show = Load(1, 2);
		Assert.True(show.HasBeenCompleted);
		Play.Solve();
		int score = Play.Stats.GetTotalScore();
		bool isHighScore;
		show.SetNewScore(Play.Stats, out isHighScore);
		Assert.True(isHighScore);
		Assert.Equal(score, Load(1, 2).Score);
		Play.Stats.AddStars(70001);
		Play.Puzzle.EndPuzzle();
		Assert.True(Play.RunUntil(Play.ShowOver));
		Assert.Equal(0, Load(1, 2).Score);
	}

	// Season totals reported to OpenFeint, Reset wipes the saves, every show completed on demand, OpenFeint off by "op_enabled".
	[Fact]
	public void GameDataIsResetCompletedAndReported () {
		Play.Start(1, 2);
		Assert.True(OpenFeintController.isStarted);
		int total = 0;
		for (int show = 2; show <= 3; show++) {
			if (show > 2) Load(1, show);
			Play.Solve();
			total += Play.Stats.GetTotalScore();
			Play.Puzzle.EndPuzzle();
			Assert.True(Play.RunUntil(Play.ShowOver));
			Assert.Equal(total, OpenFeintController.lastScores["LEADERBOARD_ID_SEASON_1"]);
		}
		GameScene.Find<GameDataManager>().Reset();
		Load(1, 2);
		GameDataManager data = GameScene.Find<GameDataManager>();
		Assert.Equal(0, data.showDataManager.GetSeasonData(1).NumSeasonComplete());
		Assert.Equal(0, data.showDataManager.GetSeasonData(1).GetSeasonScore());
		data.CompleteAllShows();
		for (short s = 1; s <= 3; s++) Assert.True(data.showDataManager.GetSeasonData(s).IsSeasonComplete());
		PlayerPrefs.SetString("op_enabled", "false");
		OpenFeintController.isStarted = false;
		Load(1, 2);
		Assert.False(OpenFeintController.isStarted);
	}

	// A show is spread over its acts by its row (season 3 show 11: 8 acts, 6 dots, 4 obstacles, 2 doubles, portals).
	[Fact]
	public void AShowIsSpreadOverItsActs () {
		Play.Start(3, 11);
		ActManager actManager = GameScene.Find<ActManager>();
		Assert.Equal(8, actManager.NumActs());
		Assert.Equal(1, actManager.CurActNumber());
		actManager.CreateActs(GameScene.Find<GameSceneController>().CurrentShowData);
		List<ActData> acts = new List<ActData>();
		for (ActData a; (a = actManager.GetNextAct()) != null; ) acts.Add(a);
		Assert.Equal(8, acts.Count);
		Assert.Equal(new short[] { 5, 5, 6, 6, 6, 6, 6, 7 }, acts.Select(a => a.NumDots).OrderBy(n => n));
		Assert.Equal(new short[] { 3, 3, 4, 4, 4, 4, 4, 5 }, acts.Select(a => a.NumObstacles).OrderBy(n => n));
		Assert.Equal(new short[] { 1, 1, 2, 2, 2, 2, 2, 2 }, acts.Select(a => a.NumDoubleCannons).OrderBy(n => n));
		Assert.Equal(5, acts.Count(a => a.HasPortalCannon));
		Assert.DoesNotContain(acts, a => a.HasBomb || !string.IsNullOrEmpty(a.RingPuzzle) || a.Difficulty != 3);
		Assert.Equal("acehilr", string.Concat(acts.SelectMany(a => a.CharlieLetters).OrderBy(c => c)));
	}

	// An act's puzzle is a library solution of the act's tag and difficulty band, flipped, obstacles trimmed (Bobo: hitables kept as animals), and it plays.
	[Fact]
	public void AnActsPuzzleComesFromTheLibrary () {
		foreach (int[] s in new int[][] { new int[] { 3, 7 }, new int[] { 2, 4 }, new int[] { 3, 11 } }) {
			foreach (ActData act in Acts(s[0], s[1])) {
				bool bobo = StaticGameInfo.challengeType == ShowDataChallengeType.Bobo;
				string tag = act.NumDoubleCannons > 1 ? "tz" : act.NumDoubleCannons > 0 ? (act.HasPortalCannon ? "tx" : "td") : act.HasPortalCannon ? "tp" : "t";
				int[] dots = Play.Solution();
				ObstacleController[] obstacles = Play.Puzzle.ObstacleControllerArray.Cast<ObstacleController>().ToArray();
				int[] board = obstacles.Select(o => GameScene.Spot(o.transform.position)).ToArray();
				string library = ((TextAsset)Resources.Load("solutions" + Math.Clamp((int)GameScene.Find<GameSceneController>().CurrentShowData.NumDots, 4, 6), typeof(TextAsset))).text;
				int n = 0;
				bool found = false;
				foreach (string line in library.Split('\n')) {
					string[] f = line.Trim().Split(' ');
					if (line.Contains("NEW TEMPLATE")) n = 0;
					if (f[0] != tag || n++ / 2 + 1 != act.Difficulty) continue;
					for (int flip = 0; flip < 4; flip++) {
						Func<string, int[]> ids = t => t == "" ? new int[0] : t.Split(',').Select(x => Flip(int.Parse(x) % 100, flip)).ToArray();
						int[] obs = ids(f[2]), hit = ids(f[3]);
						found |= ids(f[1]).SequenceEqual(dots) && board.Count(obs.Contains) == Math.Min(obs.Length, act.NumObstacles)
							&& board.Count(hit.Contains) == (bobo ? Math.Min(hit.Length, 4) : 0) && board.All(b => obs.Contains(b) || hit.Contains(b));
					}
				}
				Assert.True(found, tag + " " + string.Join(",", dots) + " / " + string.Join(",", board));
				Assert.All(obstacles, o => Assert.Equal(LayerMask.NameToLayer(bobo ? "PointElement" : "Obstacle"), o.gameObject.layer));
			}
			Play.Solve();
			Assert.True(Play.Puzzle.DotControllerArray.Cast<DotController>().Last().IsEndDot);
		}
	}

	// The board is built from the pools (a double's id twice, portals), obstacles, the rest vacant; a ring act from its string; a tutorial show's puzzle first.
	[Fact]
	public void TheBoardIsBuilt () {
		Acts(2, 4).First(a => a.HasPortalCannon && a.NumDoubleCannons > 0);
		ArrayList built = Play.Puzzle.DotControllerArray;
		int[] dots = Play.Solution();
		List<int> free = Enumerable.Range(0, 45).ToList();
		foreach (DotController d in built) {
			Assert.Same(GameScene.Find<DotPoolController>().transform, d.transform.parent);
			Assert.Equal(PuzzlePositions.GetPuzzlePosition(d.dotID), d.transform.position);
			Assert.Equal(d.GetDotType() == DotType.MultipleHit ? 2 : 1, dots.Count(x => x == d.dotID));
			free.Remove(d.dotID);
		}
		Assert.Equal(dots.Distinct().Count(), built.Cast<object>().Distinct().Count());
		Assert.Equal(2, built.Cast<DotController>().Count(d => d.GetDotType() == DotType.Portal));
		Assert.Contains(built.Cast<DotController>(), d => d.GetDotType() == DotType.MultipleHit);
		foreach (ObstacleController o in Play.Puzzle.ObstacleControllerArray) {
			Assert.Equal(6f, o.transform.position.z);
			free.Remove(GameScene.Spot(o.transform.position));
		}
		Assert.Equal(free, Play.Puzzle.VacantPositionsArray.Cast<short>().Select(x => (int)x));
		Play.Start(1, 5);
		Assert.Equal(GameScene.Find<GameSceneController>().CurrentShowData.RingPuzzles[0], string.Join(",", Play.Solution()));
		Assert.Empty(Play.Puzzle.ObstacleControllerArray);
		Play.Start(1, 1);
		Assert.True(StaticGameInfo.IsTutorial);
		string tutorial = ((TextAsset)Resources.Load(GameScene.Find<GameSceneController>().CurrentShowData.TutorialName, typeof(TextAsset))).text;
		Assert.Equal(tutorial.Split('\t')[0], string.Join(",", Play.Solution()));
	}

	// A press on a dot that isn't active draws nothing; a valid join connects; an already joined target shows the stop sign and the fail line and drops the segment; releasing drops the open segment; crossings make rings in a ring show.
	[Fact]
	public void DrawingLines () {
		Acts(1, 3).First(a => a.NumDoubleCannons > 0);
		int[] sol = Play.Solution();
		int k = Array.FindIndex(sol, d => sol.Count(x => x == d) > 1);
		ArrayList order = Play.Puzzle.DotConnectionOrder;
		LineManager lines = GameScene.Find<LineManager>();
		Transform sign = GameScene.Find<StopPopupSignController>().transform;
		GameScene.Draw(sol[2], sol[1]);
		Assert.Single(order);
		Assert.Empty(Shown(lines));
		GameScene.Draw(sol.Take(k + 2).ToArray());
		Assert.Equal(k + 2, order.Count);
		Assert.Equal(k + 1, Shown(lines).Count());
		DotController from = (DotController)order[k + 1], joined = (DotController)order[k];
		GameScene.Draw(from.dotID, joined.dotID);
		Assert.Equal(k + 2, order.Count);
		Assert.True(from.IsActive && !lines.IsMoving);
		Assert.Equal(joined.transform.position + new Vector3(0f, 2f, -2f), sign.position);
		Assert.Contains(Shown(lines), s => s.StartPoint == from.transform.position + Vector3.forward && s.EndPoint == joined.transform.position);
		GameScene.Wait(0.5f);
		Assert.Equal(k + 1, Shown(lines).Count());
		GameScene.Draw(from.dotID, (short)Play.Puzzle.VacantPositionsArray[0]);
		Assert.Equal(k + 1, Shown(lines).Count());
		Assert.True(from.IsActive && !lines.IsMoving);
		Assert.NotEqual(joined.transform.position + new Vector3(0f, 2f, -2f), sign.position);
		Play.Start(1, 5);
		Play.Solve();
		PackedSprite[] rings = GameScene.Find<RingOfFireManager>().GetComponentsInChildren<PackedSprite>();
		Assert.Single(rings);
		Assert.True(Vector3.Distance(new Vector3(1.0833f, 1.75f, 1.75f), rings[0].transform.position) < 0.01f);
	}

	// A double stays open after its first pass, portals link, the last dot ends the line; a dot with no way on is a dead end.
	[Fact]
	public void ConnectionRules () {
		Acts(2, 4).First(a => a.HasPortalCannon && a.NumDoubleCannons > 0);
		ArrayList dots = Play.Puzzle.DotControllerArray;
		for (int i = 1; i < dots.Count; i++) {
			DotController a = (DotController)dots[i - 1], b = (DotController)dots[i];
			if (a.GetDotType() == DotType.Portal && b.GetDotType() == DotType.Portal) {
				Assert.True(GameScene.Find<PortalShootLineController>().GetComponent<LineRenderer>().enabled);
				Assert.False(b.IsActive);
				GameScene.Wait(0.5f);
				Assert.True(b.IsActive);
			} else {
				GameScene.Draw(a.dotID, b.dotID);
			}
			Assert.Equal(a.GetDotType() == DotType.MultipleHit && dots.IndexOf(a) == i - 1 ? DotState.Open : DotState.Locked, a.dotState);
		}
		Assert.True(((DotController)dots[dots.Count - 1]).IsEndDot);
		Assert.False(GameScene.Find<LineManager>().IsActive);
		Play.Start(3, 4);
		GameScene.Draw(13, 28, 32, 10, 39);
		DotController last = (DotController)Play.Puzzle.DotConnectionOrder[4];
		Assert.Equal(39, last.dotID);
		Assert.True(last.IsDeadEnd);
	}
}
