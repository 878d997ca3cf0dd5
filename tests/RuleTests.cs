using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules, branches and error paths the game rests on.
public class RuleTests {
	internal static short[] Ids (string ids) {
		return Array.ConvertAll(ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), short.Parse);
	}

	// Replaces the running act's puzzle with these dots and (blocking) obstacles, ready to draw.
	internal static void Board (short[] dots, short[] obstacles) {
		PuzzleManager puzzle = Play.Puzzle;
		CannonController start;
		ArrayList vacant;
		puzzle.RemovePuzzle();
		GameScene.Find<PuzzleBuilder>().CreatePuzzle(dots, obstacles, puzzle.gameObject, puzzle.DotControllerArray, puzzle.ObstacleControllerArray, out start, out vacant);
		GameScene.Find<LineManager>().IsActive = true;
		Play.Stats.ResetPuzzleTimer();
	}

	internal static void Board (string dots, string obstacles) {
		Board(Ids(dots), Ids(obstacles));
	}

	static int[] Spots (string stroke) {
		return Array.ConvertAll(stroke.Split(','), int.Parse);
	}

	static ShowData Row (int acts, int dots, int obstacles, int doubles, string portal, string bomb, string challenge) {
		return new ShowData(9, 0, "Show 1\t" + acts + "\t2\t" + dots + "\t" + obstacles + "\t" + doubles + "\t" + portal + "\t" + bomb + "\t5\t" + challenge + "\ttutorialhand\t2550\t1\t1\t1,2 3,4");
	}

	static string Spread (ActData[] acts, Func<ActData, int> count) {
		return string.Concat(acts.Select(count).OrderBy(c => c));
	}

	// ActCreator: per-act counts one fewer on the first acts, one more on the last, clamped; feature flags by share.
	[Theory]
	[InlineData(4, 4, 0, 0, false, true, "3444", "0000", "0000", 0, 4, 2)]
	[InlineData(5, 2, 1, 1, true, false, "22223", "01112", "01111", 3, 0, 2)]
	[InlineData(6, 5, 3, 0, false, false, "445556", "223334", "000000", 0, 0, 3)]
	[InlineData(8, 8, 3, 2, true, true, "77888888", "22333334", "11222222", 5, 8, 4)]
	public void ActsSpreadTheShow (int acts, int dots, int obstacles, int doubles, bool portal, bool bomb, string dotSpread, string obstacleSpread, string doubleSpread, int portals, int bombs, int stars) {
		ActData[] a = new ActCreator().CreateActs(Row(acts, dots, obstacles, doubles, portal.ToString(), bomb.ToString(), ""));
		Assert.Equal(acts, a.Length);
		Assert.Equal(dotSpread, Spread(a, x => x.NumDots));
		Assert.Equal(obstacleSpread, Spread(a, x => x.NumObstacles));
		Assert.Equal(doubleSpread, Spread(a, x => x.NumDoubleCannons));
		Assert.Equal(portals, a.Count(x => x.HasPortalCannon));
		Assert.Equal(bombs, a.Count(x => x.HasBomb));
		Assert.Equal(stars, a.Count(x => x.HasStarLine));
		Assert.Equal("1,2", a[0].RingPuzzle);
		Assert.Null(a[2].RingPuzzle);
	}

	// ActCreator: from 8 acts every letter of the name goes to an act exactly once, one or two to an act; none before.
	[Theory]
	[InlineData(4)]
	[InlineData(7)]
	[InlineData(8)]
	[InlineData(11)]
	public void LettersOnlyFromEightActs (int acts) {
		for (int n = 0; n < 30; n++) {
			string all = string.Empty;
			foreach (ActData a in new ActCreator().CreateActs(Row(acts, 4, 0, 0, "false", "false", ""))) {
				Assert.True(a.CharlieLetters.Length <= 2 && "charlie".Contains(a.CharlieLetters));
				all += a.CharlieLetters;
			}
			Assert.Equal(acts < 8 ? string.Empty : "acehilr", new string(all.OrderBy(c => c).ToArray()));
		}
	}

	// PuzzleTemplateData: the act's features pick the tag, and a template is valid only with 5 lines of every tag they consult.
	[Theory]
	[InlineData(0, false, "t", "t", false)]
	[InlineData(0, false, "t", "td", true)]
	[InlineData(1, false, "td", "td", false)]
	[InlineData(1, false, "td", "tx", true)]
	[InlineData(1, true, "tx", "tx", false)]
	[InlineData(1, true, "tx", "tp", false)]
	[InlineData(1, true, "tx", "t", true)]
	[InlineData(2, false, "tz", "tz", false)]
	[InlineData(2, false, "tz", "td", false)]
	[InlineData(2, false, "tz", "tp", true)]
	[InlineData(0, true, "tp", "tp", false)]
	[InlineData(0, true, "tp", "tx", true)]
	public void TemplateTagsAndValidity (int doubles, bool portal, string tag, string shortTag, bool valid) {
		ActData act = new ActData(1, 4, 0, (short)doubles, portal, false, false, string.Empty, null);
		PuzzleTemplateData full = new PuzzleTemplateData(), fewer = new PuzzleTemplateData();
		foreach (string t in new string[] { "t", "td", "tp", "tx", "tz" }) {
			for (int i = 0; i < 5; i++) {
				full.AddSolution(t + " " + i + ",9 1 2");
				if (t != shortTag || i > 0) fewer.AddSolution(t + " " + i + ",9 1 2");
			}
		}
		string[] lines = full.GetSolutionStringArray(act);
		Assert.Equal(5, lines.Length);
		Assert.All(lines, l => Assert.StartsWith(tag + " ", l));
		Assert.True(full.IsTemplateValid(act));
		Assert.Equal(valid, fewer.IsTemplateValid(act));
	}

	static short[] Flip (short[] ids, int flip) {
		return Array.ConvertAll(ids, id => {
			int row = id % 100 / 9, column = id % 100 % 9;
			if ((flip & 1) != 0) row = 4 - row;
			if ((flip & 2) != 0) column = 8 - column;
			return (short)(id / 100 * 100 + row * 9 + column);
		});
	}

	// PuzzleLibrary.GetSolution: a line of the act's tag from the difficulty's third (clamped) of a template, dots and
	// obstacles flipped alike, obstacles trimmed to the act's count, hitables added only in Bobo.
	[Theory]
	[InlineData(1, 2, 1, 1, 0, false, "t", 0)]
	[InlineData(1, 2, 2, 0, 1, false, "td", 2)]
	[InlineData(1, 7, 3, 2, 0, true, "tp", 4)]
	[InlineData(3, 1, 3, 9, 2, false, "tz", 4)]
	[InlineData(3, 1, 0, 2, 1, true, "tx", 0)]
	public void LibraryPicksFromTheBand (int season, int show, int difficulty, int obstacles, int doubles, bool portal, string tag, int first) {
		Play.Start(season, show);
		bool bobo = StaticGameInfo.challengeType == ShowDataChallengeType.Bobo;
		string file = ((TextAsset)Resources.Load("solutions" + Mathf.Clamp(GameScene.Find<GameSceneController>().CurrentShowData.NumDots, 4, 6), typeof(TextAsset))).text;
		ActData act = new ActData((short)difficulty, 5, (short)obstacles, (short)doubles, portal, false, false, string.Empty, null);
		for (int n = 0; n < 20; n++) {
			short[] dots, obs;
			GameScene.Find<PuzzleLibrary>().GetSolution(act, out dots, out obs);
			int place = 0, found = 0;
			foreach (string line in file.Split('\n')) {
				string[] f = line.Trim().Split(' ');
				if (f[0] == "NEW") place = 0;
				if (f[0] != tag) continue;
				for (int flip = 0; flip < 4; flip++) {
					if (!Flip(Ids(f[1]), flip).SequenceEqual(dots)) continue;
					found++;
					Assert.InRange(place, first, first + 1);
					short[] plain = Flip(Ids(f[2]), flip), hit = Flip(Ids(f[3]), flip);
					int kept = Math.Min(obstacles, plain.Length);
					Assert.Equal(kept + (bobo ? Math.Min(4, hit.Length) : 0), obs.Length);
					for (int i = 0; i < obs.Length; i++) Assert.Contains(obs[i], i < kept ? plain : hit);
				}
				place++;
			}
			Assert.Equal(1, found);
		}
	}

	// DotController.Connect/LineManager.IsStuck: a dot (or a portal's exit) with no clear line to an open dot is a dead
	// end and its receive scores nothing; never while a bomb is placed and unused.
	[Theory]
	[InlineData("0,2,20", "11", false, "0,2", 2, 0)]
	[InlineData("0,2,20", "11", true, "0,2", -1, 100)]
	[InlineData("0,101,142,44", "43", false, "0,1", 42, 100)]
	[InlineData("0,101,142,44", "", false, "0,1", -1, 200)]
	public void DeadEndScoresNothing (string dots, string obstacles, bool bomb, string stroke, int deadEnd, int score) {
		Play.Start(1, 2);
		Board(dots, obstacles);
		if (bomb) GameScene.Find<BombManager>().SetBomb(PuzzlePositions.GetPuzzlePosition(44));
		GameScene.Draw(Spots(stroke));
		GameScene.Wait(0.5f);
		foreach (DotController d in Play.Puzzle.DotControllerArray) Assert.Equal(d.dotID == deadEnd, d.IsDeadEnd);
		Assert.Equal(score, Play.Stats.GetTotalScore());
	}

	// LineManager: a join blocked by an obstacle or a dot, or back along a pair already joined, is refused with the stop sign.
	[Theory]
	[InlineData("0,2", "1", "0,2", 2, 1)]
	[InlineData("0,2,1", "", "0,2", 2, 1)]
	[InlineData("0,2,20,2,4", "", "0,2,20,2", 2, 3)]
	public void InvalidJoinIsRefused (string dots, string obstacles, string stroke, int target, int connections) {
		Play.Start(1, 2);
		Board(dots, obstacles);
		GameScene.Draw(Spots(stroke));
		Assert.Equal(connections, Play.Puzzle.DotConnectionOrder.Count);
		Vector3 sign = GameScene.Find<StopPopupSignController>().transform.position;
		Assert.True(Vector3.Distance(PuzzlePositions.GetPuzzlePosition((short)target) + new Vector3(0f, 2f, -2f), sign) < 0.01f);
	}

	// LineManager.CheckForIntersections: crossing lines make one ring at the crossing in Ring and OneLife shows, none in
	// a standard or time show.
	[Theory]
	[InlineData(1, 5, true)]
	[InlineData(2, 3, true)]
	[InlineData(1, 2, false)]
	[InlineData(3, 2, false)]
	public void CrossingLinesMakeARing (int season, int show, bool ring) {
		Play.Start(season, show);
		Board("0,20,2,18", "");
		GameScene.Draw(0, 20, 2, 18);
		Assert.Equal(4, Play.Puzzle.DotConnectionOrder.Count);
		Transform manager = GameScene.Find<RingOfFireManager>().transform;
		List<Vector3> rings = new List<Vector3>();
		foreach (PackedSprite p in UnityEngine.Object.FindObjectsOfType(typeof(PackedSprite))) {
			if (p.transform.parent == manager) rings.Add(p.transform.position);
		}
		Assert.Equal(ring ? 1 : 0, rings.Count);
		if (ring) Assert.True(Vector3.Distance(PuzzlePositions.GetPuzzlePosition(10), rings[0]) < 0.01f);
	}

	// CannonController.AddRecieveInstruction: a bomb show adds 2 s to the final cannon's par (1.2 s for 4 dots): 500 under
	// par, 350 under twice par, 200 over, after 100 a dot.
	[Theory]
	[InlineData(1, 2, 2.6f, 400)]
	[InlineData(3, 7, 2.6f, 700)]
	[InlineData(3, 7, 5f, 550)]
	public void FinalCannonRatesParTime (int season, int show, float seconds, int score) {
		Play.Start(season, show);
		Board("0,2,4,6", "");
		GameScene.Draw(0, 2, 4);
		Play.RunUntil(() => Play.Stats.PuzzleTime >= seconds);
		GameScene.Draw(4, 6);
		Assert.True(((DotController)Play.Puzzle.DotControllerArray[3]).IsEndDot);
		Assert.Equal(score, Play.Stats.GetTotalScore());
	}

	// CannonTimerController.GetScore: the share of the show's fuse (6 s, 4 s) left when the waiting cannon fires (over 79
	// Great, else None); a time show lights no fuse.
	[Theory]
	[InlineData(1, 5, 0.8f, 80, 94)]
	[InlineData(3, 10, 0.8f, 0, 79)]
	[InlineData(3, 2, 1.5f, 100, 100)]
	public void FuseRatesTheShot (int season, int show, float wait, int min, int max) {
		Play.Start(season, show);
		int[] solution = Play.Solution();
		GameScene.Draw(solution[0], solution[1]);
		CannonController cannon = ((DotController)Play.Puzzle.DotControllerArray[1]).GetCannonController;
		Assert.True(Play.RunUntil(() => cannon.cannonState == CannonState.WithBall, 10f));
		GameScene.Wait(wait);
		GameScene.Draw(solution[1], solution[2]);
		Assert.InRange(cannon.cannonScore, min, max);
	}

	// ShowData: exact challenge names (others None); None and OneLife round silver and bronze down to hundreds.
	[Theory]
	[InlineData("", ShowDataChallengeType.None, 1900, 1000)]
	[InlineData("onelife", ShowDataChallengeType.OneLife, 1900, 1000)]
	[InlineData("time", ShowDataChallengeType.Time, 1912, 1020)]
	[InlineData("ring", ShowDataChallengeType.Ring, 1912, 1020)]
	[InlineData("bobo", ShowDataChallengeType.Bobo, 1912, 1020)]
	[InlineData("Ring", ShowDataChallengeType.None, 1900, 1000)]
	[InlineData("mini", ShowDataChallengeType.None, 1900, 1000)]
	public void ChallengeAndThresholds (string challenge, ShowDataChallengeType type, int silver, int bronze) {
		ShowData show = Row(5, 4, 3, 1, "false", "false", challenge);
		Assert.Equal(type, show.ChallengeType);
		Assert.Equal(silver, show.PointForSilver);
		Assert.Equal(bronze, show.PointForBronze);
		Assert.Equal(ShowDataRank.Silver, show.GetRank(silver));
		Assert.Equal(ShowDataRank.Bronze, show.GetRank(silver - 1));
		Assert.Equal(ShowDataRank.None, show.GetRank(bronze - 1));
	}

	// ShowData: columns in order; only "true", in any case, is true.
	[Theory]
	[InlineData("TRUE", "false", true, false)]
	[InlineData("yes", "True", false, true)]
	[InlineData("1", "", false, false)]
	public void ShowColumnsParse (string portal, string bomb, bool hasPortal, bool hasBomb) {
		ShowData s = Row(6, 5, 3, 2, portal, bomb, "time");
		Assert.Equal(hasPortal, s.HasPortalCannon);
		Assert.Equal(hasBomb, s.HasBomb);
		Assert.Equal("6 2 5 3 2 5 tutorialhand 2550 1,2|3,4", string.Join(" ", s.NumActs, s.Difficulty, s.NumDots, s.NumObstacles, s.NumDoubleCannons, s.CannonTime, s.TutorialName, s.PointForGold, string.Join("|", s.RingPuzzles)));
	}

	// ShowData: the cannon time reads with a decimal point whatever the device's number format.
	[Fact]
	public void CannonTimeReadsTheSameEverywhere () {
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			Assert.Equal(4.5f, new ShowData(9, 0, "Show 1\t6\t2\t5\t3\t2\tfalse\tfalse\t4.5\t\t\t2550\t1\t1\t").CannonTime);
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	// ShowData: a saved score up to 70000 loads as it is, one above loads as 0.
	[Fact]
	public void SavedScoreLimit () {
		Play.Start(1, 2);
		EncryptedPlayerPrefs.SetString("show_0_0", "1\t70000\t0\t");
		EncryptedPlayerPrefs.SetString("show_0_1", "1\t70001\t1\t");
		ShowDataManager data = GameScene.Find<GameDataManager>().showDataManager;
		data.LoadSeasons();
		Assert.Equal(70000, data.GetShowData(1, 1).Score);
		Assert.Equal(0, data.GetShowData(1, 2).Score);
		Assert.True(data.GetShowData(1, 2).HasAllCharlieLetters);
	}

	// SeasonData.GetOpenFeintID: a leaderboard for seasons 1 to 3 only.
	[Fact]
	public void LeaderboardPerSeason () {
		Play.Start(1, 2);
		ShowDataManager data = GameScene.Find<GameDataManager>().showDataManager;
		for (short s = 1; s <= 3; s++) Assert.Equal("LEADERBOARD_ID_SEASON_" + s, data.GetSeasonData(s).GetOpenFeintID());
		Assert.Equal(string.Empty, new SeasonData("season1", 3).GetOpenFeintID());
	}

	// ShowData.SetNewScore: saved as "completed<tab>score<tab>letters<tab>"; a first result or a lower one is no high
	// score and a lower one keeps the best.
	[Fact]
	public void SaveKeepsTheBest () {
		Play.Start(1, 2);
		ShowDataManager data = GameScene.Find<GameDataManager>().showDataManager;
		ShowData show = data.GetShowData(1, 3);
		GameStatsController stats = Play.Stats;
		bool high;
		foreach (int score in new int[] { 900, 400, 1000 }) {
			stats.InitGameStats();
			stats.AddStars(score);
			show.SetNewScore(stats, out high);
			Assert.Equal(score == 1000, high);
		}
		Assert.Equal("1\t1000\t0\t", EncryptedPlayerPrefs.GetString("show_0_2", string.Empty));
		data.LoadSeasons();
		Assert.Equal(1000, data.GetShowData(1, 3).Score);
		Assert.True(data.GetShowData(1, 3).HasBeenCompleted);
	}
}
