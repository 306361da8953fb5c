/*
 * Tests the tangram puzzle, its wall and colour effects that follow the camera, its tool that
 * reads card images, and the cube-building puzzle, driving each through clicks and frames. Shared
 * helpers build the scene: a frozen main camera, clicks aimed at world points by projecting them
 * to the screen, and small objects with colliders and renderers that serve as cells, pieces, cubes
 * and floor. Tangram builds a three-by-three board whose cells each have five colliders, one per
 * digit of a nine-digit combination, so Board can read the laid board back as a string and compare
 * it with the goal. CubePuzzle lays out 27 cubes, nine positions and a floor, and the tests read
 * the chosen target grid back through reflection.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The tangram puzzle, its view effects and authoring, and the cube-building puzzle.</summary>
public class PuzzleTests : SceneTest
{
	internal static Camera SceneCamera(Vector3 position, Vector3 lookAt)
	{
		// The MainCamera tag lets lookups through Camera.main find this camera; its camera control
		// is added with freezed set.
		var cam = Scene.Camera("Main Camera", position, lookAt);
		cam.gameObject.tag = "MainCamera";
		cam.gameObject.AddComponent<kCameraControl>().freezed = true;
		return cam;
	}

	internal static Vector2 Gui(Camera cam, Vector3 world)
	{
		// Screen points count y up from the bottom and GUI points count it down from the top, so y
		// is flipped: on a screen 600 high, a screen y of 100 becomes 500.
		Vector3 p = cam.WorldToScreenPoint(world);
		return new Vector2(p.x, Screen.height - p.y);
	}

	/// <summary>
	/// Clicks where the world point shows on screen, then runs two frames before the caller checks
	/// anything.
	/// </summary>
	internal static void ClickAt(Camera cam, Vector3 world)
	{
		Vector2 p = Gui(cam, world);
		Engine.Click(p.x, p.y);
		Engine.Frame(2);
	}

	internal static Material Mat(Color color) => new Material(Shader.Find("Diffuse")) { color = color };

	internal static AudioSource Sound(string name, Transform parent = null)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		var source = go.AddComponent<AudioSource>();
		// The clip has 44,100 samples of one channel at 44,100 Hz, so it lasts one second.
		source.clip = AudioClip.Create(name, 44100, 1, 44100, false, false, null, null);
		return source;
	}

	/// <summary>
	/// A bare object with a MeshRenderer and no mesh, used for the piece primitives and the wall
	/// faces.
	/// </summary>
	static GameObject Piece(string name)
	{
		var go = new GameObject(name);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	// Where a cell's collider for each shape number lies: none, the four triangle turns, the square.
	static readonly Vector3[] shapeOffsets = { Vector3.zero, new Vector3(-0.6f, 0, 0.6f), new Vector3(0.6f, 0, 0.6f), new Vector3(0.6f, 0, -0.6f), new Vector3(-0.6f, 0, -0.6f), Vector3.zero };

	/// <summary>
	/// The collider for shape n sits at shapeOffsets[n] from the cell, so a click at that point
	/// lands on shape n. The 0.6 offsets stay inside their cell because cells are 2 apart.
	/// </summary>
	static Collider Box(TangramCellManager cell, int shape)
	{
		var go = new GameObject("shape" + shape);
		go.transform.parent = cell.transform;
		go.transform.position = cell.transform.position + shapeOffsets[shape];
		go.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.1f, 0.4f);
		return go.GetComponent<Collider>();
	}

	static LogicTangram Tangram(out Camera cam, out TangramStageEditor editor, out TangramCellManager[] cells)
	{
		// The camera looks straight down on the board from 15 units above it.
		cam = SceneCamera(new Vector3(10, 15, -2), new Vector3(10, 0, -2));
		// The single kerdes node carries the combination 520000000, which the inspector-question
		// step later reads back as the goal.
		Scene.Service(xml: "<data><tangram cim=\"Tangram\" kerdes=\"Lay the pieces\"><kerdes nolang_id=\"520000000\"/></tangram></data>");
		var logicObject = Scene.Inactive("Tangram");
		var logic = logicObject.AddComponent<LogicTangram>();
		logicObject.AddComponent<LogicControl>().logics = new Logic[] { logic };
		var primitives = new TangramPrimitives { rectangle = Piece("rectangle"), triangle = Piece("triangle"), ghostRectangle = Piece("ghostRectangle"), ghostTriangle = Piece("ghostTriangle") };
		editor = Scene.Inactive("Stage").AddComponent<TangramStageEditor>();
		cells = new TangramCellManager[9];
		for (int i = 0; i < 9; i++)
		{
			var cellObject = new GameObject("cell" + i);
			cellObject.transform.parent = editor.transform;
			var cell = cells[i] = cellObject.AddComponent<TangramCellManager>();
			cell.level = editor.transform;
			// Cells run row by row, three to a row and 2 apart: cell 5 is at x 4, z -2. So cell i
			// gives digit i of a board string.
			cell.transform.position = new Vector3(i % 3 * 2, 0, -(i / 3) * 2);
			cell.primitives = primitives;
			cell.colliders = new TangramColliders { triangle0 = Box(cell, 1), triangle90 = Box(cell, 2), triangle180 = Box(cell, 3), triangle270 = Box(cell, 4), rectangle = Box(cell, 5) };
		}
		editor.cells = cells;
		editor.sendObjects = new[] { logicObject };
		var renders = new[] { "Quad", "Double" }.Select(type =>
		{
			var render = Scene.Camera("render" + type, new Vector3(2, 20, -2), new Vector3(2, 0, -2));
			render.transform.parent = new GameObject("pivot" + type).transform;
			// Both render textures are twice as wide as they are tall, like the goal image the
			// window draws under the question.
			render.targetTexture = new RenderTexture(64, 32, 24);
			return render;
		}).ToArray();
		editor.renderCameraQuad = renders[0];
		editor.renderCameraDouble = renders[1];
		logic.windowQuiz = Scene.Inactive("Window").AddComponent<WindowTangram>();
		// The editor, the logic and the window are switched on only after every field is set, and
		// then one frame runs.
		editor.gameObject.SetActive(true);
		logicObject.SetActive(true);
		logic.windowQuiz.gameObject.SetActive(true);
		Engine.Frame();
		return logic;
	}

	/// <summary>
	/// Reads the board as nine digits, one per cell in index order; an empty board reads
	/// "000000000".
	/// </summary>
	static string Board(TangramCellManager[] cells) => string.Concat(cells.Select(c => c.GetCombinationNumber()));

	[Fact]
	public void TangramShowsTheGoalScoresTheMatchingBoardAndAcceptsItsMirrors()
	{
		var logic = Tangram(out var cam, out _, out var cells);
		var window = (WindowTangram)logic.windowQuiz;
		logic.logicControl.DoStartQueue();
		Engine.Frame(40);
		// A random goal was shot and shown in the window under the question.
		string goal = logic.combinationData.Last().name;
		Assert.Matches("^[0-5]{9}$", goal);
		Assert.NotNull(window.image);
		Assert.Contains(Engine.Drawn, d => d.text == "Lay the pieces");
		Assert.Contains(Engine.Drawn, d => d.kind.Contains("Texture") && d.rect.height == d.rect.width / 2);
		Assert.Equal("000000000", Board(cells));
		// The goal laid cell by cell; a cell clicked twice is emptied.
		ClickAt(cam, cells[0].transform.position);
		// The square's offset is zero, so both clicks at the cell centre hit shape 5.
		ClickAt(cam, cells[0].transform.position);
		Assert.Equal(0, cells[0].GetCombinationNumber());
		for (int i = 0; i < 9; i++)
			if (goal[i] != '0') ClickAt(cam, cells[i].transform.position + shapeOffsets[goal[i] - '0']);
		Assert.Equal(goal, Board(cells));
		// The score is not given at once: it is still 0 after 25 frames and reaches 1 after 10
		// more.
		Engine.Frame(25);
		Assert.Equal(0f, logic.logicControl.scores.scoreRight);
		Engine.Frame(10);
		Assert.Equal(1f, logic.logicControl.scores.scoreRight);
		Assert.Equal(QuizButtonState.Next, window.GetButtonState());
		// Next: the board is cleared and the second card scores too.
		k.events.DoCustomEvent("OnQuizNextClicked", new object[1]);
		Engine.Frame(40);
		Assert.Equal("000000000", Board(cells));
		goal = logic.combinationData.Last().name;
		for (int i = 0; i < 9; i++)
			if (goal[i] != '0') ClickAt(cam, cells[i].transform.position + shapeOffsets[goal[i] - '0']);
		Engine.Frame(35);
		Assert.Equal(2f, logic.logicControl.scores.scoreRight);
		// The rules: the goal matches as it is, mirrored, or shifted, as the type allows.
		bool Valid(LogicTangramType type, string target, string board)
		{
			// Valid replaces the type and the goal list with a single target, so each check below
			// does not depend on the card shot earlier.
			logic.gameType = type;
			logic.combinationData = new[] { new LogicTangramCombinationData { name = target } };
			return logic.CombinationIsValid(board);
		}
		Assert.True(Valid(LogicTangramType.Quad, "520000000", "520000000"));
		Assert.False(Valid(LogicTangramType.Quad, "520000000", "530000000"));
		// Quad: mirrored across the diagonal, triangles 2 and 4 swapping.
		Assert.True(Valid(LogicTangramType.Quad, "100400000", "120000000"));
		Assert.False(Valid(LogicTangramType.Quad, "000520000", "520000000"));
		// Double: an empty first or last row lets it shift a row; else the rows mirror.
		Assert.True(Valid(LogicTangramType.Double, "000520000", "520000333"));
		Assert.True(Valid(LogicTangramType.Double, "520000000", "000520000"));
		Assert.False(Valid(LogicTangramType.Double, "520000000", "000000520"));
		// Here the rows swap top to bottom and the triangles turn with them: the target's 1 in the
		// top row becomes 4 in the bottom row, and its 2 in the bottom row becomes 3 in the top
		// row. Double accepts this and Quad does not.
		Assert.True(Valid(LogicTangramType.Double, "100050200", "300050400"));
		Assert.False(Valid(LogicTangramType.Quad, "100050200", "300050400"));
		// A question node chosen (as the inspector does) sets its goal when shown again.
		logic.ShowInspectorQuestion(0);
		logic.OnLanguageChanged();
		Assert.Equal("520000000", logic.combinationData.Last().name);
	}

	[Fact]
	public void TangramViewEffectsHideTheFarWallsAndTakeTheBackgroundColour()
	{
		// The camera at (5, 5, 5) is on the higher-X and higher-Z side of the origo at zero.
		var cam = SceneCamera(new Vector3(5, 5, 5), Vector3.zero);
		cam.backgroundColor = new Color(0.2f, 0.4f, 0.6f, 1f);
		Scene.Service();
		var walls = new[] { "lowX", "highX", "lowZ", "highZ" }.Select(name =>
		{
			var wall = new GameObject(name);
			Piece(name + " face").transform.parent = wall.transform;
			return wall;
		}).ToArray();
		var room = Scene.Inactive("Room");
		var mirror = room.AddComponent<TangramFakeMirrorManager>();
		mirror.origo = new GameObject("origo").transform;
		mirror.hideAtLowerX = new[] { walls[0] };
		mirror.hideAtHigherX = new[] { walls[1] };
		mirror.hideAtLowerZ = new[] { walls[2] };
		mirror.hideAtHigherZ = new[] { walls[3] };
		var material = Mat(Color.white);
		room.AddComponent<MeshRenderer>().sharedMaterial = material;
		room.AddComponent<TangramCamouflage>();
		room.SetActive(true);
		Engine.Frame();
		string Shown() => string.Concat(walls.Select(w => w.transform.GetChild(0).gameObject.activeSelf ? "1" : "0"));
		// Each digit is one wall's face, in the order lowX, highX, lowZ, highZ. With the camera on
		// the higher side the two higher walls are hidden, giving "1010"; moving it to the lower
		// side gives "0101".
		Assert.Equal("1010", Shown());
		// The camouflage copies the camera's background colour onto the room's shared material and
		// follows it when the colour changes.
		Assert.Equal(cam.backgroundColor, material.color);
		cam.transform.position = new Vector3(-5, 5, -5);
		cam.backgroundColor = Color.black;
		Engine.Frame();
		Assert.Equal("0101", Shown());
		Assert.Equal(Color.black, material.color);
	}

	[Fact]
	public void TangramEditorReadsTheCardImagesBesideTheData()
	{
		Tangram(out _, out var editor, out var cells);
		// The cards folder is one level above the data path.
		string cards = Path.Combine(Application.dataPath, "..", "cards");
		Directory.CreateDirectory(cards);
		// Only the names card_<nine digits>_quad.png and card_<nine digits>_double.png are read.
		// The name with no type, the one not starting with card and the .txt file are left out,
		// and the two names sharing 520000000 give a single entry.
		foreach (string name in new[] { "card_520000000_quad.png", "card_000123000_double.png", "card_520000000_double.png", "card_111111111.png", "photo_222222222_quad.png", "card_333333333_quad.txt" })
			File.WriteAllBytes(Path.Combine(cards, name), new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		// Setting the flag makes the editor read the folder on the next frame.
		editor.getCombinationStrings = true;
		Engine.Frame();
		Assert.Equal(new[] { "000123000", "520000000" }, editor.combinationStrings.OrderBy(c => c));
		// Stepping through the list lays each combination on the table; the print gives the XML lines.
		Assert.Equal(editor.combinationStrings[0], Board(cells));
		// With both flags set, one frame steps to the next combination and logs each combination
		// as a kerdes line with difficulty 0.
		editor.nextIndex = true;
		editor.printCombinationStrings = true;
		Engine.Frame();
		Assert.Equal(editor.combinationStrings[1], Board(cells));
		Assert.Contains(Engine.Log, l => l.message.Contains("<kerdes nolang_id=\"520000000\" nolang_difficulty=\"0\" />"));
	}

	/// <summary>
	/// Every part gets a box collider and a blue material; blue is the unselected colour the tests
	/// check for.
	/// </summary>
	static T Part<T>(string name, Transform parent, Vector3 position, Vector3 size) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = position;
		go.AddComponent<BoxCollider>().size = size;
		go.AddComponent<MeshRenderer>().material = Mat(Color.blue);
		return go.AddComponent<T>();
	}

	static LogicAlakzatokKirakasa2 CubePuzzle(out Camera cam, out CubeHandlerAlakzatokKirakasa[] cubes, out PositionHandlerAlakzatokKirakasa[] positions, out GameObject floor)
	{
		cam = SceneCamera(new Vector3(8, 12, 1), new Vector3(8, 0, 1));
		Scene.Service(xml: "<data><alakzatok><cim/><szoveg feladat=\"Build the shape\" elolnezet=\"Front\" oldalnezet=\"Side\" felulnezet=\"Top\" kesz=\"Well done\" vege=\"All done\"/></alakzatok></data>");
		var root = Scene.Inactive("alakzatok_kirakasa_egyszinu_ROOT");
		var cubeParent = new GameObject("kockak").transform;
		var positionParent = new GameObject("positions").transform;
		cubeParent.parent = positionParent.parent = root.transform;
		// Cubes kocka_1 to kocka_27 sit in three rows of nine, 0.6 apart, going back from z -1.5.
		// Index 10 is at (0.6, 0, -2.1). These are the homes the cubes return to.
		cubes = Enumerable.Range(0, 27).Select(i => Part<CubeHandlerAlakzatokKirakasa>("kocka_" + (i + 1), cubeParent, new Vector3(i % 9 * 0.6f, 0, -1.5f - i / 9 * 0.6f), new Vector3(0.4f, 0.1f, 0.4f))).ToArray();
		// The positions form a 3x3 grid, 1 apart, at y -0.06, so position 5 is at (2, -0.06, 1).
		positions = Enumerable.Range(0, 9).Select(i => Part<PositionHandlerAlakzatokKirakasa>("p_" + i, positionParent, new Vector3(i % 3, -0.06f, i / 3), new Vector3(0.8f, 0.02f, 0.8f))).ToArray();
		// The floor lies beyond the positions at z 4; clicking it sends the selected cube home.
		floor = Part<FloorHandlerAlakzatokKirakasa>("vissza", root.transform, new Vector3(1, -0.06f, 4), new Vector3(2, 0.02f, 0.8f)).gameObject;
		var window = new GameObject("Task").AddComponent<WindowQuizAlakzatokKirakasa>();
		window.imageHeightOffsets = new[] { 0, 0, 0 };
		var logicObject = Scene.Inactive("Puzzle");
		var logic = logicObject.AddComponent<LogicAlakzatokKirakasa2>();
		logic.windowFeladat = window;
		// A single audio source plays the click, put and cheer sounds.
		logic.clickSound = logic.putSound = logic.cheerSound = logicObject.AddComponent<AudioSource>();
		// There are twenty-one images, image_1 to image_21, and the number in the shown image's
		// name selects the target array.
		logic.images = Enumerable.Range(1, 21).Select(n => new Texture2D(40, 30) { name = "image_" + n }).ToArray();
		logic.rightSymbol = new GameObject("right");
		logic.rightSymbol.AddComponent<MeshRenderer>().material = Mat(Color.white);
		logic.doStartGame = true;
		root.SetActive(true);
		logicObject.SetActive(true);
		Engine.Frame();
		return logic;
	}

	/// <summary>
	/// Reads a private instance field by name through reflection; it fails if no field has that
	/// name.
	/// </summary>
	static object Field(object o, string name) => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

	[Fact]
	public void CubePuzzleIsDoneWhenTheBuildMatchesTheTargetTurned()
	{
		var logic = CubePuzzle(out var cam, out var cubes, out var positions, out var floor);
		var window = logic.windowFeladat;
		// The task card: the text, the picture of the target and its three view labels.
		Assert.True(window.enabled);
		Assert.Equal(new[] { "Front", "Side", "Top" }, window.labels);
		Engine.Frame();
		Assert.Contains(Engine.Drawn, d => d.text == "Build the shape");
		// For image_7 the target is the private field CUBE_7, a 3x3x3 grid whose filled cells hold
		// "kocka".
		var target = (string[,,])Field(logic, "CUBE_" + window.image.name.Substring("image_".Length));
		// A cube put where the target has none goes home on a floor click.
		var stray = cubes[0];
		ClickAt(cam, stray.transform.position);
		// Selecting a cube changes its colour away from blue, and sending it home makes it blue
		// again.
		Assert.NotEqual(Color.blue, stray.GetComponent<Renderer>().material.color);
		// Finds the first position whose target column has no cube in its bottom layer, so a cube
		// put there does not belong.
		int empty = Enumerable.Range(0, 9).First(c => target[c / 3, 2 - c % 3, 0] != "kocka");
		ClickAt(cam, positions[empty].transform.position);
		Assert.Equal(positions[empty].transform.position, stray.transform.position);
		ClickAt(cam, stray.transform.position);
		ClickAt(cam, floor.transform.position);
		// (0, 0, -1.5) is the home of cubes[0].
		Assert.Equal(new Vector3(0, 0, -1.5f), stray.transform.position);
		Assert.Equal(Color.blue, stray.GetComponent<Renderer>().material.color);
		// The target built turned a quarter: build column (x, y) = target column (y, 2 - x).
		int home = 1;
		for (int c = 0; c < 9; c++)
			for (int z = 0; z < 3 && target[c / 3, 2 - c % 3, z] == "kocka"; z++)
			{
				Assert.NotEqual("Well done", window.GetQuestion());
				var cube = cubes[home++];
				ClickAt(cam, cube.transform.position);
				// The click point's y is 0.1 × (z - 1): -0.1, 0 and 0.1 for layers 0 to 2, one
				// cube height apart.
				ClickAt(cam, positions[c].transform.position + new Vector3(0, 0.06f + 0.1f * (z - 1), 0));
				// Only x is checked, because the cube's height depends on its layer.
				Assert.Equal(positions[c].transform.position.x, cube.transform.position.x, 3);
			}
		Assert.Equal("Well done", window.GetQuestion());
		Engine.Frame();
		Assert.Contains(Engine.Drawn, d => d.kind == "Button" && d.text == ">>>");
		// While the finished screen shows, occlusion is off on every cube; the next task turns it
		// back on.
		Assert.All(cubes, c => Assert.False(c.occlusion));
		// Two seconds later the next task is set.
		string first = window.image.name;
		Engine.Frame(61);
		Assert.NotEqual(first, window.image.name);
		// (0.6, 0, -1.5) is the home of cubes[1], so the built cubes have been sent back.
		Assert.Equal(new Vector3(0.6f, 0, -1.5f), cubes[1].transform.position);
		Assert.All(cubes, c => Assert.True(c.occlusion));
	}

	[Fact]
	public void CubePuzzleStacksThreeHighPicksOnlyTopCubesAndTurnsButNeverMirrors()
	{
		var logic = CubePuzzle(out var cam, out var cubes, out var positions, out var floor);
		Color Tint(Component c) => c.GetComponent<Renderer>().material.color;
		var homes = cubes.Select(c => c.transform.position).ToArray();
		// Three cubes stack on a position; a fourth is not taken: the click picks the top cube instead.
		ClickAt(cam, cubes[0].transform.position);
		ClickAt(cam, positions[4].transform.position);
		// Each new cube is aimed just above the one before it. The fourth aim lands on cubes[2],
		// now the top cube, which is selected in place of cubes[3].
		for (int i = 1; i < 4; i++)
		{
			ClickAt(cam, cubes[i].transform.position);
			ClickAt(cam, cubes[i - 1].transform.position + new Vector3(0, 0.06f, 0));
		}
		// Layers are 0.1 apart, so the third cube sits 0.2 above the position.
		Assert.Equal(positions[4].transform.position + new Vector3(0, 0.2f, 0), cubes[2].transform.position);
		Assert.Equal(homes[3], cubes[3].transform.position);
		Assert.Equal(Color.blue, Tint(cubes[3]));
		// A cube under another is not picked; the top one goes home from the floor click.
		ClickAt(cam, floor.transform.position);
		Assert.Equal(homes[2], cubes[2].transform.position);
		Assert.Equal(Color.blue, Tint(cubes[0]));
		// The comparison: the target or a quarter turn of it about the vertical, never its mirror image.
		string[,,] Grid(params int[] cells)
		{
			var grid = new string[3, 3, 3];
			// Index i maps to grid[i / 9, i / 3 % 3, i % 3], so i = x * 9 + y * 3 + z; for
			// example, 22 is x 2, y 1, z 1.
			for (int i = 0; i < 27; i++) grid[i / 9, i / 3 % 3, i % 3] = System.Array.IndexOf(cells, i) < 0 ? "" : "kocka";
			return grid;
		}
		// An L of cells (x * 9 + y * 3 + z) with a cube on its short arm; turned; mirrored.
		var l = Grid(0, 9, 18, 3, 4);
		// The quarter turn moves the long arm from x 0–2 at y 0 to y 0–2 at x 2. The short arm
		// moves to x 1, y 0, and each cube keeps its height z.
		Assert.True(logic.ArrayEqualsWithRotate(Grid(18, 21, 24, 9, 10), l));
		// Here the short arm goes to x 2, y 1 instead, the L's mirror image, which is refused.
		Assert.False(logic.ArrayEqualsWithRotate(Grid(0, 9, 18, 21, 22), l));
	}
}
