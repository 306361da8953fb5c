using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static PuzzleTests;

/// <summary>The chemistry colouring game, the memory cards, the single-image quiz and the Hanoi robot arm.</summary>
public class GamesTests : SceneTest
{
	/// <summary>
	/// Takes a point in Unity screen space, where y grows upwards as WorldToScreenPoint returns it,
	/// and flips y because Engine.Click takes top-left coordinates. The two frames let the click be
	/// handled before the caller asserts.
	/// </summary>
	static void ClickScreen(Vector2 screen)
	{
		Engine.Click(screen.x, Screen.height - screen.y);
		Engine.Frame(2);
	}

	/// <summary>
	/// A primitive sphere comes with a collider, so a click can hit it. The test later reads this
	/// material's colour to see what the game recoloured.
	/// </summary>
	static GameObject Atom(string name, Vector3 position, Color color)
	{
		var atom = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		atom.name = name;
		atom.transform.position = position;
		atom.GetComponent<Renderer>().material = Mat(color);
		return atom;
	}

	/// <summary>
	/// Zero local scale leaves the GUITexture's size to its pixel inset alone. With text true, a
	/// GUIText is added as well, so the same object can show a label, as the evaluation mark and
	/// the icons do.
	/// </summary>
	static GUITexture GuiTexture(string name, bool text = false)
	{
		var go = new GameObject(name);
		go.transform.localScale = Vector3.zero;
		if (text) go.AddComponent<GUIText>();
		return go.AddComponent<GUITexture>();
	}

	[Fact]
	public void ChemistryColouringScoresEachAtomByTheTypeItWasColouredWith()
	{
		// The camera sits at z -10 facing the origin, so the atoms on the z 0 plane are in view.
		// GUILayer is the camera component that draws GUITextures and GUITexts.
		var cam = SceneCamera(new Vector3(0, 0, -10), Vector3.zero);
		cam.gameObject.AddComponent<GUILayer>();
		// The three attribute values are the messages the test later reads from the mark. The JSON
		// text is the evaluation band expected for two right answers out of three.
		Scene.Service(xml: "<data><molekula hibas=\"Wrong\" helyes=\"Right\" vege=\"The end\"/></data>", texts: "{\"windows\":{\"evaluate\":{\"evaluation_4\":\"60-79%\"}}}");
		var evaluate = new GameObject().AddComponent<ChemGameEvaluate>();
		// Created inactive so every field below is set before the component starts. It is switched
		// on only at the activation further down.
		var game = Scene.Inactive("Molecule").AddComponent<ChemGame>();
		var menu = game.menuHandler;
		(menu.header, menu.footer, menu.body, menu.window, menu.icon, menu.evaluate) = (GuiTexture("header"), GuiTexture("footer"), GuiTexture("body"), GuiTexture("window"), GuiTexture("icon"), GuiTexture("evaluate", true));
		menu.evaluate.gameObject.AddComponent<GUITextBlink>();
		var mark = menu.evaluate.GetComponent<GUIText>();
		game.cursorObj = new GameObject("cursor");
		// The cursor needs a child plane with a renderer, which is looked up by name and parented
		// under the cursor object.
		new GameObject("cursorPlane").AddComponent<MeshRenderer>().material = Mat(Color.white);
		GameObject.Find("cursorPlane").transform.parent = game.cursorObj.transform;
		Color carbon = new Color(0.5f, 0.5f, 0.5f, 1f), oxygen = Color.red;
		// C1 at x -2, C2 at x 2 and O1 at y 2 are spread apart so their screen points never
		// overlap.
		GameObject c1 = Atom("C1", new Vector3(-2, 0, 0), carbon), c2 = Atom("C2", new Vector3(2, 0, 0), carbon), o1 = Atom("O1", new Vector3(0, 2, 0), oxygen);
		var bond = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
		bond.name = "bond C1";
		// The bond sits between and below the atoms, so a click on it hits the bond rather than
		// C1.
		bond.transform.position = new Vector3(-1, -1, 0);
		bond.transform.parent = c1.transform;
		// typeID is the atom's true type and indexes gameData, with 0 for carbon and 1 for oxygen.
		// Labels go to z -20, behind the camera, so clicks never reach them. Only C1 owns the
		// bond.
		AtomContainerClass Container(int type, GameObject atom) => new AtomContainerClass { typeID = type, atomObj = atom, textObj = Atom(atom.name + " label", Vector3.back * 20, Color.white), rodObj = atom == c1 ? bond : null };
		game.gameData = new[]
		{
			new AtomTypeContainerClass { name = "C", color = carbon, atoms = new[] { Container(0, c1), Container(0, c2) } },
			new AtomTypeContainerClass { name = "O", color = oxygen, atoms = new[] { Container(1, o1) } },
		};
		// Each icon's type ID is its index, so icon 0 picks carbon and icon 1 oxygen, and its
		// colour comes from that gameData entry.
		menu.items = new[] { "Carbon", "Oxygen" }.Select((label, i) =>
		{
			var icon = GuiTexture(label, true).gameObject.AddComponent<IconHandler>();
			(icon.label, icon.atomContainerTypeID, icon.color, icon.logic) = (label, i, game.gameData[i].color, game);
			return icon;
		}).ToArray();
		game.blinkCurveRight = game.blinkCurveWrong = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(1, 1));
		// play set to true makes the game start playing as soon as it is activated.
		game.controls = new ChemGameControlClass { play = true };
		game.gameObject.SetActive(true);
		Engine.Frame(5);
		Vector2 At(GameObject go) => cam.WorldToScreenPoint(go.transform.position);
		Vector2 Icon(int i) => menu.items[i].GetComponent<GUITexture>().GetScreenRect().center;
		// Oxygen picked: the oxygen atom is right, a carbon atom coloured oxygen wrong.
		ClickScreen(Icon(1));
		ClickScreen(At(o1));
		Assert.Equal("Right", mark.text);
		ClickScreen(At(c2));
		Assert.Equal(oxygen, c2.GetComponent<Renderer>().material.color);
		Assert.Equal("Wrong", mark.text);
		Assert.Equal(1, game.revealedCount);
		// Carbon: a click on the bond colours the first carbon atom and its bond.
		ClickScreen(Icon(0));
		// Clicking the bond colours its atom through rodObj, and the bond takes the carbon colour
		// too.
		ClickScreen(At(bond));
		Assert.Equal(carbon, bond.GetComponent<Renderer>().material.color);
		Assert.Equal(2, game.revealedCount);
		// Recolouring C2 as carbon reveals the last atom. The ten frames let the end screen and
		// the evaluation appear.
		ClickScreen(At(c2));
		Engine.Frame(10);
		// All revealed: the evaluation gets 2 right (C1, O1) of 3.
		Assert.False(game.isPlaying);
		Assert.Equal("The end", mark.text);
		// Two right out of three is about 66.7%, which falls in the 60-79% band.
		Assert.Contains(Engine.Drawn, d => d.text == "60-79%");
		// The restart event goes out with a single null argument. The checks after it show the
		// game playing again with its count reset and the evaluation window fading out.
		k.events.DoCustomEvent("OnEvaluateRestartClicked", new object[1]);
		Engine.Frame();
		Assert.True(game.isPlaying);
		Assert.Equal(0, game.revealedCount);
		Assert.Equal(GUIFadingState.FadingOut, evaluate.GetFadingState());
	}

	[Fact]
	public void MemoryCardsRemoveMatchingPairsTurnBackOthersAndScoreTheLast()
	{
		// The cards lie between x -6 and -1.5, so the camera looks at x -3 to keep the whole row
		// in view.
		var cam = SceneCamera(new Vector3(-3, 0, -10), new Vector3(-3, 0, 0));
		Scene.Service();
		var board = Scene.Inactive("Cards");
		for (int i = 0; i < 4; i++)
		{
			var card = GameObject.CreatePrimitive(PrimitiveType.Cube);
			card.transform.parent = board.transform;
			card.transform.position = new Vector3(-6 + i * 1.5f, 0, 0);
			card.transform.localScale = new Vector3(1, 1.4f, 0.05f);
		}
		var memory = board.AddComponent<MemGameLogic>();
		// Two pictures for four cards deal each picture twice, as the sorted check below confirms.
		memory.pics = new Texture[] { new Texture2D(4, 4) { name = "apple" }, new Texture2D(4, 4) { name = "pear" } };
		// LogicControl runs the logic, and DoStartQueue starts it.
		board.AddComponent<LogicControl>().logics = new Logic[] { memory };
		board.SetActive(true);
		memory.logicControl.DoStartQueue();
		Engine.Frame();
		var cards = board.GetComponentsInChildren<Renderer>();
		string Pic(Renderer r) => r.material.mainTexture.name;
		Assert.Equal(new[] { "apple", "apple", "pear", "pear" }, cards.Select(Pic).OrderBy(n => n));
		// The cards are picked by texture name rather than by position, so the test holds for any
		// dealing order.
		Renderer first = cards[0], match = cards.Skip(1).First(c => Pic(c) == Pic(first)), other = cards.First(c => Pic(c) != Pic(first));
		void Turn(params Renderer[] pair) { foreach (var card in pair) ClickScreen(cam.WorldToScreenPoint(card.transform.position)); }
		// A card counts as face up once it has turned past 170 degrees about y.
		bool Up(Renderer card) => card.transform.localEulerAngles.y > 170;
		// Two different cards turn up, then back after a second.
		Turn(first, other);
		Engine.Frame(15);
		Assert.True(Up(first) && Up(other));
		Engine.Frame(40);
		Assert.False(Up(first) || Up(other));
		// A pair is taken off; the last pair scores right.
		Turn(first, match);
		Engine.Frame(40);
		// A matched pair is taken off by disabling both renderers.
		Assert.False(first.enabled || match.enabled);
		// The first pair scores nothing; only the last pair adds to scoreRight.
		Assert.Equal(0f, memory.logicControl.scores.scoreRight);
		// The cards still enabled are exactly the last pair.
		Turn(cards.Where(c => c.enabled).ToArray());
		Engine.Frame(40);
		Assert.Equal(1f, memory.logicControl.scores.scoreRight);
		// The second step deals the cards again.
		Assert.Equal(1, memory.logicControl.scores.current);
		Assert.True(memory.miniGameEnabled && cards.All(c => c.enabled));
	}

	/// <summary>
	/// Builds a PNG of the given size whose pixels are all zero. Each row is one filter byte plus
	/// three bytes per pixel, all zlib-compressed. For example, 80 by 40 gives (80 * 3 + 1) * 40 =
	/// 9640 raw bytes.
	/// </summary>
	static byte[] Png(int width, int height)
	{
		var idat = new MemoryStream();
		// leaveOpen true keeps idat readable after disposing the zlib stream, which is what
		// flushes the compressed bytes into it.
		using (var zlib = new ZLibStream(idat, CompressionLevel.Fastest, true)) zlib.Write(new byte[(width * 3 + 1) * height]);
		var png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		// BitConverter writes in machine order, so reversing first yields the big-endian order PNG
		// needs on a little-endian machine.
		byte[] BigEndian(int n) => BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(n));
		void Chunk(string type, byte[] data)
		{
			png.Write(BigEndian(data.Length));
			png.Write(System.Text.Encoding.ASCII.GetBytes(type));
			png.Write(data);
			png.Write(new byte[4]);
		}
		// The header holds the width and height as big-endian integers, then its five one-byte
		// fields.
		Chunk("IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
		Chunk("IDAT", idat.ToArray());
		Chunk("IEND", new byte[0]);
		return png.ToArray();
	}

	/// <summary>
	/// Builds an inactive quiz with an image quad, a background quad and a 4 by 3 frame that loaded
	/// images are fitted into. It also sets up three 0.5 s move clips, wraps the quiz in a
	/// LogicControl and activates it. The caller still has to call DoStartQueue.
	/// </summary>
	static LogicSingleImageQuiz ImageQuiz()
	{
		GameObject Plane(Vector3 scale)
		{
			var plane = GameObject.CreatePrimitive(PrimitiveType.Quad);
			plane.transform.localScale = scale;
			return plane;
		}
		var go = Scene.Inactive("Image quiz");
		var quiz = go.AddComponent<LogicSingleImageQuiz>();
		var settings = quiz.imageSettings;
		(settings.imagePlane, settings.imagePlaneBg, settings.imagePlaneMax) = (Plane(Vector3.one), Plane(Vector3.one), Plane(new Vector3(4, 3, 1)));
		settings.imageTitle = new GameObject("title").AddComponent<kText3D>();
		settings.imagePlaneMove = settings.imagePlane.AddComponent<Animation>();
		(settings.imagePlaneMoveReset, settings.imagePlaneMoveUp, settings.imagePlaneMoveDown) = (new AnimationClip { name = "reset", length = 0.5f }, new AnimationClip { name = "up", length = 0.5f }, new AnimationClip { name = "down", length = 0.5f });
		settings.imagePlaneMove.clip = settings.imagePlaneMoveReset;
		quiz.windowQuiz = new GameObject("Window").AddComponent<WindowQuiz>();
		go.AddComponent<LogicControl>().logics = new Logic[] { quiz };
		go.SetActive(true);
		return quiz;
	}

	/// <summary>
	/// A single image entry with its title, file name, question and two answers. The test expects
	/// choosing "A castle" to score right.
	/// </summary>
	const string ImageXml = "<data><kepek><kep cim=\"The castle\" nolang_kep=\"castle.png\" kerdes=\"What is it?\" valasz1=\"A castle\" valasz2=\"A church\"/></kepek></data>";

	static void External(string folder)
	{
		k.dataSource.accessMode = DataAccessMode.External;
		// The base URL is a file URI under the engine's data folder, so the quiz reads its image
		// from disk as if it were downloading it.
		k.dataSource.SetBaseUrl(new Uri(Path.Combine(Engine.DataFolder, folder)).AbsoluteUri);
	}

	[Fact]
	public void SingleImageQuizFitsTheLoadedImageAndShowsItsTitleAfterTheAnswer()
	{
		SceneCamera(new Vector3(0, 0, -10), Vector3.zero);
		Scene.Service(xml: ImageXml);
		// The file goes under images/quiz beneath the base folder, which is where the quiz looks
		// for castle.png.
		string folder = Path.Combine(Engine.DataFolder, "site", "images", "quiz");
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(Path.Combine(folder, "castle.png"), Png(80, 40));
		External("site");
		var quiz = ImageQuiz();
		var settings = quiz.imageSettings;
		quiz.logicControl.DoStartQueue();
		Engine.Frame(30);
		// The image came down onto the plane, fitted 2:1 into the 4×3 frame.
		Assert.Equal(80, settings.imagePlane.GetComponent<Renderer>().material.mainTexture.width);
		// 80 by 40 is 2:1. Fitted into the 4 by 3 frame, the width limits it: 4 wide, so 2 high.
		Assert.Equal(new Vector3(4, 2, 1), settings.imagePlane.transform.localScale);
		Assert.Equal("The castle", settings.imageTitle.text);
		Assert.False(settings.imageTitle.visible);
		var answer = Engine.Drawn.Last(d => d.text == "A castle");
		// Drawn rects are in top-left GUI coordinates, so y is flipped back to screen space before
		// ClickScreen.
		ClickScreen(new Vector2(answer.rect.center.x, Screen.height - answer.rect.center.y));
		Assert.Equal(1f, quiz.logicControl.scores.scoreRight);
		Assert.True(settings.imageTitle.visible);
		// A failed download: a warning, and the plane stays hidden.
		var failed = ImageQuiz();
		// The "nowhere" folder is never created, so the download fails.
		External("nowhere");
		failed.logicControl.DoStartQueue();
		Engine.Frame(30);
		Assert.Contains(Engine.Log, l => l.type == LogType.Warning && l.message.Contains("Image load error"));
		Assert.False(failed.imageSettings.imagePlane.GetComponent<Renderer>().enabled);
		// The internal files' image of that name.
		k.dataSource.accessMode = DataAccessMode.Internal;
		// The internal image is matched by the name "castle", without the file's extension.
		k.dataSource.internalFiles.images = new[] { new Texture2D(30, 60) { name = "castle" } };
		var inside = ImageQuiz();
		inside.logicControl.DoStartQueue();
		Engine.Frame(30);
		// 30 by 60 is 1:2, so the frame's height of 3 limits it and the width becomes 1.5.
		Assert.Equal(new Vector3(1.5f, 3, 1), inside.imageSettings.imagePlane.transform.localScale);
	}

	[Fact]
	public void HanoiArmMovesALegalPushAndBeepsAtAnIllegalOneWhileTheCountersFollow()
	{
		var go = Scene.Inactive("Hanoi");
		var handler = go.AddComponent<HanoiRobotArmHandler>();
		// Three rods at x 0, 2 and 4; the button below pushes disks from the first rod to the
		// last.
		var rods = Enumerable.Range(0, 3).Select(i => new GameObject("rod", typeof(HanoiRobotArmHandlerRod)) { transform = { position = Vector3.right * i * 2 } }.GetComponent<HanoiRobotArmHandlerRod>()).ToArray();
		(handler.rodFrom, handler.rodTemp, handler.rodTo) = (rods[0], rods[1], rods[2]);
		handler.disks = Enumerable.Range(0, 4).Select(i => new GameObject("disk" + i).transform).ToArray();
		Renderer Button() => new GameObject("button").AddComponent<MeshRenderer>();
		var start = go.AddComponent<HanoiRobotArmStartPanelHandler>();
		(start.handler, start.minusButton, start.manualButton) = (handler, Button(), Button());
		var panel = go.AddComponent<HanoiRobotArmControlPanelHandler>();
		(panel.handler, panel.beepSound) = (handler, Sound("beep"));
		// The same material serves as both active and inactive, so after a flash the button is
		// back to active.
		Material active = Mat(Color.white), right = Mat(Color.green), wrong = Mat(Color.red);
		var fromTo = Button();
		panel.functions = new[] { new HanoiRobotArmControlPanelHandlerFunctionStruct { button = fromTo, rodFrom = rods[0], rodTo = rods[2], activeButton = active, inactiveButton = active, rightButton = right, wrongButton = wrong } };
		// The hub has two displays: counter follows the arm's step count, and max follows the
		// start panel's move count.
		var hub = go.AddComponent<HanoiRobotArmCounterPanelHub>();
		(hub.counter, hub.max) = (new GameObject().AddComponent<HanoiRobotArmCounterPanelHandler>(), new GameObject().AddComponent<HanoiRobotArmCounterPanelHandler>());
		hub.counter.hanoiRobotArmHandler = hub.max.hanoiRobotArmHandler = handler;
		hub.max.hanoiRobotArmStartPanelHandler = start;
		start.counterHubs = new[] { hub };
		go.SetActive(true);
		Engine.Frame();
		// 3 disks take 7 moves; minus: 2 disks, 3 moves.
		Assert.Equal(7, hub.max.displayedNumber);
		start.SendMessage("ButtonPush", new object[] { start.minusButton.gameObject });
		Engine.Frame();
		// The display holds four digits, most significant first, so 3 reads 0, 0, 0, 3.
		Assert.Equal(new[] { 0, 0, 0, 3 }, hub.max.digits);
		Assert.Equal(new[] { 1, 0 }, rods[0].disks);
		start.SendMessage("ButtonPush", new object[] { start.manualButton.gameObject });
		Engine.Frame(31);
		// A legal push flashes right; a quarter second later the arm moves the disk.
		panel.SendMessage("ButtonPush", new object[] { fromTo.gameObject });
		Engine.Frame();
		Assert.Same(right, fromTo.sharedMaterial);
		Assert.Equal(0, handler.stepCount);
		Engine.Frame(8);
		Assert.True(handler.stepCount == 1 && fromTo.sharedMaterial == active);
		// Waits up to 300 frames while GetArmReady returns 0, that is, until the arm has finished
		// its move.
		for (int i = 0; i < 300 && handler.animationControl.GetArmReady() == 0; i++) Engine.Frame();
		// The moved disk now sits at position 0 of the target rod.
		Assert.Equal(rods[2].GetDiskPosition(0), handler.disks[0].position);
		Assert.Equal(1, hub.counter.displayedNumber);
		// An illegal push (big disk onto small): a beep, a wrong flash, no move.
		panel.SendMessage("ButtonPush", new object[] { fromTo.gameObject });
		Engine.Frame();
		Assert.True(panel.beepSound.isPlaying);
		Assert.Same(wrong, fromTo.sharedMaterial);
		Engine.Frame(10);
		// Neither the step count nor rod 0's single disk changed after the refused push.
		Assert.True(handler.stepCount == 1 && rods[0].disks.Count == 1);
	}
}
