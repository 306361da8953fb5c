using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The tangram puzzle, its view effects and authoring, and the cube-building puzzle.</summary>
public class PuzzleTests : SceneTest
{
	/// <summary>A scene camera that the camera manager takes as its current one; it stays where it is put.</summary>
	internal static Camera SceneCamera(Vector3 position, Vector3 lookAt)
	{
		var cam = Scene.Camera("Main Camera", position, lookAt);
		cam.gameObject.tag = "MainCamera";
		cam.gameObject.AddComponent<kCameraControl>().freezed = true;
		return cam;
	}

	internal static void ClickAt(Camera cam, Vector3 world)
	{
		Vector3 p = cam.WorldToScreenPoint(world);
		Engine.Click(p.x, Screen.height - p.y);
		Engine.Frame(2);
	}

	static GameObject Piece(string name)
	{
		var go = new GameObject(name);
		go.AddComponent<MeshRenderer>();
		go.transform.position = new Vector3(0, -100, 0);
		return go;
	}

	// Where a cell's colliders lie, by the shape number that a click on them lays: none, the four triangle turns, the square.
	static readonly Vector3[] shapeOffsets = { Vector3.zero, new Vector3(-0.6f, 0, 0.6f), new Vector3(0.6f, 0, 0.6f), new Vector3(0.6f, 0, -0.6f), new Vector3(-0.6f, 0, -0.6f), Vector3.zero };

	static Collider Box(TangramCellManager cell, int shape)
	{
		var go = new GameObject("shape" + shape);
		go.transform.parent = cell.transform;
		go.transform.position = cell.transform.position + shapeOffsets[shape];
		go.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.1f, 0.4f);
		return go.GetComponent<Collider>();
	}

	/// <summary>A 3×3 tangram table (cells 2 apart on the xz plane, a collider for each shape in each), its editor and render cameras.</summary>
	static TangramStageEditor Table(GameObject logic, out TangramCellManager[] cells)
	{
		var primitives = new TangramPrimitives { rectangle = Piece("rectangle"), triangle = Piece("triangle"), ghostRectangle = Piece("ghostRectangle"), ghostTriangle = Piece("ghostTriangle") };
		var editorObject = Scene.Inactive("Stage");
		var editor = editorObject.AddComponent<TangramStageEditor>();
		cells = new TangramCellManager[9];
		for (int i = 0; i < 9; i++)
		{
			var cellObject = new GameObject("cell" + i);
			cellObject.transform.parent = editorObject.transform;
			cellObject.transform.position = new Vector3((i % 3) * 2, 0, -(i / 3) * 2);
			var cell = cells[i] = cellObject.AddComponent<TangramCellManager>();
			cell.level = editorObject.transform;
			cell.primitives = primitives;
			cell.colliders = new TangramColliders { triangle0 = Box(cell, 1), triangle90 = Box(cell, 2), triangle180 = Box(cell, 3), triangle270 = Box(cell, 4), rectangle = Box(cell, 5) };
		}
		editor.cells = cells;
		editor.sendObjects = new[] { logic };
		foreach (string type in new[] { "Quad", "Double" })
		{
			var pivot = new GameObject("pivot" + type);
			var render = Scene.Camera("render" + type, new Vector3(2, 20, -2), new Vector3(2, 0, -2));
			render.transform.parent = pivot.transform;
			render.targetTexture = new RenderTexture(64, 32, 24);
			if (type == "Quad") editor.renderCameraQuad = render; else editor.renderCameraDouble = render;
		}
		return editor;
	}

	/// <summary>The tangram scene started: the camera looks down on the table, left of the quiz window.</summary>
	static LogicTangram Tangram(out Camera cam, out TangramStageEditor editor, out TangramCellManager[] cells)
	{
		cam = SceneCamera(new Vector3(10, 15, -2), new Vector3(10, 0, -2));
		Scene.Service(xml: "<data><tangram cim=\"Tangram\" kerdes=\"Lay the pieces\"><kerdes nolang_id=\"520000000\"/></tangram></data>");
		var logicObject = Scene.Inactive("Tangram");
		var logic = logicObject.AddComponent<LogicTangram>();
		logicObject.AddComponent<LogicControl>().logics = new Logic[] { logic };
		editor = Table(logicObject, out cells);
		logic.windowQuiz = Scene.Inactive("Window").AddComponent<WindowTangram>();
		editor.gameObject.SetActive(true);
		logicObject.SetActive(true);
		logic.windowQuiz.gameObject.SetActive(true);
		Engine.Frame();
		return logic;
	}

	[Fact]
	public void TangramShowsTheGoalAndScoresOnceTheBoardMatchesIt()
	{
		var logic = Tangram(out var cam, out var editor, out var cells);
		var window = (WindowTangram)logic.windowQuiz;
		logic.logicControl.DoStartQueue();
		Engine.Frame(40);
		// A random goal was shot and handed to the window, which shows it under the question.
		string goal = logic.combinationData.Last().name;
		Assert.Matches("^[0-5]{9}$", goal);
		Assert.NotNull(window.image);
		Assert.Contains(Engine.Drawn, d => d.text == "Lay the pieces");
		Assert.Contains(Engine.Drawn, d => d.kind.Contains("Texture") && d.rect.height == d.rect.width / 2);
		Assert.All(cells, c => Assert.Equal(0, c.GetCombinationNumber()));
		// The goal's pieces are laid cell by cell; a cell clicked twice is emptied again.
		ClickAt(cam, cells[0].transform.position);
		ClickAt(cam, cells[0].transform.position);
		Assert.Equal(0, cells[0].GetCombinationNumber());
		for (int i = 0; i < 9; i++)
		{
			int shape = goal[i] - '0';
			if (shape == 0) continue;
			ClickAt(cam, cells[i].transform.position + shapeOffsets[shape]);
			Assert.Equal(shape, cells[i].GetCombinationNumber());
		}
		Engine.Frame(25);
		Assert.Equal(0f, logic.logicControl.scores.scoreRight);
		Engine.Frame(10);
		Assert.Equal(1f, logic.logicControl.scores.scoreRight);
		Assert.Equal(QuizButtonState.Next, window.GetButtonState());
	}

	[Fact]
	public void TangramAcceptsTheGoalMirroredOrShiftedAsItsTypeAllows()
	{
		var logic = Tangram(out _, out _, out _);
		logic.logicControl.DoStartQueue();
		Engine.Frame(40);
		bool Valid(LogicTangramType type, string goal, string board)
		{
			logic.gameType = type;
			logic.combinationData = new[] { new LogicTangramCombinationData { name = goal } };
			return logic.CombinationIsValid(board);
		}
		Assert.True(Valid(LogicTangramType.Quad, "520000000", "520000000"));
		Assert.False(Valid(LogicTangramType.Quad, "520000000", "530000000"));
		// Quad: mirrored across the diagonal, triangles 2 and 4 swapping.
		Assert.True(Valid(LogicTangramType.Quad, "100400000", "120000000"));
		Assert.False(Valid(LogicTangramType.Quad, "000520000", "520000000"));
		// Double: an empty first or last row lets the pattern shift by a row; else the rows mirror.
		Assert.True(Valid(LogicTangramType.Double, "000520000", "520000333"));
		Assert.True(Valid(LogicTangramType.Double, "520000000", "000520000"));
		Assert.False(Valid(LogicTangramType.Double, "520000000", "000000520"));
		Assert.True(Valid(LogicTangramType.Double, "100050200", "300050400"));
		Assert.False(Valid(LogicTangramType.Quad, "100050200", "300050400"));
		// A question node chosen (as the inspector does) sets its own goal when the question is shown again.
		logic.ShowInspectorQuestion(0);
		logic.OnLanguageChanged();
		Assert.Equal("520000000", logic.combinationData.Last().name);
	}

	[Fact]
	public void TangramViewEffectsHideTheFarWallsAndTakeTheBackgroundColour()
	{
		var cam = SceneCamera(new Vector3(5, 5, 5), Vector3.zero);
		cam.backgroundColor = new Color(0.2f, 0.4f, 0.6f, 1f);
		Scene.Service();
		GameObject Wall(string name)
		{
			var wall = new GameObject(name);
			new GameObject(name + " face").AddComponent<MeshRenderer>().transform.parent = wall.transform;
			return wall;
		}
		var room = Scene.Inactive("Room");
		var mirror = room.AddComponent<TangramFakeMirrorManager>();
		mirror.origo = new GameObject("origo").transform;
		GameObject lowX = Wall("lowX"), highX = Wall("highX"), lowZ = Wall("lowZ"), highZ = Wall("highZ");
		mirror.hideAtLowerX = new[] { lowX };
		mirror.hideAtHigherX = new[] { highX };
		mirror.hideAtLowerZ = new[] { lowZ };
		mirror.hideAtHigherZ = new[] { highZ };
		var material = new Material(Shader.Find("Diffuse"));
		room.AddComponent<MeshRenderer>().sharedMaterial = material;
		room.AddComponent<TangramCamouflage>();
		room.SetActive(true);
		Engine.Frame();
		bool Shown(GameObject wall) => wall.transform.GetChild(0).gameObject.activeSelf;
		Assert.True(Shown(lowX) && Shown(lowZ));
		Assert.False(Shown(highX) || Shown(highZ));
		Assert.Equal(cam.backgroundColor, material.color);
		cam.transform.position = new Vector3(-5, 5, -5);
		cam.backgroundColor = Color.black;
		Engine.Frame();
		Assert.True(Shown(highX) && Shown(highZ));
		Assert.False(Shown(lowX) || Shown(lowZ));
		Assert.Equal(Color.black, material.color);
	}

	[Fact]
	public void TangramEditorReadsTheCardImagesBesideTheData()
	{
		var logic = Tangram(out _, out var editor, out var cells);
		string cards = Path.Combine(Application.dataPath, "..", "cards");
		Directory.CreateDirectory(cards);
		var png = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 };
		foreach (string name in new[] { "card_520000000_quad.png", "card_000123000_double.png", "card_520000000_double.png", "card_111111111.png", "photo_222222222_quad.png" })
			File.WriteAllBytes(Path.Combine(cards, name), png);
		File.WriteAllText(Path.Combine(cards, "card_333333333_quad.txt"), "");
		editor.getCombinationStrings = true;
		Engine.Frame();
		Assert.Equal(new[] { "000123000", "520000000" }, editor.combinationStrings.OrderBy(c => c));
		// Stepping through the list lays each combination on the table; the print gives the XML lines.
		Assert.Equal(editor.combinationStrings[0], string.Concat(cells.Select(c => c.GetCombinationNumber())));
		editor.nextIndex = true;
		editor.printCombinationStrings = true;
		Engine.Frame();
		Assert.Equal(1, editor.combinationIndex);
		Assert.Equal(editor.combinationStrings[1], string.Concat(cells.Select(c => c.GetCombinationNumber())));
		Assert.Contains(Engine.Log, l => l.message.Contains("<kerdes nolang_id=\"520000000\" nolang_difficulty=\"0\" />"));
	}

	const string CubeXml = "<data><alakzatok><cim/><szoveg feladat=\"Build the shape\" elolnezet=\"Front\" oldalnezet=\"Side\" felulnezet=\"Top\" kesz=\"Well done\" vege=\"All done\"/></alakzatok></data>";

	static T Part<T>(string name, Transform parent, Vector3 position, Vector3 size) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = position;
		go.AddComponent<BoxCollider>().size = size;
		go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse")) { color = Color.blue };
		return go.AddComponent<T>();
	}

	/// <summary>The cube puzzle's scene: 27 cubes at home, 9 floor positions a unit apart, the floor to return cubes to, the task window; the camera looks down on it, left of the window.</summary>
	static LogicAlakzatokKirakasa2 CubePuzzle(out Camera cam, out CubeHandlerAlakzatokKirakasa[] cubes, out PositionHandlerAlakzatokKirakasa[] positions, out GameObject floor)
	{
		cam = SceneCamera(new Vector3(8, 12, 1), new Vector3(8, 0, 1));
		Scene.Service(xml: CubeXml);
		var root = Scene.Inactive("alakzatok_kirakasa_egyszinu_ROOT");
		var cubeParent = new GameObject("kockak").transform;
		var positionParent = new GameObject("positions").transform;
		cubeParent.parent = positionParent.parent = root.transform;
		cubes = new CubeHandlerAlakzatokKirakasa[27];
		for (int i = 0; i < 27; i++) cubes[i] = Part<CubeHandlerAlakzatokKirakasa>("kocka_" + (i + 1), cubeParent, new Vector3((i % 9) * 0.6f, 0, -1.5f - (i / 9) * 0.6f), new Vector3(0.4f, 0.1f, 0.4f));
		positions = new PositionHandlerAlakzatokKirakasa[9];
		for (int i = 0; i < 9; i++) positions[i] = Part<PositionHandlerAlakzatokKirakasa>("p_" + i, positionParent, new Vector3(i % 3, -0.06f, i / 3), new Vector3(0.8f, 0.02f, 0.8f));
		floor = Part<FloorHandlerAlakzatokKirakasa>("vissza", root.transform, new Vector3(1, -0.06f, 4), new Vector3(2, 0.02f, 0.8f)).gameObject;
		var window = Scene.Inactive("Task").AddComponent<WindowQuizAlakzatokKirakasa>();
		window.imageHeightOffsets = new[] { 0, 0, 0 };
		window.gameObject.SetActive(true);
		var logicObject = Scene.Inactive("Puzzle");
		var logic = logicObject.AddComponent<LogicAlakzatokKirakasa2>();
		logic.windowFeladat = window;
		logic.clickSound = logicObject.AddComponent<AudioSource>();
		logic.putSound = logicObject.AddComponent<AudioSource>();
		logic.cheerSound = logicObject.AddComponent<AudioSource>();
		logic.images = Enumerable.Range(1, 21).Select(n => new Texture2D(40, 30) { name = "image_" + n }).ToArray();
		logic.rightSymbol = new GameObject("right");
		logic.rightSymbol.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
		logic.doStartGame = true;
		root.SetActive(true);
		logicObject.SetActive(true);
		Engine.Frame();
		return logic;
	}

	static string[,,] Target(LogicAlakzatokKirakasa2 logic) => (string[,,])typeof(LogicAlakzatokKirakasa2).GetField("tempArray", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(logic);

	[Fact]
	public void CubePuzzleIsDoneWhenTheBuildMatchesTheTargetTurned()
	{
		var logic = CubePuzzle(out var cam, out var cubes, out var positions, out var floor);
		var window = logic.windowFeladat;
		// The task card: the text, the picture of the target and its three view labels.
		Assert.True(window.enabled);
		Assert.StartsWith("image_", window.image.name);
		Assert.Equal(new[] { "Front", "Side", "Top" }, window.labels);
		Engine.Frame();
		Assert.Contains(Engine.Drawn, d => d.text == "Build the shape");
		var target = Target(logic);
		Assert.Same(target, logic.GetType().GetField("CUBE_" + window.image.name.Substring(6), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(logic));
		// A cube put where the target has none is taken back home with a click on the floor.
		int home = 0;
		var stray = cubes[home++];
		ClickAt(cam, stray.transform.position);
		Assert.NotEqual(Color.blue, stray.GetComponent<Renderer>().material.color);
		int emptyColumn = Enumerable.Range(0, 9).First(c => target[c / 3, 2 - c % 3, 0] != "kocka");
		ClickAt(cam, positions[emptyColumn].transform.position);
		Assert.Equal(positions[emptyColumn].transform.position, stray.transform.position);
		ClickAt(cam, stray.transform.position);
		ClickAt(cam, floor.transform.position);
		Assert.Equal(new Vector3(0, 0, -1.5f), stray.transform.position);
		Assert.Equal(Color.blue, stray.GetComponent<Renderer>().material.color);
		// The target built turned a quarter: column (x, y) of the build holds column (y, 2 - x) of the target.
		for (int c = 0; c < 9; c++)
		{
			int x = c % 3, y = c / 3;
			for (int z = 0; z < 3 && target[y, 2 - x, z] == "kocka"; z++)
			{
				Assert.NotEqual("Well done", window.GetQuestion());
				var cube = cubes[home++];
				ClickAt(cam, cube.transform.position);
				ClickAt(cam, positions[c].transform.position + new Vector3(0, 0.06f + 0.1f * (z - 1), 0));
				Assert.Equal(positions[c].transform.position.x, cube.transform.position.x, 3);
			}
		}
		Assert.Equal("Well done", window.GetQuestion());
		Engine.Frame();
		Assert.Contains(Engine.Drawn, d => d.kind == "Button" && d.text == ">>>");
		Assert.All(cubes, c => Assert.False(c.occlusion));
		// Two seconds later the next task is set.
		string first = window.image.name;
		Engine.Frame(61);
		Assert.NotEqual(first, window.image.name);
		Assert.Equal(new Vector3(0.6f, 0, -1.5f), cubes[1].transform.position);
		Assert.All(cubes, c => Assert.True(c.occlusion));
	}

	[Fact]
	public void CubePuzzleStacksThreeHighPicksOnlyTopCubesAndTurnsButNeverMirrors()
	{
		var logic = CubePuzzle(out var cam, out var cubes, out var positions, out var floor);
		Color Tint(Component c) => c.GetComponent<Renderer>().material.color;
		var homes = cubes.Select(c => c.transform.position).ToArray();
		ClickAt(cam, cubes[0].transform.position);
		ClickAt(cam, cubes[0].transform.position);
		Assert.Equal(Color.blue, Tint(cubes[0]));
		ClickAt(cam, floor.transform.position);
		Assert.Equal(new Vector3(0, 0, -1.5f), cubes[0].transform.position);
		// Three cubes stack on a position; a fourth is not taken: the click picks the top cube instead.
		ClickAt(cam, cubes[0].transform.position);
		ClickAt(cam, positions[4].transform.position);
		for (int i = 1; i < 4; i++)
		{
			ClickAt(cam, cubes[i].transform.position);
			ClickAt(cam, cubes[i - 1].transform.position + new Vector3(0, 0.06f, 0));
		}
		Assert.Equal(positions[4].transform.position + new Vector3(0, 0.2f, 0), cubes[2].transform.position);
		Assert.Equal(homes[3], cubes[3].transform.position);
		Assert.Equal(Color.blue, Tint(cubes[3]));
		Assert.NotEqual(Color.blue, Tint(cubes[2]));
		// A cube under another is not picked; the top one goes home from the floor click.
		ClickAt(cam, floor.transform.position);
		Assert.Equal(homes[2], cubes[2].transform.position);
		Assert.Equal(Color.blue, Tint(cubes[0]));
		// The comparison: the target or any quarter turn of it about the vertical, never its mirror image.
		string[,,] Grid(params (int x, int y, int z)[] cells)
		{
			var grid = new string[3, 3, 3];
			for (int i = 0; i < 27; i++) grid[i / 9, i / 3 % 3, i % 3] = "";
			foreach (var c in cells) grid[c.x, c.y, c.z] = "kocka";
			return grid;
		}
		var l = Grid((0, 0, 0), (1, 0, 0), (2, 0, 0), (0, 1, 0), (0, 1, 1));
		Assert.True(logic.ArrayEqualsWithRotate(Grid((2, 0, 0), (2, 1, 0), (2, 2, 0), (1, 0, 0), (1, 0, 1)), l));
		Assert.True(logic.ArrayEqualsWithRotate(Grid((0, 2, 0), (0, 1, 0), (0, 0, 0), (1, 2, 0), (1, 2, 1)), l));
		Assert.False(logic.ArrayEqualsWithRotate(Grid((0, 0, 0), (1, 0, 0), (2, 0, 0), (2, 1, 0), (2, 1, 1)), l));
		Assert.False(logic.ArrayEqualsWithRotate(Grid((0, 0, 0), (1, 0, 0), (2, 0, 0), (0, 1, 0), (0, 1, 2)), l));
		// The last task done ends the game: the closing text and no Next button.
		for (int i = 0; i < 20; i++) logic.DoNextQuestion();
		logic.DoCurrentQuestionDone();
		Engine.Frame(70);
		Assert.Equal("All done", logic.windowFeladat.GetQuestion());
		Assert.DoesNotContain(Engine.Drawn, d => d.text == ">>>");
	}
}
