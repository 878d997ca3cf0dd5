// The example host: plays one show of the game from commands typed on standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	static string puzzle = string.Empty;

	// Prints the board whenever a new puzzle is up.
	static void PrintNewPuzzle () {
		PuzzleManager puzzleManager = GameScene.Find<PuzzleManager>();
		string current = StaticGameInfo.IsTutorial + " " + puzzleManager.CurrentPuzzleNumber;
		if (current != puzzle && puzzleManager.DotControllerArray.Count > 0) {
			puzzle = current;
			Console.WriteLine("New puzzle, " + GameScene.Status());
			Console.Write(GameScene.Board());
		}
	}

	public static void Main (string[] args) {
		int season = args.Length > 0 ? int.Parse(args[0]) : 1;
		int show = args.Length > 1 ? int.Parse(args[1]) : 1;
		PlayerPrefs.FilePath = "game.prefs";
		GameScene.Load(season, show);
		ShowData showData = GameScene.Find<ShowDataManager>().GetShowData((short)season, (short)show);
		string challenge = showData.ChallengeType == ShowDataChallengeType.None ? "standard" : showData.ChallengeType.ToString().ToLower();
		Console.WriteLine("Season " + season + ", show " + show + ": " + challenge + ", " + showData.NumActs + " acts, best score " + showData.Score + " (rank " + showData.GetRank(showData.Score) + ")");
		GameScene.AfterFrame = PrintNewPuzzle;
		GameScene.Step();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			switch (words[0]) {
			case "draw":
				GameScene.Draw(Array.ConvertAll(words[1..], int.Parse));
				break;
			case "wait":
				GameScene.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "look":
				Console.Write(GameScene.Board());
				break;
			case "solution":
				GameScene.Find<PuzzleManager>().ShowSolution();
				break;
			case "end":
				GameScene.Find<PuzzleManager>().EndPuzzle();
				break;
			case "reset":
				GameScene.Find<GameDataManager>().Reset();
				break;
			case "unlock":
				GameScene.Find<GameDataManager>().CompleteAllShows();
				break;
			default:
				Console.WriteLine("Commands: draw <spots>, wait <seconds>, look, solution, end, reset, unlock");
				continue;
			}
			Console.WriteLine(GameScene.Status());
		}
		for (int i = 0; i < 1800 && GameScene.GameOverText() == string.Empty; i++) GameScene.Step();
		GameScene.Wait(1f);
		Console.WriteLine(GameScene.GameOverText() == string.Empty ? "The show is not over." : GameScene.GameOverText());
	}
}
