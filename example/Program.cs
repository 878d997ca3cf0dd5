// The example host: plays one show of the game from commands typed on standard input.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays one show as a text game. Main loads the scene for the season and show given as arguments,
/// prints the show's summary and hooks PrintChanges onto every frame. It then reads commands from
/// standard input, and each handled command is followed by the status line. PrintChanges reports
/// new puzzles, signs and the game-over screen, and ends the process at game over.
/// </summary>
public static class Program {
	/// <summary>
	/// Holds the last tutorial flag and puzzle number printed, so each puzzle's board prints once.
	/// </summary>
	static string puzzle = string.Empty;
	/// <summary>
	/// Holds the previous frame's signs, one per slot of GameScene.Signs, so a sign prints only
	/// when its slot changes to something shown.
	/// </summary>
	static string[] signs = new string[3];

	// Prints the board whenever a new puzzle is up, each sign as it appears, and the game-over
	// screen as it shows, which ends the run.
	static void PrintChanges () {
		PuzzleManager puzzleManager = GameScene.Find<PuzzleManager>();
		// The flag tells the tutorial puzzle apart from the act with the same number, for example
		// "True 1" against "False 1". The board prints only once the puzzle has dots.
		string current = StaticGameInfo.IsTutorial + " " + puzzleManager.CurrentPuzzleNumber;
		if (current != puzzle && puzzleManager.DotControllerArray.Count > 0) {
			puzzle = current;
			Console.WriteLine("New puzzle, " + GameScene.Status());
			Console.Write(GameScene.Board());
		}
		string[] now = GameScene.Signs();
		for (int i = 0; i < now.Length; i++) {
			if (now[i] != signs[i] && now[i] != null) Console.WriteLine(now[i]);
		}
		signs = now;
		string gameOver = GameScene.GameOverText();
		if (gameOver != string.Empty) {
			Console.WriteLine(gameOver);
			// Exits from inside a frame, so a Step or Wait that is still running never returns.
			Environment.Exit(0);
		}
	}

	public static void Main (string[] args) {
		int season = args.Length > 0 ? int.Parse(args[0]) : 1;
		int show = args.Length > 1 ? int.Parse(args[1]) : 1;
		// Set before Load, because achievements and saved scores are kept in PlayerPrefs.
		PlayerPrefs.FilePath = "game.prefs";
		GameScene.Load(season, show);
		ShowData showData = GameScene.Find<ShowDataManager>().GetShowData((short)season, (short)show);
		// An unknown season or show has no data, so the usage line is printed and the run ends
		// with code 1.
		if (showData == null) {
			Console.WriteLine("Usage: dotnet run --project example -- <season> <show>");
			Environment.Exit(1);
		}
		string challenge = showData.ChallengeType == ShowDataChallengeType.None ? "standard" : showData.ChallengeType.ToString().ToLower();
		Console.WriteLine("Season " + season + ", show " + show + ": " + challenge + ", " + showData.NumActs + " acts, best score " + showData.Score + " (rank " + showData.GetRank(showData.Score) + ")");
		GameScene.AfterFrame = PrintChanges;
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
				// continue skips the status line after the help text.
				continue;
			}
			Console.WriteLine(GameScene.Status());
		}
		// Once input ends, 1800 more frames give the show time to finish; if the game-over screen
		// appears, PrintChanges ends the run first.
		GameScene.Step(1800);
		Console.WriteLine("The show is not over.");
	}
}
