using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The chemistry colouring game, the memory cards, the single-image quiz and the Hanoi robot arm.</summary>
public class GamesTests : SceneTest
{
	static void ClickScreen(Vector2 screen)
	{
		Engine.Click(screen.x, Screen.height - screen.y);
		Engine.Frame(2);
	}

	static GameObject Atom(string name, Vector3 position, Color color)
	{
		var atom = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		atom.name = name;
		atom.transform.position = position;
		atom.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse")) { color = color };
		return atom;
	}

	static GUITexture Gui(string name, Transform parent, bool text = false)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localScale = Vector3.zero;
		if (text) go.AddComponent<GUIText>();
		return go.AddComponent<GUITexture>();
	}

	/// <summary>The evaluation window's texts: each score band names itself.</summary>
	internal const string Bands = "{\"windows\":{\"evaluate\":{\"evaluation_1\":\"0-19%\",\"evaluation_2\":\"20-39%\",\"evaluation_3\":\"40-59%\",\"evaluation_4\":\"60-79%\",\"evaluation_5\":\"80-99%\",\"evaluation_6\":\"100%\"}}}";

	[Fact]
	public void ChemistryColouringScoresEachAtomByTheTypeItWasColouredWith()
	{
		var cam = PuzzleTests.SceneCamera(new Vector3(0, 0, -10), Vector3.zero);
		cam.gameObject.AddComponent<GUILayer>();
		Scene.Service(xml: "<data><molekula hibas=\"Wrong\" helyes=\"Right\" vege=\"The end\"/></data>", texts: Bands);
		var evaluate = Scene.Inactive("Evaluate").AddComponent<ChemGameEvaluate>();
		evaluate.gameObject.SetActive(true);
		var menu = new GameObject("Menu").transform;
		var game = Scene.Inactive("Molecule").AddComponent<ChemGame>();
		game.menuHandler.header = Gui("header", menu);
		game.menuHandler.footer = Gui("footer", menu);
		game.menuHandler.body = Gui("body", menu);
		game.menuHandler.window = Gui("window", menu);
		game.menuHandler.icon = Gui("icon", menu);
		game.menuHandler.evaluate = Gui("evaluate", menu, true);
		game.menuHandler.evaluate.gameObject.AddComponent<GUITextBlink>();
		game.cursorObj = new GameObject("cursor");
		new GameObject("cursorPlane").AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
		GameObject.Find("cursorPlane").transform.parent = game.cursorObj.transform;
		Color carbon = Color.gray, oxygen = Color.red;
		var c1 = Atom("C1", new Vector3(-2, 0, 0), carbon);
		var c2 = Atom("C2", new Vector3(2, 0, 0), carbon);
		var o1 = Atom("O1", new Vector3(0, 2, 0), oxygen);
		var bond = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
		bond.name = "bond C1";
		bond.transform.position = new Vector3(-1, -1, 0);
		bond.transform.parent = c1.transform;
		AtomContainerClass Container(int type, GameObject atom) => new AtomContainerClass { typeID = type, atomObj = atom, textObj = Atom(atom.name + " label", atom.transform.position + Vector3.back * 20, Color.white), rodObj = atom == c1 ? bond : null };
		game.gameData = new[]
		{
			new AtomTypeContainerClass { name = "C", color = carbon, atoms = new[] { Container(0, c1), Container(0, c2) } },
			new AtomTypeContainerClass { name = "O", color = oxygen, atoms = new[] { Container(1, o1) } },
		};
		game.menuHandler.items = new[] { "Carbon", "Oxygen" }.Select((label, i) =>
		{
			var icon = Gui(label, menu, true).gameObject.AddComponent<IconHandler>();
			icon.label = label;
			icon.atomContainerTypeID = i;
			icon.color = game.gameData[i].color;
			icon.logic = game;
			return icon;
		}).ToArray();
		game.blinkCurveRight = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(1, 1));
		game.blinkCurveWrong = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(1, 0));
		game.controls = new ChemGameControlClass { play = true };
		game.gameObject.SetActive(true);
		Engine.Frame(5);
		Assert.True(game.isPlaying);
		Vector2 At(GameObject go) => cam.WorldToScreenPoint(go.transform.position);
		Vector2 Icon(int i) => game.menuHandler.items[i].GetComponent<GUITexture>().GetScreenRect().center;
		// Oxygen picked in the menu: the oxygen atom is right; a carbon atom coloured oxygen is wrong.
		ClickScreen(Icon(1));
		Assert.Equal(1, game.selectedTypeID);
		ClickScreen(At(o1));
		Assert.Equal(oxygen, o1.GetComponent<Renderer>().material.color);
		Assert.Equal("Right", game.menuHandler.evaluate.GetComponent<GUIText>().text);
		ClickScreen(At(c2));
		Assert.Equal(oxygen, c2.GetComponent<Renderer>().material.color);
		Assert.Equal("Wrong", game.menuHandler.evaluate.GetComponent<GUIText>().text);
		Assert.Equal(1, game.revealedCount);
		// Carbon: its bond colours the first carbon atom and bond, then the second carbon is revealed too.
		ClickScreen(Icon(0));
		ClickScreen(At(bond));
		Assert.Equal(carbon, bond.GetComponent<Renderer>().material.color);
		Assert.Equal(2, game.revealedCount);
		Assert.False(evaluate.enabled);
		ClickScreen(At(c2));
		Engine.Frame();
		// All revealed: the game ends and the evaluation gets 2 right (C1, O1) and 1 wrong (C2) of 3.
		Assert.False(game.isPlaying);
		Assert.True(evaluate.enabled);
		Assert.Equal("The end", game.menuHandler.evaluate.GetComponent<GUIText>().text);
		Engine.Frame(10);
		Assert.Contains(Engine.Drawn, d => d.text == "60-79%");
		k.events.DoCustomEvent("OnEvaluateRestartClicked", new object[1]);
		Engine.Frame();
		Assert.True(game.isPlaying);
		Assert.Equal(0, game.revealedCount);
		Assert.False(evaluate.enabled && evaluate.GetFadingState() != GUIFadingState.FadingOut);
	}

	[Fact]
	public void MemoryCardsRemoveMatchingPairsTurnBackOthersAndScoreTheLast()
	{
		var cam = PuzzleTests.SceneCamera(new Vector3(-3, 0, -10), new Vector3(-3, 0, 0));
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
		memory.pics = new Texture[] { new Texture2D(4, 4) { name = "apple" }, new Texture2D(4, 4) { name = "pear" } };
		board.AddComponent<LogicControl>().logics = new Logic[] { memory };
		board.SetActive(true);
		memory.logicControl.DoStartQueue();
		Engine.Frame();
		var cards = board.GetComponentsInChildren<Renderer>();
		string Pic(Renderer r) => r.material.mainTexture.name;
		Assert.Equal(new[] { "apple", "apple", "pear", "pear" }, cards.Select(Pic).OrderBy(n => n));
		Renderer first = cards[0], match = cards.Skip(1).First(c => Pic(c) == Pic(first)), other = cards.First(c => Pic(c) != Pic(first));
		void Turn(Renderer card) => ClickScreen(cam.WorldToScreenPoint(card.transform.position));
		// Two different cards turn face up, then back after a second.
		Turn(first);
		Turn(other);
		Engine.Frame(15);
		Assert.True(first.transform.localEulerAngles.y > 170 && other.transform.localEulerAngles.y > 170);
		Engine.Frame(40);
		Assert.True(first.transform.localEulerAngles.y < 10 && other.transform.localEulerAngles.y < 10);
		Assert.True(first.enabled && other.enabled);
		// A pair: both are taken off the table.
		Turn(first);
		Turn(match);
		Engine.Frame(40);
		Assert.False(first.enabled || match.enabled);
		Assert.Equal(0f, memory.logicControl.scores.scoreRight);
		// The last pair scores the game right.
		var rest = cards.Where(c => c.enabled).ToArray();
		Turn(rest[0]);
		Turn(rest[1]);
		Engine.Frame(40);
		Assert.Equal(1f, memory.logicControl.scores.scoreRight);
	}

	/// <summary>A black PNG of the given size, as an image file holds it.</summary>
	static byte[] Png(int width, int height)
	{
		var idat = new MemoryStream();
		using (var zlib = new ZLibStream(idat, CompressionLevel.Fastest, true)) zlib.Write(new byte[(width * 3 + 1) * height]);
		var png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		void Chunk(string type, byte[] data)
		{
			byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body) { crc ^= b; for (int i = 0; i < 8; i++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1)); }
			png.Write(System.BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(data.Length)));
			png.Write(body);
			png.Write(System.BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(~crc)));
		}
		var header = new byte[13];
		System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header, width);
		System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
		header[8] = 8;
		header[9] = 2;
		Chunk("IHDR", header);
		Chunk("IDAT", idat.ToArray());
		Chunk("IEND", new byte[0]);
		return png.ToArray();
	}

	static LogicSingleImageQuiz ImageQuiz(Camera cam)
	{
		GameObject Plane(string name, Vector3 scale)
		{
			var plane = GameObject.CreatePrimitive(PrimitiveType.Quad);
			plane.name = name;
			plane.transform.localScale = scale;
			return plane;
		}
		var go = Scene.Inactive("Image quiz");
		var quiz = go.AddComponent<LogicSingleImageQuiz>();
		var settings = quiz.imageSettings;
		settings.imagePlane = Plane("image", Vector3.one);
		settings.imagePlaneBg = Plane("frame", Vector3.one);
		settings.imagePlaneMax = Plane("max", new Vector3(4, 3, 1));
		settings.imageTitle = new GameObject("title").AddComponent<kText3D>();
		settings.imagePlaneMove = settings.imagePlane.AddComponent<Animation>();
		settings.imagePlaneMoveReset = new AnimationClip { name = "reset", length = 0.5f };
		settings.imagePlaneMoveUp = new AnimationClip { name = "up", length = 0.5f };
		settings.imagePlaneMoveDown = new AnimationClip { name = "down", length = 0.5f };
		settings.imagePlaneMove.clip = settings.imagePlaneMoveReset;
		quiz.windowQuiz = Scene.Inactive("Window").AddComponent<WindowQuiz>();
		go.AddComponent<LogicControl>().logics = new Logic[] { quiz };
		quiz.windowQuiz.gameObject.SetActive(true);
		go.SetActive(true);
		return quiz;
	}

	const string ImageXml = "<data><kepek><kep cim=\"The castle\" nolang_kep=\"castle.png\" kerdes=\"What is it?\" valasz1=\"A castle\" valasz2=\"A church\"/></kepek></data>";

	[Fact]
	public void SingleImageQuizFitsTheDownloadedImageAndShowsItsTitleAfterTheAnswer()
	{
		var cam = PuzzleTests.SceneCamera(new Vector3(0, 0, -10), Vector3.zero);
		Scene.Service(xml: ImageXml);
		string folder = Path.Combine(Engine.DataFolder, "site", "images", "quiz");
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(Path.Combine(folder, "castle.png"), Png(80, 40));
		k.dataSource.accessMode = DataAccessMode.External;
		k.dataSource.SetBaseUrl(new System.Uri(Path.Combine(Engine.DataFolder, "site")).AbsoluteUri);
		var quiz = ImageQuiz(cam);
		var settings = quiz.imageSettings;
		quiz.logicControl.DoStartQueue();
		Engine.Frame(30);
		// The image came down, is on the plane and fills the 4×3 frame's width at its 2:1 aspect.
		Assert.Equal(80, settings.imagePlane.GetComponent<Renderer>().material.mainTexture.width);
		Assert.Equal(new Vector3(4, 2, 1), settings.imagePlane.transform.localScale);
		Assert.True(settings.imagePlane.GetComponent<Renderer>().enabled);
		Assert.Equal("The castle", settings.imageTitle.text);
		Assert.False(settings.imageTitle.visible);
		var answer = Engine.Drawn.Last(d => d.text == "A castle");
		ClickScreen(new Vector2(answer.rect.center.x, Screen.height - answer.rect.center.y));
		Assert.Equal(1f, quiz.logicControl.scores.scoreRight);
		Assert.True(settings.imageTitle.visible);
	}

	[Fact]
	public void SingleImageQuizTakesInternalImagesAndKeepsThePlaneHiddenWhenTheDownloadFails()
	{
		var cam = PuzzleTests.SceneCamera(new Vector3(0, 0, -10), Vector3.zero);
		Scene.Service(xml: ImageXml);
		k.dataSource.internalFiles.images = new[] { new Texture2D(30, 60) { name = "castle" } };
		var quiz = ImageQuiz(cam);
		quiz.logicControl.DoStartQueue();
		Engine.Frame(30);
		Assert.Equal("castle", quiz.imageSettings.imagePlane.GetComponent<Renderer>().material.mainTexture.name);
		Assert.Equal(new Vector3(1.5f, 3, 1), quiz.imageSettings.imagePlane.transform.localScale);
		// Downloaded from where there is no such file: a warning, and the plane stays hidden.
		var other = ImageQuiz(cam);
		k.dataSource.accessMode = DataAccessMode.External;
		k.dataSource.SetBaseUrl(new Uri(Path.Combine(Engine.DataFolder, "nowhere")).AbsoluteUri);
		other.logicControl.DoStartQueue();
		Engine.Frame(30);
		Assert.Contains(Engine.Log, l => l.type == LogType.Warning && l.message.Contains("Image load error"));
		Assert.False(other.imageSettings.imagePlane.GetComponent<Renderer>().enabled);
	}

	static AudioSource Sound(GameObject go)
	{
		var source = go.AddComponent<AudioSource>();
		source.clip = AudioClip.Create("beep", 4410, 1, 44100, false, false, null, null);
		return source;
	}

	[Fact]
	public void HanoiArmMovesALegalPushAndBeepsAtAnIllegalOneWhileTheCountersFollow()
	{
		var go = Scene.Inactive("Hanoi");
		var handler = go.AddComponent<HanoiRobotArmHandler>();
		var rods = new HanoiRobotArmHandlerRod[3];
		for (int i = 0; i < 3; i++)
		{
			rods[i] = new GameObject("rod" + i).AddComponent<HanoiRobotArmHandlerRod>();
			rods[i].transform.position = new Vector3(i * 2, 0, 0);
		}
		handler.rodFrom = rods[0];
		handler.rodTemp = rods[1];
		handler.rodTo = rods[2];
		handler.disks = Enumerable.Range(0, 4).Select(i => new GameObject("disk" + i).transform).ToArray();
		Renderer Button(string name) => new GameObject(name).AddComponent<MeshRenderer>();
		var start = go.AddComponent<HanoiRobotArmStartPanelHandler>();
		start.handler = handler;
		start.minusButton = Button("minus");
		start.manualButton = Button("manual");
		var panel = go.AddComponent<HanoiRobotArmControlPanelHandler>();
		panel.handler = handler;
		panel.beepSound = Sound(go);
		Material active = new Material(Shader.Find("Diffuse")) { name = "active" }, right = new Material(Shader.Find("Diffuse")) { name = "right" }, wrong = new Material(Shader.Find("Diffuse")) { name = "wrong" };
		HanoiRobotArmControlPanelHandlerFunctionStruct Function(string name, int from, int to) => new HanoiRobotArmControlPanelHandlerFunctionStruct { button = Button(name), rodFrom = rods[from], rodTo = rods[to], activeButton = active, inactiveButton = active, rightButton = right, wrongButton = wrong };
		panel.functions = new[] { Function("from-to", 0, 2), Function("from-temp", 0, 1) };
		HanoiRobotArmCounterPanelHandler Counter(string name) => new GameObject(name).AddComponent<HanoiRobotArmCounterPanelHandler>();
		var hub = go.AddComponent<HanoiRobotArmCounterPanelHub>();
		hub.counter = Counter("steps");
		hub.max = Counter("solution");
		hub.counter.hanoiRobotArmHandler = hub.max.hanoiRobotArmHandler = handler;
		hub.max.hanoiRobotArmStartPanelHandler = start;
		start.counterHubs = new[] { hub };
		go.SetActive(true);
		Engine.Frame();
		// Three disks chosen: 7 moves solve them; a minus push makes it two disks and 3 moves.
		Assert.Equal(7, hub.max.displayedNumber);
		start.SendMessage("ButtonPush", new object[] { start.minusButton.gameObject });
		Engine.Frame();
		Assert.Equal(new[] { 0, 0, 0, 3 }, hub.max.digits);
		Assert.Equal(new[] { 1, 0 }, rods[0].disks);
		start.SendMessage("ButtonPush", new object[] { start.manualButton.gameObject });
		Engine.Frame(31);
		// A legal push: the button flashes right, and after a quarter second the arm takes the small disk over.
		var fromTo = panel.functions[0].button;
		panel.SendMessage("ButtonPush", new object[] { fromTo.gameObject });
		Engine.Frame();
		Assert.Equal("right", fromTo.sharedMaterial.name);
		Assert.Equal(0, handler.stepCount);
		Engine.Frame(8);
		Assert.Equal(1, handler.stepCount);
		Assert.Equal("active", fromTo.sharedMaterial.name);
		for (int i = 0; i < 300 && handler.animationControl.GetArmReady() == 0; i++) Engine.Frame();
		Assert.Equal(new[] { 0 }, rods[2].disks);
		Assert.Equal(rods[2].GetDiskPosition(0), handler.disks[0].position);
		Assert.Equal(1, hub.counter.displayedNumber);
		// An illegal push (the big disk onto the small one): a beep and a wrong flash, no move.
		panel.SendMessage("ButtonPush", new object[] { fromTo.gameObject });
		Engine.Frame();
		Assert.True(panel.beepSound.isPlaying);
		Assert.Equal("wrong", fromTo.sharedMaterial.name);
		Engine.Frame(10);
		Assert.Equal(new[] { 1 }, rods[0].disks);
		Assert.Equal(1, handler.stepCount);
	}
}
