// The host's part: the game scene the editor would have held, laid out in code with blank
// placeholder art and sound, and the pointer fed from board spots.
using System;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Builds the game's scene in code and drives it for a text host. Load first makes template objects
/// through Engine.Asset. Then, between Engine.BeginScene and Engine.EndScene, it makes the scene
/// objects, handing templates and child parts to the game's managers through their public fields.
/// Step advances the engine frame by frame and calls AfterFrame after each frame; Wait and Draw are
/// built on Step, and Draw turns board spots into screen points and feeds them to the pointer.
/// Board, Status, Signs and GameOverText read the running game back as text, finding objects with
/// Find and turning world positions back into spot numbers with Spot.
/// </summary>
public static class GameScene {
	/// <summary>
	/// Called after every frame that Step advances, so it sees the game as that frame left it; when
	/// null, nothing is called.
	/// </summary>
	public static Action AfterFrame;

	/// <summary>
	/// With asset set, the object comes from Engine.Asset, which is given the parent itself;
	/// otherwise a plain GameObject is made and parented here through its transform.
	/// </summary>
	static GameObject Node (string name, GameObject parent = null, bool asset = false) {
		GameObject go = asset ? Engine.Asset(name, parent) : new GameObject(name);
		if (!asset && parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Every sprite object gets a Renderer as well as its T component; the T is returned, and the
	/// object is reached through its gameObject.
	/// </summary>
	static T Sprite<T> (string name, GameObject parent, bool asset = false) where T : Component {
		GameObject go = Node(name, parent, asset);
		go.AddComponent<Renderer>();
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Makes a template with a Renderer, a BoxCollider of the given size unless box is zero, and
	/// each listed component. The generic AddComponent is called by reflection because the
	/// component types arrive as Type values.
	/// </summary>
	static GameObject Prefab (string name, Vector3 box, params Type[] components) {
		GameObject go = Engine.Asset(name);
		go.AddComponent<Renderer>();
		if (box != Vector3.zero) go.AddComponent<BoxCollider>().size = box;
		foreach (Type t in components) typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
		return go;
	}

	/// <summary>
	/// Makes one cannon template per dot type. Its CannonController gets the dot type, the two dot
	/// materials and a child hierarchy of Meshes, Model and Tube plus Dot and OuterCircle; each
	/// part that is drawn gets a Renderer.
	/// </summary>
	static GameObject Cannon (DotType dotType, Material off, Material on) {
		GameObject root = Engine.Asset("Cannon" + dotType);
		CannonController cannon = root.AddComponent<CannonController>();
		cannon.dotType = dotType;
		cannon.dotOffMaterial = off;
		cannon.dotOnMaterial = on;
		cannon.cannonMeshes = Engine.Asset("Meshes", root);
		cannon.cannonModel = Engine.Asset("Model", cannon.cannonMeshes);
		cannon.cannonModel.AddComponent<Renderer>();
		cannon.cannonTube = Engine.Asset("Tube", cannon.cannonModel);
		cannon.cannonTube.AddComponent<Renderer>();
		cannon.cannonDot = Engine.Asset("Dot", root);
		cannon.cannonDot.AddComponent<Renderer>();
		cannon.outerCircle = Engine.Asset("OuterCircle", root);
		cannon.outerCircle.AddComponent<Renderer>();
		return root;
	}

	/// <summary>
	/// Lays out the game scene for a show, as the menu would load it; its first frame starts the show.
	/// </summary>
	public static void Load (int season, int show) {
		// Clear comes first, so a second Load starts from an empty engine. The season and show go
		// into StaticGameInfo, where GameSceneController.Start reads them to fetch the show data.
		Engine.Clear();
		StaticGameInfo.seasonNumber = season;
		StaticGameInfo.showNumber = show;
		Screen.width = 960;
		Screen.height = 640;
		// All three cannon templates share the same off and on dot materials.
		Material off = new Material("DotOff"), on = new Material("DotOn");

		GameObject dot = Prefab("Dot", new Vector3(2f, 2f, 2f), typeof(DotController));
		DotController dotController = dot.GetComponent<DotController>();
		dotController.StandardCannonPrefab = Cannon(DotType.Normal, off, on);
		dotController.DoubleCannonPrefab = Cannon(DotType.MultipleHit, off, on);
		dotController.PortalCannonPrefab = Cannon(DotType.Portal, off, on);

		// Three animal templates, each with a head sprite, are handed together to the obstacle
		// template's animalPrefabs.
		GameObject[] animals = new GameObject[3];
		for (int i = 0; i < animals.Length; i++) {
			animals[i] = Engine.Asset("Animal" + i);
			AnimalController animal = animals[i].AddComponent<AnimalController>();
			animal.headSprite = Sprite<PackedSprite>("Head", animals[i], true);
			animal.rotationAngle = 20f;
		}
		GameObject obstacle = Prefab("Obstacle", new Vector3(2f, 2f, 40f), typeof(ObstacleController));
		obstacle.GetComponent<ObstacleController>().animalPrefabs = animals;

		GameObject timer = Engine.Asset("CannonTimer");
		timer.AddComponent<CannonTimerController>().timerMask = Engine.Asset("Mask", timer);
		timer.GetComponent<CannonTimerController>().timerMask.AddComponent<Renderer>().material = new Material("Mask");
		GameObject popup = Engine.Asset("PopupScore");
		popup.AddComponent<PopupPointController>();
		Engine.Asset("Text", popup).AddComponent<TextMesh>();
		GameObject blast = Engine.Asset("Blast");
		blast.AddComponent<ParticleEmitter>();
		GameObject explosion = Prefab("Explosion", Vector3.zero, typeof(PackedSprite));
		explosion.GetComponent<PackedSprite>().defaultAnim = "explode";
		GameObject shootLine = Engine.Asset("ShootLine");
		shootLine.AddComponent<LineRenderer>();
		shootLine.AddComponent<ShootLineController>();
		GameObject letter = Prefab("Letter", new Vector3(2f, 2f, 4f), typeof(CharlieLetterController), typeof(TextMesh));
		GameObject bomb = Prefab("Bomb", new Vector3(2f, 2f, 4f), typeof(BombController));
		// The bomb goes on the Bomb layer because BombController's raycast is masked to that
		// layer; this is how the bomb is picked up under the pointer.
		bomb.layer = LayerMask.NameToLayer("Bomb");
		LineRenderer gridLine = Engine.Asset("GridLine").AddComponent<LineRenderer>();

		// Objects from here to EndScene form the scene itself. Many controllers find one another
		// with FindObjectOfType in Awake, as GameSceneController does, rather than through fields
		// set here.
		Engine.BeginScene();
		GameObject cam = Node("Main Camera");
		cam.AddComponent<Camera>().orthographicSize = 10f;
		// At z -50 the camera is in front of everything laid out here: the curtain at -30, the
		// game-over screen at -35 and the circle at -40. It is centred at y -1.5, where the
		// curtain closes and the game-over screen comes to rest.
		cam.transform.position = new Vector3(0f, -1.5f, -50f);

		// GameDataManager shares one object with its show-data and achievement managers;
		// GameSceneController.Start reads the show data through gameDataManager.showDataManager.
		GameObject data = Node("GameDataManager");
		GameDataManager gameDataManager = data.AddComponent<GameDataManager>();
		gameDataManager.showDataManager = data.AddComponent<ShowDataManager>();
		gameDataManager.achievementManager = data.AddComponent<AchievementManager>();

		GameObject game = Node("Game");
		game.AddComponent<GameSceneController>();
		game.AddComponent<GameStatsController>();
		game.AddComponent<PuzzleManager>();
		game.AddComponent<PuzzleBuilder>();
		game.AddComponent<PuzzleLibrary>();
		game.AddComponent<ActManager>();
		game.AddComponent<RingOfFireManager>();
		game.AddComponent<StarPointManager>().starPrefab = Prefab("Star", new Vector3(2f, 2f, 4f), typeof(StarPointController));
		game.AddComponent<CharlieLetterManager>().letterPrefab = letter;
		game.AddComponent<BombManager>().bombPrefab = bomb;

		// Each public AudioClip field gets a blank clip named after the field, and each public
		// AudioSource field gets its own AudioSource on the sound object. animalSounds is an
		// array, so neither test matches it, and it is filled separately with three clips.
		SoundManager sound = Node("Sound").AddComponent<SoundManager>();
		foreach (FieldInfo f in typeof(SoundManager).GetFields()) {
			if (f.FieldType == typeof(AudioClip)) f.SetValue(sound, new AudioClip(f.Name));
			if (f.FieldType == typeof(AudioSource)) f.SetValue(sound, sound.gameObject.AddComponent<AudioSource>());
		}
		sound.animalSounds = new AudioClip[] { new AudioClip("animal0"), new AudioClip("animal1"), new AudioClip("animal2") };

		LineManager lineManager = Node("LineManager").AddComponent<LineManager>();
		lineManager.ShootLinePrefab = shootLine;
		lineManager.LineIntersectionPrefab = Prefab("Ring", Vector3.zero, typeof(PackedSprite));
		DotPoolController dotPool = Node("DotPool").AddComponent<DotPoolController>();
		dotPool.dotPrefab = dot;
		dotPool.numStandardDots = 12;
		dotPool.numDoubleDots = 4;
		dotPool.numPortalDots = 2;
		ObstaclePoolController obstaclePool = Node("ObstaclePool").AddComponent<ObstaclePoolController>();
		obstaclePool.obstaclePrefab = obstacle;
		obstaclePool.numObstacles = 12;
		GameObjectPoolController pool = Node("GameObjectPool").AddComponent<GameObjectPoolController>();
		pool.pCannonTimer = timer;
		pool.pPopupScore = popup;
		pool.pBlastParticleSystem = blast;
		pool.pExplosion = explosion;
		pool.pExplosionMark = Prefab("ExplosionMark", Vector3.zero);
		pool.pPunchBubble = Prefab("PunchBubble", Vector3.zero, typeof(PunchBubbleController));

		GameObject ball = Node("CannonBall");
		CannonBallController cannonBall = ball.AddComponent<CannonBallController>();
		cannonBall.clownSprite = Sprite<PackedSprite>("Clown", ball);
		cannonBall.shadow = Sprite<PackedSprite>("Shadow", ball);
		Node("Smoke", ball).AddComponent<ParticleEmitter>();

		// The cupcake, dead-end sign, hand and popup message start at x 40, y 40, which
		// ActivateRing gives as off the board. Signs decides whether the dead-end sign and the
		// message are showing from their renderers, not from where they are.
		GameObject cake = Node("Cupcake");
		cake.transform.position = new Vector3(40f, 40f, 0f);
		cake.AddComponent<Renderer>();
		CupcakeController cupcake = cake.AddComponent<CupcakeController>();
		cupcake.Cake = Sprite<PackedSprite>("Cake", cake);
		cupcake.CharlieCake = Sprite<PackedSprite>("CharlieCake", cake);
		cupcake.splatController = Node("Splat", cake).AddComponent<CakeSplatController>();
		cupcake.splatController.splatSprites = new PackedSprite[] { Sprite<PackedSprite>("Splat1", cupcake.splatController.gameObject), Sprite<PackedSprite>("Splat2", cupcake.splatController.gameObject) };
		GameObject sign = Sprite<PackedSprite>("DeadEndSign", null).gameObject;
		sign.transform.position = new Vector3(40f, 40f, 0f);
		sign.AddComponent<DeadEndSignController>();

		// The circle transition sits at z -40 and holds a centre plane and four side planes under
		// one object, each with a MeshFilter.
		CircleTransitionController circle = Node("CircleTransition").AddComponent<CircleTransitionController>();
		circle.transform.position = new Vector3(0f, 0f, -40f);
		circle.circlePlane = Node("Circle", circle.gameObject).AddComponent<StandardPlaneController>();
		circle.sidePlanes = new StandardPlaneController[4];
		circle.circlePlane.gameObject.AddComponent<MeshFilter>();
		for (int i = 0; i < 4; i++) {
			circle.sidePlanes[i] = Node("Side" + i, circle.gameObject).AddComponent<StandardPlaneController>();
			circle.sidePlanes[i].gameObject.AddComponent<MeshFilter>();
		}
		DebugPuzzleGridManager grid = Node("DebugGrid").AddComponent<DebugPuzzleGridManager>();
		grid.lineRendererPrefab = gridLine;
		grid.ShowGrid = true;

		Sprite<ActivateRing>("ActivateRing", null);
		Sprite<StopPopupSignController>("StopSign", null);
		GameObject portalLine = Node("PortalLine");
		portalLine.AddComponent<LineRenderer>();
		portalLine.AddComponent<PortalShootLineController>();
		Sprite<PackedSprite>("Hand", null).gameObject.AddComponent<TutorialHandController>().transform.position = new Vector3(40f, 40f, -20f);
		Sprite<PackedSprite>("PopupMessage", null).gameObject.AddComponent<PopupMessageController>().transform.position = new Vector3(40f, 40f, -15f);
		// The curtain waits at y 30, above the board, until CloseCurtain moves it to local y -1.5.
		// The game-over screen likewise waits at y -40 until ShowGameOverScreen brings it to y
		// -1.5.
		CurtainManager curtain = Node("Curtain").AddComponent<CurtainManager>();
		curtain.transform.position = new Vector3(0f, 30f, -30f);
		curtain.closedPosition = new Vector3(0f, -1.5f, -30f);
		GameOverScreenController over = Node("GameOverScreen").AddComponent<GameOverScreenController>();
		over.transform.position = new Vector3(0f, -40f, -35f);
		over.onScreenPosition = new Vector3(0f, -1.5f, -35f);
		over.titleText = Text("Title", over.gameObject);
		over.scoreText = Text("Score", over.gameObject);
		over.rankText = Text("Rank", over.gameObject);
		Engine.EndScene();
	}

	/// <summary>
	/// A text object pairs a TextMesh with a CarnevalTextController on the same object;
	/// GameOverText reads the TextMesh back through the controller's object.
	/// </summary>
	static CarnevalTextController Text (string name, GameObject parent) {
		GameObject go = Node(name, parent);
		go.AddComponent<TextMesh>();
		return go.AddComponent<CarnevalTextController>();
	}

	/// <summary>
	/// Returns the first object of type T found by FindObjectOfType, or null when there is none.
	/// </summary>
	public static T Find<T> () where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
	}

	/// <summary>
	/// Advances one frame at a time with AfterFrame after each, so a host that watches every frame
	/// can end the run partway through a longer Step or Wait.
	/// </summary>
	public static void Step (int frames = 1) {
		for (int i = 0; i < frames; i++) {
			Engine.Step();
			if (AfterFrame != null) AfterFrame();
		}
	}

	public static void Wait (float seconds) {
		// Rounds the frame count up. The 1e-3 stops a quotient that float error has pushed just
		// above a whole number from costing an extra frame. For example, with a step of 0.02, 1
		// second gives ceil(50 - 0.001) = 50 frames, and 0.05 seconds gives ceil(2.5 - 0.001) = 3.
		Step((int)Math.Ceiling(seconds / Engine.FixedStep - 1e-3));
	}

	public static Vector3 ScreenPoint (int spot) {
		// Turns the spot into a world position through PuzzlePositions, then into screen
		// coordinates through the main camera, the form Input.SetPointer takes.
		return Camera.main.WorldToScreenPoint(PuzzlePositions.GetPuzzlePosition((short)spot));
	}

	/// <summary>
	/// Presses on the first spot, moves over the others and releases; one spot alone is a tap.
	/// </summary>
	public static void Draw (params int[] spots) {
		// The pointer is held down on each spot for three frames, so the game sees the press and
		// then each move. The list must not be empty, because the release uses its last spot.
		foreach (int spot in spots) {
			Input.SetPointer(ScreenPoint(spot), true);
			Step(3);
		}
		// The pointer is released on the last spot, and one more frame lets the game see the
		// release.
		Input.SetPointer(ScreenPoint(spots[spots.Length - 1]), false);
		Step();
	}

	public static int Spot (Vector3 position) {
		// Inverts a 9-wide grid: rows count down from y 5 and columns run right from x -13, 3.25
		// apart, each rounded to the nearest. For example, (-13, 5) is row 0, column 0, spot 0;
		// (13, -8) is row round(13/3.25) = 4, column round(26/3.25) = 8, spot 4 * 9 + 8 = 44.
		return (int)Math.Round((5f - position.y) / 3.25f) * 9 + (int)Math.Round((position.x + 13f) / 3.25f);
	}

	/// <summary>
	/// The board, spot by spot: S start, o dot, D double dot, P portal, # obstacle, A animal to punch,
	/// x animal knocked away, B bomb, a letter of CHARLIE in lower case, . empty.
	/// </summary>
	public static string Board () {
		PuzzleManager puzzleManager = Find<PuzzleManager>();
		// Holds 45 cells, five rows of nine as Spot counts them; a cell left null prints as a dot.
		string[] cells = new string[45];
		foreach (ObstacleController o in puzzleManager.ObstacleControllerArray) {
			int layer = o.gameObject.layer;
			// The layer gives the animal's state: on PointElement it waits for a punch, on
			// Obstacle it blocks, and on any other layer it has been knocked away.
			cells[Spot(o.transform.position)] = layer == LayerMask.NameToLayer("PointElement") ? "A" : layer == LayerMask.NameToLayer("Obstacle") ? "#" : "x";
		}
		// Dots are written after obstacles and use their dotID as the cell, so on a shared spot
		// the dot wins. Letters and then the bomb are written last and win over both.
		foreach (DotController d in puzzleManager.DotControllerArray) {
			cells[d.dotID] = d.IsStartDot ? "S" : d.GetDotType() == DotType.Portal ? "P" : d.GetDotType() == DotType.MultipleHit ? "D" : "o";
		}
		foreach (CharlieLetterController l in UnityEngine.Object.FindObjectsOfType(typeof(CharlieLetterController))) {
			cells[Spot(l.transform.position)] = l.GetComponent<TextMesh>().text;
		}
		BombController bomb = Find<BombController>();
		if (bomb) cells[Spot(bomb.transform.position)] = "B";
		StringBuilder board = new StringBuilder();
		for (int i = 0; i < 45; i++) {
			// Each cell is its number right-aligned in three columns and its mark left-aligned in
			// two, so spot 7 holding a dot prints as "  7o ". A line ends after spots 8, 17, 26,
			// 35 and 44.
			board.Append(string.Format("{0,3}{1,-2}", i, cells[i] ?? "."));
			if (i % 9 == 8) board.AppendLine();
		}
		return board.ToString();
	}

	public static string Status () {
		PuzzleManager puzzleManager = Find<PuzzleManager>();
		GameStatsController stats = Find<GameStatsController>();
		// Shows "tutorial" during the tutorial, otherwise the current puzzle of the count, such as
		// act 2/5.
		string act = StaticGameInfo.IsTutorial ? "tutorial" : "act " + puzzleManager.CurrentPuzzleNumber + "/" + puzzleManager.NumberOfPuzzles;
		return act + "  score " + stats.GetTotalScore() + "  mistakes " + stats.PuzzleMistakes;
	}

	/// <summary>
	/// The stop sign over a refused dot, the dead-end sign on a cannon and the Times up message,
	/// each with its spot while it shows, else null. Hidden, the stop sign waits right of the board.
	/// </summary>
	public static string[] Signs () {
		// The stop sign counts as shown while its x is below 30, and its spot is read 2 units
		// below it, over the refused dot. The dead-end sign counts only while it is drawn and has
		// a parent, and the parent's position gives the cannon's spot.
		Transform stop = Find<StopPopupSignController>().transform, deadEnd = Find<DeadEndSignController>().transform;
		PopupMessageController message = Find<PopupMessageController>();
		return new string[] {
			stop.position.x < 30f ? "Stop sign at spot " + Spot(stop.position - new Vector3(0f, 2f, 0f)) : null,
			deadEnd.renderer.enabled && deadEnd.parent != null ? "Dead end at spot " + Spot(deadEnd.parent.position) : null,
			message.renderer.enabled ? "Times up at spot " + Spot(message.transform.position) : null
		};
	}

	/// <summary>
	/// The game-over screen's title, score and rank; empty until it is shown.
	/// </summary>
	public static string GameOverText () {
		GameOverScreenController over = Find<GameOverScreenController>();
		string title = over.titleText.GetComponent<TextMesh>().text;
		// An empty title means the screen has not been shown yet.
		return string.IsNullOrEmpty(title) ? string.Empty : title + ": score " + over.scoreText.GetComponent<TextMesh>().text + ", rank " + over.rankText.GetComponent<TextMesh>().text;
	}
}
