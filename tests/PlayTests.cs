using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// One short test for each thing the game does in play, played through the scene as the example lays it out.
public class PlayTests {
	static LineManager Lines {
		get { return GameScene.Find<LineManager>(); }
	}

	static T[] All<T> () where T : UnityEngine.Object {
		return (T[])UnityEngine.Object.FindObjectsOfType(typeof(T));
	}

	static Vector3 At (int spot) {
		return PuzzlePositions.GetPuzzlePosition((short)spot);
	}

	static DotController Dot (int i) {
		return (DotController)Play.Puzzle.DotControllerArray[i];
	}

	// Runs until that act is up and takes lines.
	static void Act (int act) {
		Assert.True(Play.RunUntil(() => Lines.IsActive && Play.Puzzle.CurrentPuzzleNumber == act, 15f));
	}

	static void Watch (Action each, Action play) {
		GameScene.AfterFrame = each;
		try {
			play();
		} finally {
			GameScene.AfterFrame = null;
		}
	}

	static List<Vector3> Track (Transform t, Action play) {
		List<Vector3> track = new List<Vector3>();
		Watch(() => track.Add(t.position), play);
		return track;
	}

	// Whether the track comes within r (in x-y) of each point in turn.
	static bool Passes (List<Vector3> track, Vector3[] points, float r) {
		int i = 0;
		foreach (Vector3 p in track) {
			if (i < points.Length && (p.x - points[i].x) * (p.x - points[i].x) + (p.y - points[i].y) * (p.y - points[i].y) < r * r) i++;
		}
		return i == points.Length;
	}

	static bool Clear (DotController a, DotController b) {
		Vector3 p = a.transform.position, q = b.transform.position;
		foreach (RaycastHit h in Physics.RaycastAll(p, q - p, Vector3.Distance(p, q), 3 << 8)) {
			if (h.collider.gameObject != a.gameObject && h.collider.gameObject != b.gameObject) return false;
		}
		return true;
	}

	// A line on from the given dots into a dead end (a dot with no clear line to a dot still open), or null.
	static List<int> DeadEnd (List<DotController> line, List<DotController> open) {
		foreach (DotController d in open) {
			List<DotController> rest = open.FindAll(e => e != d), next = new List<DotController>(line) { d };
			if (rest.Count == 0 || !Clear(line[line.Count - 1], d)) continue;
			if (!rest.Exists(e => Clear(d, e))) return next.ConvertAll(e => (int)e.dotID);
			List<int> found = DeadEnd(next, rest);
			if (found != null) return found;
		}
		return null;
	}

	static void Drag (Vector3 from, Vector3 to) {
		Input.SetPointer(Camera.main.WorldToScreenPoint(from), true);
		GameScene.Step(3);
		Input.SetPointer(Camera.main.WorldToScreenPoint(to), true);
		GameScene.Step(3);
		Input.SetPointer(Camera.main.WorldToScreenPoint(to), false);
		GameScene.Step();
	}

	// The circle closed over that spot (lifted 2.5).
	static void ClosedOn (CircleTransitionController circle, int spot) {
		Assert.True(Play.RunUntil(() => circle.circlePlane.transform.localScale.x == 0f, 4f));
		Assert.Equal(At(spot).x, circle.transform.position.x, 3);
		Assert.Equal(At(spot).y + 2.5f, circle.transform.position.y, 3);
	}

	// The cannons fire the performer to each dot in turn; the final cannon rates the act by par time, the cupcake takes the hit, the points pop up.
	[Fact]
	public void CannonsFireThePerformerAlongThePathAndRateTheAct () {
		Play.Start(1, 2);
		int[] path = Play.Solution();
		CupcakeController cake = GameScene.Find<CupcakeController>();
		List<Vector3> track = Track(GameScene.Find<CannonBallController>().transform, () => {
			Play.Solve();
			Assert.True(Play.RunUntil(() => cake.CharlieCake.renderer.enabled, 10f));
		});
		Assert.True(Passes(track, Array.ConvertAll(path[1..], s => At(s) + new Vector3(0f, 0.6f, 0f)), 1.05f));
		Assert.Equal(100 * (path.Length - 2) + 500, Play.Stats.GetTotalScore());
		Assert.Contains(All<PopupPointController>(), p => p.GetComponentInChildren<TextMesh>().text == "500\nAmazing");
		Assert.Equal(Dot(path.Length - 1).GetCannonController.cannonMeshes.transform, cake.transform.parent);
		Assert.Equal("red", cake.Cake.CurAnim);
		Assert.Equal("charlie", cake.CharlieCake.CurAnim);
		for (int act = 2; act <= 4; act++) {
			Act(act);
			int n = Play.Puzzle.DotControllerArray.Count, score = Play.Stats.GetTotalScore();
			if (act < 4) {
				GameScene.Wait(((n - 4) * 0.6f + 1.2f) * (act == 2 ? 1.25f : 2.2f));
			} else {
				Assert.True(Play.RunUntil(() => Play.Stats.PuzzleMistakes == 1, 10f));
				Act(4);
			}
			Play.Solve();
			Assert.Equal(100 * (n - 2) + (act == 2 ? 350 : act == 3 ? 200 : 100), Play.Stats.GetTotalScore() - score);
		}
		// Between plain dots the performer flies from one unit past the dot it leaves to one unit short of the next.
		Act(5);
		RuleTests.Board("0,2,38,40", "");
		Dot(0).GetCannonController.InvokeStartCannon();
		GameScene.Draw(0, 2);
		Assert.True(Play.RunUntil(() => Dot(1).GetCannonController.cannonState == CannonState.WithBall, 5f));
		track = Track(GameScene.Find<CannonBallController>().transform, () => {
			GameScene.Draw(2, 38);
			Assert.True(Play.RunUntil(() => Dot(2).GetCannonController.cannonState == CannonState.WithBall, 5f));
		});
		float nearest = float.MaxValue;
		foreach (Vector3 p in track) nearest = Math.Min(nearest, Vector3.Distance(p, At(2) + new Vector3(0f, 0.6f, -0.8f)));
		Assert.Equal(1f, nearest, 3);
	}

	// A cannon left holding the performer blows up when its fuse runs out, a mistake; the sooner a cannon fires, the higher its shot is rated.
	[Fact]
	public void FuseBlowsUpAWaitingCannonAndRatesTheShots () {
		Play.Start(2, 1);
		int[] path = Play.Solution();
		CannonController second = Dot(1).GetCannonController, third = Dot(2).GetCannonController;
		GameScene.Draw(path[0], path[1]);
		Assert.True(Play.RunUntil(() => second.cannonState == CannonState.WithBall, 5f));
		GameScene.Wait(4.5f);
		Assert.Equal(0, Play.Stats.PuzzleMistakes);
		Assert.True(Play.RunUntil(() => Play.Stats.PuzzleMistakes == 1, 1f));
		Assert.False(second.gameObject.activeSelf);
		Assert.Equal("TimesUp", GameScene.Find<PopupMessageController>().GetComponent<PackedSprite>().CurAnim);
		Act(1);
		GameScene.Draw(path[0], path[1]);
		Assert.True(Play.RunUntil(() => second.cannonState == CannonState.WithBall, 5f));
		GameScene.Wait(2.5f);
		GameScene.Draw(path[1], path[2]);
		Assert.InRange(second.cannonScore, 40, 50);
		Assert.True(Play.RunUntil(() => third.cannonState == CannonState.WithBall, 5f));
		GameScene.Draw(path[2], path[3]);
		Assert.InRange(third.cannonScore, 95, 100);
		Assert.Equal(1, Play.Stats.PuzzleMistakes);
		// A double dot's second shot, queued before the performer is back, burns no fuse, whatever the cannon before it waited.
		GameScene.Draw(path[3..]);
		Act(2);
		RuleTests.Board("0,2,20,22,2,4", "");
		Dot(0).GetCannonController.InvokeStartCannon();
		GameScene.Draw(0, 2);
		Assert.True(Play.RunUntil(() => Dot(1).GetCannonController.cannonState == CannonState.WithBall, 5f));
		GameScene.Draw(2, 20);
		Assert.True(Play.RunUntil(() => Dot(2).GetCannonController.cannonState == CannonState.WithBall, 5f));
		GameScene.Wait(2f);
		GameScene.Draw(20, 22, 2, 4);
		Assert.True(Play.RunUntil(() => Dot(5).GetCannonController.cannonState == CannonState.WithBall, 5f));
		Assert.Equal(100, Dot(1).GetCannonController.cannonScore);
	}

	// EndPuzzle ends the show at any moment of the performer's first shot; a mistake brings the same puzzle back, each solved act brings the next, the last ends the show with the score saved and shown, a new best told as such; a OneLife show ends unsaved on its first mistake.
	[Fact]
	public void ShowRunsActByActToTheGameOverScreen () {
		int[] first;
		for (int k = 0; k < 12; k++) {
			Play.Start(1, 2);
			first = Play.Solution();
			GameScene.Draw(first[0], first[1]);
			GameScene.Step(k);
			Play.Puzzle.EndPuzzle();
			Assert.True(Play.RunUntil(Play.ShowOver, 5f));
			GameScene.Wait(6f);
			Assert.StartsWith("Show complete: score 100,", GameScene.GameOverText());
			Assert.Equal(100, GameScene.Find<ShowDataManager>().GetShowData(1, 2).Score);
		}

		GameScene.Load(1, 2);
		GameScene.Step();
		first = Play.Solution();
		Assert.True(Play.RunUntil(() => Play.Stats.PuzzleMistakes == 1, 10f));
		Act(1);
		GameScene.Wait(1f);
		Assert.Equal(first, Play.Solution());
		Assert.Equal(1, Play.Stats.PuzzleMistakes);
		for (int act = 1; act <= 5; act++) {
			Act(act);
			Play.Solve();
		}
		Assert.True(Play.RunUntil(Play.ShowOver, 10f));
		int score = Play.Stats.GetTotalScore();
		ShowData show = GameScene.Find<ShowDataManager>().GetShowData(1, 2);
		Assert.Equal(score, show.Score);
		Assert.Equal("New high score: score " + score + ", rank " + show.GetRank(score), GameScene.GameOverText());
		GameScene.Load(1, 2);
		GameScene.Step();
		Play.Puzzle.EndPuzzle();
		Assert.True(Play.RunUntil(Play.ShowOver, 5f));
		Assert.StartsWith("Show complete: score 0,", GameScene.GameOverText());

		Play.Start(2, 3);
		first = Play.Solution();
		GameScene.Draw(first[0], first[1]);
		Assert.True(Play.RunUntil(Play.ShowOver, 15f));
		Assert.Equal(1, Play.Puzzle.CurrentPuzzleNumber);
		Assert.Equal("Show not complete: score 100, rank None", GameScene.GameOverText());
		Assert.Equal(0, GameScene.Find<ShowDataManager>().GetShowData(2, 3).Score);
	}

	// The solution button ends the show, even with a retry pending: the solution's lines are drawn on a board cleared of the player's (however many), the curtain closes and the game-over screen shows; no fuse, mistake, retry or act follows.
	[Fact]
	public void ShowSolutionDrawsTheLinesAndEndsTheShow () {
		Play.Start(3, 5);
		int act = 1;
		for (Act(act); Play.Puzzle.DotControllerArray.Count < 8; Act(++act)) Play.Solve();
		int[] path = Play.Solution();
		int score = Play.Stats.GetTotalScore();
		GameScene.Draw(path[..^1]);
		Assert.True(Play.RunUntil(() => Play.Stats.PuzzleMistakes == 1, 15f));
		Play.Puzzle.ShowSolution();
		Assert.True(Play.RunUntil(Play.ShowOver, 10f));
		CurtainManager curtain = GameScene.Find<CurtainManager>();
		Assert.True(Play.RunUntil(() => curtain.transform.localPosition == curtain.closedPosition, 1f));
		GameScene.Wait(10f);
		ShootLineController[] shown = Array.FindAll(All<ShootLineController>(), l => l.GetComponent<LineRenderer>().enabled);
		Assert.Equal(path.Length - 1, shown.Length);
		for (int i = 1; i < path.Length; i++) {
			Assert.Contains(shown, l => l.StartPoint == At(path[i - 1]) && l.EndPoint == At(path[i]));
		}
		Assert.Equal(1, Play.Stats.PuzzleMistakes);
		Assert.Equal(act, Play.Puzzle.CurrentPuzzleNumber);
		Assert.StartsWith("Show not complete: score " + score + ",", GameScene.GameOverText());
		Assert.Equal(0, GameScene.Find<ShowDataManager>().GetShowData(3, 5).Score);
	}

	// Bobo punches the animals on his path, collects the stars and, over the show, all of CHARLIE; the dragged bomb blows an animal away, flying into it is a mistake.
	[Fact]
	public void BoboPunchesAnimalsCollectsStarsAndLettersAndMeetsTheBomb () {
		Play.Start(3, 7);
		BombManager bomb = GameScene.Find<BombManager>();
		CupcakeController cake = GameScene.Find<CupcakeController>();
		int gone = LayerMask.NameToLayer("Ignore Raycast");
		for (int act = 1; act <= 8; act++) {
			Act(act);
			ArrayList dots = Play.Puzzle.DotControllerArray;
			foreach (CharlieLetterController l in All<CharlieLetterController>()) {
				Assert.True(CharlieLetterManager.DistanceToPath(l.transform.position, dots) < 0.1f);
			}
			if (act == 1) {
				bomb.SetBomb((Dot(0).transform.position + Dot(1).transform.position) / 2f);
				Play.Solve();
				Assert.True(Play.RunUntil(() => Play.Stats.PuzzleMistakes == 1, 5f));
				Act(1);
				ObstacleController animal = (ObstacleController)Play.Puzzle.ObstacleControllerArray[0];
				Drag(bomb.curBombController.transform.position, animal.transform.position);
				Assert.Equal(gone, animal.gameObject.layer);
				Assert.False(bomb.IsBombActive);
			}
			int score = Play.Stats.GetTotalScore(), stars = All<StarPointController>().Length;
			Play.Solve();
			Assert.True(Play.RunUntil(() => cake.CharlieCake.renderer.enabled, 10f));
			Assert.Equal(100 * (dots.Count - 2) + (act == 1 ? 100 : 500) + 50 * stars, Play.Stats.GetTotalScore() - score);
			foreach (ObstacleController o in Play.Puzzle.ObstacleControllerArray) {
				if (CharlieLetterManager.DistanceToPath(o.transform.position, dots) < 0.1f) Assert.Equal(gone, o.gameObject.layer);
			}
		}
		Assert.True(Play.Stats.HasAllLetters());
	}

	// A tutorial show starts with its tutorial puzzle and the hand moving along it, scores nothing (nor do its stars, nor its letter for the show's CHARLIE), then the acts follow.
	[Fact]
	public void TutorialComesFirstWithTheHandThenTheActs () {
		Play.Start(1, 1);
		Assert.True(StaticGameInfo.IsTutorial);
		int[] path = Play.Solution();
		Assert.Equal(Array.ConvertAll(StaticGameInfo.curTutorialData.Puzzle, s => (int)s), path);
		TutorialHandController hand = GameScene.Find<TutorialHandController>();
		List<Vector3> track = Track(hand.transform, () => GameScene.Wait(3f));
		Assert.True(hand.renderer.enabled);
		Assert.True(Passes(track, Array.ConvertAll(path, At), 0.01f));
		Play.Solve();
		Assert.False(hand.renderer.enabled);
		Act(1);
		Assert.False(StaticGameInfo.IsTutorial);
		Assert.Equal(0, Play.Stats.GetTotalScore());

		Play.Start(1, 7);
		Play.Solve();
		Act(1);
		Assert.Equal(0, Play.Stats.GetTotalScore());
		for (int act = 1; act <= 8; act++) {
			Act(act);
			foreach (CharlieLetterController l in All<CharlieLetterController>()) {
				if (l.GetComponent<TextMesh>().text == "c") l.gameObject.SetActiveRecursively(false);
			}
			Play.Solve();
		}
		Assert.True(Play.RunUntil(Play.ShowOver, 15f));
		Assert.False(GameScene.Find<ShowDataManager>().GetShowData(1, 7).HasAllCharlieLetters);
	}

	// The dead-end sign shows on a dead end and takes the hit, the circle closes on the dead end or the end dot and opens again, the cake splats.
	[Fact]
	public void DeadEndSignCircleTransitionAndCakeSplat () {
		Play.Start(3, 1);
		CircleTransitionController circle = GameScene.Find<CircleTransitionController>();
		GameScene.Wait(1f);
		Vector3 parked = circle.transform.position;
		List<int> line = null;
		int act = 0;
		while (line == null) {
			Act(++act);
			List<DotController> dots = new List<DotController>();
			foreach (DotController d in Play.Puzzle.DotControllerArray) dots.Add(d);
			line = DeadEnd(dots.GetRange(0, 1), dots.GetRange(1, dots.Count - 1));
			if (line == null) Play.Solve();
		}
		DeadEndSignController sign = GameScene.Find<DeadEndSignController>();
		PackedSprite signSprite = sign.GetComponent<PackedSprite>();
		GameScene.Draw(line.ToArray());
		Assert.True(Play.RunUntil(() => Play.Stats.PuzzleMistakes == 1, 5f));
		Assert.True(sign.renderer.enabled);
		Assert.Equal("charlie", signSprite.CurAnim);
		Assert.Equal(Array.Find(All<DotController>(), d => d.dotID == line[line.Count - 1]).GetCannonController.cannonMeshes.transform, sign.transform.parent);
		ClosedOn(circle, line[line.Count - 1]);
		Act(act);
		Assert.False(sign.renderer.enabled);
		Assert.Equal("none", signSprite.CurAnim);
		int[] path = Play.Solution();
		PackedSprite splat = GameScene.Find<CupcakeController>().splatController.splatSprites[0];
		Play.Solve();
		Assert.True(Play.RunUntil(() => splat.renderer.enabled, 5f));
		Assert.Equal("blue", splat.CurAnim);
		Assert.True(Play.RunUntil(() => !splat.renderer.enabled, 1f));
		Assert.Equal(3f, splat.transform.localPosition.magnitude, 3);
		ClosedOn(circle, path[path.Length - 1]);
		Assert.True(Play.RunUntil(() => circle.circlePlane.transform.localScale.x == 1f && circle.transform.position == parked, 2f));
	}

	// The animals swing their heads and blink, the debug grid is drawn, and tapping the red-bearded performer of season 3 show 11 puzzle 4 wins the achievement.
	[Fact]
	public void AnimalsBlinkGridShowsAndTheRedBeardTapWins () {
		Play.Start(3, 11);
		Assert.Equal(12, GameScene.Find<DebugPuzzleGridManager>().GetComponentsInChildren<LineRenderer>().Length);
		PackedSprite head = ((ObstacleController)Play.Puzzle.ObstacleControllerArray[0]).GetComponentInChildren<AnimalController>().headSprite;
		CupcakeController cake = GameScene.Find<CupcakeController>();
		float low = 0f, high = 0f;
		string anims = ",";
		Watch(() => {
			float z = head.transform.localEulerAngles.z;
			low = Math.Min(low, z > 180f ? z - 360f : z);
			high = Math.Max(high, z > 180f ? z - 360f : z);
			if (!anims.EndsWith("," + head.CurAnim + ",")) anims += head.CurAnim + ",";
		}, () => {
			for (int act = 1; act <= 4; act++) {
				Act(act);
				int[] path = Play.Solution();
				Play.Solve();
				Assert.True(Play.RunUntil(() => cake.CharlieCake.renderer.enabled, 10f));
				Assert.Equal(act == 4 ? "redbeard" : "charlie", cake.CharlieCake.CurAnim);
				GameScene.Draw(path[path.Length - 1]);
				Assert.Equal(act == 4 ? 1 : 0, PlayerPrefs.GetInt("achievement_won_RedBeard"));
			}
		});
		Assert.True(low < -9f && high > 9f);
		Assert.Contains(",closed,open,", anims);
	}
}
