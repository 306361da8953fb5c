using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static QuizScene;

/// <summary>The quizzes and games played by clicking 3D objects: clocks, maps, cubes and critters.</summary>
public class ClickQuizTests : SceneTest
{
	static float Alpha(GameObject go) { return go.GetComponent<Renderer>().material.color.a; }

	static bool Shown(GameObject go) { return go.GetComponent<Renderer>().enabled; }

	static void FrameUntil(System.Func<bool> condition, int max = 600)
	{
		for (int i = 0; i < max && !condition(); i++) Engine.Frame();
		Assert.True(condition());
	}

	/// <summary>Three clocks, each with a face, an alternative face (hidden) and hands named c&lt;clock&gt;_&lt;time&gt;.</summary>
	static LogicQuizClickMennyiAzIdo Clocks(int maxQuestion, WindowDifficulty difficulty, string questions)
	{
		Cam("cam", new Vector3(0, 0, -10), Vector3.zero);
		var clocks = Enumerable.Range(0, 3).Select(i =>
		{
			var face = Cube("face " + i, new Vector3(3 * i - 3, -2, 0));
			var alt = Cube("alt " + i, face.transform.position);
			alt.GetComponent<Renderer>().enabled = false;
			var hands = new[] { "0300", "0600", "0900" }.Select(h => new GameObject("c" + i + "_" + h)).ToArray();
			foreach (var hand in hands) hand.AddComponent<MeshRenderer>().transform.parent = face.transform;
			return new Clock { parent = face, altMesh = alt, children = hands };
		}).ToArray();
		var window = Component<WindowQuiz>("window");
		window.horizontalAlign = HorizontalAlign.Right;
		// The scene sets LogicQuiz's maxQuestion: the clock quiz's own (new) maxQuestion is read by nothing.
		var quiz = Quiz<LogicQuizClickMennyiAzIdo>(window, maxQuestion, l =>
		{
			l.clocks = clocks;
			l.clickObjects = clocks.SelectMany(c => new[] { c.parent, c.altMesh }).Select(o => new LogicQuizClickObjectData { @object = o, click = o.GetComponent<Collider>() }).ToArray();
			l.difficultyLevelAttribute = "nolang_level";
			l.windowDifficulty = difficulty;
		});
		Run("<data><clocks>" + questions + "</clocks><levels cim='Level' difficulty_0='Easy' difficulty_1='Hard'/></data>");
		return quiz;
	}

	[Fact]
	public void ClockQuizSetsRandomFacesAfterTheDifficultyAndRatesClicksOnTheClocks()
	{
		var difficulty = Component<WindowDifficulty>("difficulty");
		(difficulty.xmlChildIndex, difficulty.enabled) = (1, false);
		difficulty.gameObject.SetActive(true);
		var quiz = Clocks(3, difficulty, "<q kerdes='Six' nolang_obj='c1_0600' nolang_level='0'/><q kerdes='Nine' nolang_obj='c2_0900' nolang_level='0'/>" +
			"<q kerdes='Three' nolang_obj='c0_0300' nolang_level='1'/><q kerdes='In turn' nolang_obj1='face 0,alt 0' nolang_obj2='face 1,alt 1'/>");
		var clocks = quiz.clocks;
		Engine.Frame(10);
		Assert.Null(quiz.currentNode);
		ClickOn("Easy");
		Engine.Frame(30);
		Assert.False(difficulty.enabled);

		for (int step = 0; step < 3; step++)
		{
			Assert.Equal(QuizButtonState.Waiting, quiz.windowQuiz.GetButtonState());
			string question = quiz.currentNode.attributes["kerdes"];
			Assert.NotEqual("Three", question);
			Assert.NotNull(Drawn(question));
			// Each clock shows one of its faces, clickable, and one hand; the asked hand is on its clock.
			foreach (var clock in clocks)
			{
				var (face, other) = clock.useAltMesh ? (clock.altMesh, clock.parent) : (clock.parent, clock.altMesh);
				Assert.True(Shown(face) && face.GetComponent<Collider>().enabled);
				Assert.False(Shown(other) || other.GetComponent<Collider>().enabled);
				if (question != "In turn") Assert.Single(clock.children, Shown);
			}
			var (right, wrong) = (Right(quiz), Wrong(quiz));
			if (question == "Six")
			{
				Assert.True(Shown(clocks[1].children[1]));
				ClickWorld(clocks[1].parent.transform.position);
				Assert.Equal(right + 1, Right(quiz));
			}
			else if (question == "Nine")
			{
				Assert.True(Shown(clocks[2].children[2]));
				ClickWorld(clocks[0].parent.transform.position);
				Assert.Equal(wrong + 1, Wrong(quiz));
			}
			else
			{
				ClickWorld(clocks[0].parent.transform.position);
				Assert.Equal(right, Right(quiz));
				ClickWorld(clocks[1].parent.transform.position);
				Assert.Equal(right + 1, Right(quiz));
			}
			ClickOn(null, 28);
			Engine.Frame(30);
			// The difficulty chosen holds for the later steps.
			Assert.False(difficulty.enabled);
		}
		Assert.Equal(new[] { 2f, 1f }, new[] { Right(quiz), Wrong(quiz) });
		Assert.NotNull(Drawn("Good"));
		NoErrors();
	}

	[Fact]
	public void TheFirstQuestionAfterAChosenDifficultyAcceptsTheRightClockOnItsShownFace()
	{
		var difficulty = Component<WindowDifficulty>("difficulty");
		(difficulty.xmlChildIndex, difficulty.enabled) = (1, false);
		difficulty.gameObject.SetActive(true);
		var quiz = Clocks(1, difficulty, "<q kerdes='Three' nolang_obj='c0_0300' nolang_level='1'/>");
		Engine.Frame(10);
		ClickOn("Hard");
		Engine.Frame(30);
		var clock = quiz.clocks[0];
		Assert.True(clock.useAltMesh);
		Assert.True(clock.altMesh.GetComponent<Collider>().enabled);
		ClickWorld(clock.altMesh.transform.position);
		Assert.Equal(new[] { 1f, 0f }, new[] { Right(quiz), Wrong(quiz) });
		NoErrors();
	}

	[Fact]
	public void ClickRulesEmptyClicksAnOrderBrokenAndClicksAfterTheRating()
	{
		var quiz = Clocks(1, null, "<q kerdes='In turn' nolang_obj1='face 0,alt 0' nolang_obj2='face 1,alt 1'/>");
		Engine.Frame(30);
		Assert.NotNull(Drawn("In turn"));

		// A click on nothing is no answer; the second clock first breaks the order; then clicks count no more.
		ClickWorld(new Vector3(0, 3, 0));
		Assert.Equal(QuizRating.Pending, quiz.answerRating);
		ClickWorld(quiz.clocks[1].parent.transform.position);
		Assert.Equal(1f, Wrong(quiz));
		ClickWorld(quiz.clocks[0].parent.transform.position);
		ClickWorld(quiz.clocks[1].parent.transform.position);
		Assert.Equal(new[] { 0f, 1f }, new[] { Right(quiz), Wrong(quiz) });
		Assert.False(quiz.clocks[0].parent.GetComponent<Collider>().enabled);
		NoErrors();
	}

	[Fact]
	public void MapClickQuizHighlightsOpensInfoScoresAndFliesToTheRightArea()
	{
		var names = new[] { "Bayern", "Hessen", "Sachsen" };
		Cam("map", new Vector3(0, 0, -10), Vector3.zero);
		var areas = names.Select((n, i) => Cube(n, new Vector3(3 * i - 3, 0, 0))).ToArray();
		var cameras = areas.Select(a => Cam("cam " + a.name, a.transform.position + new Vector3(0, 0, -4), a.transform.position)).ToArray();
		foreach (var c in cameras) { c.changeMethod = CameraChangeMethod.Fly; c.flyingSpeed = 2; }
		var labels = Cube("labels", new Vector3(0, 3, 0));
		var info = Component<WindowInfo>("info");
		(info.xmlChildIndex, info.horizontalAlign, info.verticalAlign, info.enabled) = (1, HorizontalAlign.Right, VerticalAlign.Bottom, false);
		info.gameObject.SetActive(true);
		var window = Component<WindowQuiz>("window");
		(window.horizontalAlign, window.verticalAlign) = (HorizontalAlign.Left, VerticalAlign.Top);
		var quiz = Quiz<LogicQuizClickTortTopoCsatakNemetorszagKozigazgatas>(window, 3, l =>
		{
			l.clickObjects = areas.Select((a, i) => new LogicQuizClickObjectData { @object = a, click = a.GetComponent<Collider>(), camera = cameras[i] }).ToArray();
			l.excludedColliders = new[] { labels.GetComponent<Collider>() };
			l.windowInfo = info;
			l.type = LogicQuizClickTortTopoCsatakGameType.Info;
		});
		Run("<data><areas kerdes='Where is'>" + string.Concat(names.Select(n => "<q cim='" + n + "' nolang_obj='" + n + "' megoldas='Land " + n + "'/>")) + "</areas>" +
			"<info>" + string.Concat(names.Select(n => "<content cim='" + n + "'><row><label label='About " + n + "'/></row></content>")) + "</info></data>");
		k.cameraManager.Switch("map");
		Engine.Frame(60);
		Assert.False(labels.GetComponent<Collider>().enabled);

		// Hovering raises the alpha of the area under the pointer; in info mode a click opens its info.
		var hessen = OnScreen(areas[1].transform.position);
		Engine.MouseMove(hessen.x, hessen.y);
		Engine.Frame(2);
		Assert.Equal(new[] { 0f, 0.5f, 0f }, areas.Select(Alpha));
		ClickWorld(areas[2].transform.position);
		Engine.Frame(10);
		Assert.NotNull(Drawn("About Sachsen"));

		// Game mode: the first question is answered right, the second wrong, the third follows.
		quiz.type = LogicQuizClickTortTopoCsatakGameType.Game;
		quiz.logicControl.DoRestartQueue();
		Engine.Frame(20);
		Assert.False(info.enabled);
		string Asked() { return quiz.currentNode.attributes["cim"]; }
		GameObject Area(string name) { return areas[System.Array.IndexOf(names, name)]; }
		string first = Asked();
		Assert.NotNull(Drawn("Where is " + first));
		ClickWorld(Area(first).transform.position);
		Assert.Equal(1f, Right(quiz));
		Assert.NotNull(Drawn("Where is " + first + "\nLand " + first));
		ClickOn(null, 28);
		Engine.Frame(5);
		string second = Asked();
		Assert.NotEqual(first, second);
		ClickWorld(Area(first).transform.position);
		Assert.Equal(1f, Wrong(quiz));
		var camera = cameras[System.Array.IndexOf(names, second)];
		Engine.Frame(40);
		Assert.Same(camera, k.cameraManager.GetCurrentCamera());
		Assert.True(camera.IsFlying());
		Engine.Frame(40);
		Assert.Equal(Area(second).transform.position + new Vector3(0, 0, -4), camera.transform.position);
		ClickOn(null, 28);
		Engine.Frame(5);
		Assert.NotNull(Drawn("Where is " + Asked()));

		// The third answer ends the queue: leaving gives the excluded colliders back.
		Assert.False(labels.GetComponent<Collider>().enabled);
		ClickWorld(Area(Asked()).transform.position);
		ClickOn(null, 28);
		Assert.Equal(QuizButtonState.Evaluate, quiz.windowQuiz.GetButtonState());
		Assert.True(labels.GetComponent<Collider>().enabled);
		NoErrors();
	}

	[Fact]
	public void ColonialMapHighlightsCountriesAndAClickShowsTheirInfo()
	{
		Cam("map", new Vector3(0, 0, -10), Vector3.zero);
		var parent = new GameObject("countries");
		var countries = new[] { "France", "Britain", "Portugal" }.Select((n, i) =>
		{
			var c = Cube(n, new Vector3(3 * i - 3, 0, 0));
			c.transform.parent = parent.transform;
			c.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.8f);
			return c;
		}).ToArray();
		var info = Component<WindowInfo>("info");
		(info.horizontalAlign, info.enabled) = (HorizontalAlign.Right, false);
		var logic = Component<LogicGyarmattartoOrszagok>("colonies");
		(logic.colliderParent, logic.windowInfo, logic.xmlDataConverter) = (parent, info, info.gameObject.AddComponent<XMLDataConverter>());
		Control(logic, info);
		// Portugal's object (Spain) is not in the scene.
		Run("<data><colonies>" + string.Concat(new[] { "Britain", "France", "Portugal" }.Select(n => "<content cim='" + n + "' nolang_obj='" + (n == "Portugal" ? "Spain" : n) + "'><row><label label='Colonies of " + n + "'/></row></content>")) + "</colonies></data>");
		Engine.Frame(30);

		// Hovering lights a country up; leaving it puts its alpha back.
		var france = OnScreen(countries[0].transform.position);
		Engine.MouseMove(france.x, france.y);
		Engine.Frame(2);
		Assert.Equal(new[] { 1f, 0.8f, 0.8f }, countries.Select(Alpha));
		Engine.MouseMove(10, 300);
		Engine.Frame(2);
		Assert.Equal(new[] { 0.8f, 0.8f, 0.8f }, countries.Select(Alpha));

		// A click shows that country's info and keeps it lit; a click on another switches the info over.
		ClickWorld(countries[1].transform.position);
		Engine.MouseMove(10, 300);
		Engine.Frame(10);
		Assert.NotNull(Drawn("Colonies of Britain"));
		Assert.Equal(new[] { 0.8f, 1f, 0.8f }, countries.Select(Alpha));
		ClickWorld(countries[0].transform.position);
		Engine.Frame(30);
		Assert.NotNull(Drawn("Colonies of France"));
		Assert.Null(Drawn("Colonies of Britain"));

		// A click on the object of no listed country does nothing.
		ClickWorld(countries[2].transform.position);
		Engine.Frame(30);
		Assert.NotNull(Drawn("Colonies of France"));

		// The pointer leaving while the old info hides still switches to the clicked country.
		ClickWorld(countries[1].transform.position);
		Engine.MouseMove(10, 300);
		Engine.Frame(30);
		Assert.NotNull(Drawn("Colonies of Britain"));
		NoErrors();
	}

	/// <summary>A cube of the cube quiz: a mesh without a collider (the quiz gives it one).</summary>
	static GameObject Block(string name, Vector3 position, Transform parent = null)
	{
		var go = Cube(name, position);
		Object.DestroyImmediate(go.GetComponent<Collider>());
		go.transform.parent = parent;
		return go;
	}

	[Fact]
	public void CubeQuizBuildsAPatternAndAsksTheChangeWithTheRightAnswerAmongDistractors()
	{
		var cubes = new GameObject("cubes");
		var blocks = Enumerable.Range(0, 6).Select(i => Block("cube " + i, new Vector3(4 * i, 0, 0), cubes.transform)).ToArray();
		var window = Component<WindowQuiz>("window");
		var quiz = Quiz<LogicQuizCube>(window, 2, l =>
		{
			l.cubesParent = cubes;
			l.staticCubesParent = new GameObject("static cubes");
			l.extraCubeReference = Block("extra", new Vector3(0, -10, 0));
			l.referencePoints = new[] { new GameObject("reference point") };
			l.referencePoints[0].transform.position = new Vector3(-1, 0, 0);
			l.references = blocks;
		});
		Run("<data><cubes nolang_token='#'><q kerdes='Cubes?' megoldas='# cubes' valasz_no='Same' valasz_inc='# more' valasz_dec='# fewer'/>" +
			"<q kerdes='Faces?' megoldas='# faces' valasz_no='Same' valasz_inc='# more' valasz_dec='# fewer'/></cubes></data>");
		Engine.Frame(90);

		// The first pattern is of the lowest difficulty: one back slot changed, hidden or grown by extra cubes.
		var extras = Object.FindObjectsOfType<MeshRenderer>().Where(r => r.name == "extra(Clone)" && r.enabled).Select(r => r.gameObject).ToArray();
		var hidden = blocks.Where(b => Alpha(b) < 0.5f).ToArray();
		var grown = blocks.Where(b => extras.Any(e => Vector3.Distance(e.transform.position, b.transform.position) < 1.01f)).ToArray();
		Assert.True(System.Array.IndexOf(blocks, hidden.Concat(grown).Single()) >= 3);
		Assert.Equal(grown.Length * 6, extras.Length);

		// The asked change, counted in the scene as the player sees it, against 125 cubes or 150 faces.
		var visible = blocks.Except(hidden).Concat(extras).Select(g => g.transform.position).ToArray();
		int faces = visible.Sum(p => 6 - visible.Count(q => Mathf.Abs(Vector3.Distance(p, q) - 1) < 0.01f));
		bool askCubes = Drawn("Cubes?") != null;
		Assert.True(askCubes || Drawn("Faces?") != null);
		int change = askCubes ? visible.Length - 125 : faces - 150;
		string right = change == 0 ? "Same" : Mathf.Abs(change) + (change > 0 ? " more" : " fewer");
		var answers = window.GetRawAnswers();
		Assert.Equal(4, answers.Distinct().Count());
		Assert.Contains(right, answers);
		Assert.Contains("Same", answers);
		foreach (string a in answers) Assert.NotNull(Drawn(a));
		ClickOn(right);
		Assert.Equal(1f, Right(quiz));
		NoErrors();
	}

	[Fact]
	public void CritterGameCatchesClickedCrittersCountsDownAndEvaluates()
	{
		Cam("cam", new Vector3(0, 0, -10), Vector3.zero);
		var objects = Enumerable.Range(0, 2).Select(i => Cube("critter " + i, new Vector3(4 * i - 2, 0, 0))).ToArray();
		var critters = objects.Select(o =>
		{
			var animation = o.AddComponent<Animation>();
			animation.clip = new AnimationClip { name = "pop", length = 2 };
			return new CritterDataClass { colliders = new[] { o.GetComponent<Collider>() }, animation = animation };
		}).ToArray();
		var window = Component<WindowQuizUrgevar>("window");
		window.Reset();
		window.verticalAlign = VerticalAlign.Top;
		var evaluate = Component<WindowEvaluate>("evaluate");
		evaluate.enabled = false;
		var game = Component<LogicUrgevar>("critters");
		(game.critters, game.critterObjects, game.windowQuiz, game.windowEvaluate) = (critters, objects, window, evaluate);
		game.settings.gameLength = 20;
		var control = Control(game, window, evaluate);
		Run();
		Engine.Frame();

		// The countdown is the question; with nothing caught or missed the game runs at its hardest.
		Assert.NotNull(Drawn("20"));
		Assert.Equal(2, game.settings.currentDifficulty);

		// A raised critter is caught by a click: it drops and counts as caught.
		FrameUntil(() => critters.Any(c => c.animationIdle));
		var raised = System.Array.FindIndex(critters, c => c.animationIdle);
		ClickWorld(objects[raised].transform.position);
		Engine.Frame();
		Assert.True(critters[raised].catched && critters[raised].animationDown);
		FrameUntil(() => !critters[raised].animationDown);
		Assert.NotNull(Drawn("1"));

		// Critters left alone drop by themselves and count as missed; more misses than catches make it easy.
		FrameUntil(() => window.GetQuestion() == "10");
		Assert.Equal(0, game.settings.currentDifficulty);

		// At the end the quiz window goes and the evaluation window shows the counts (below 40 %).
		FrameUntil(() => !game.isActive);
		Engine.Frame(15);
		Assert.False(window.enabled);
		Assert.True(Drawn("Poor") != null || Drawn("Weak") != null);

		// By time, the difficulty steps up in thirds of the game.
		game.settings.setDifficultyByTime = true;
		control.DoRestartQueue();
		Engine.Frame(30);
		Assert.Equal(0, game.settings.currentDifficulty);
		FrameUntil(() => game.settings.gameTime > 7);
		Assert.Equal(1, game.settings.currentDifficulty);
		FrameUntil(() => game.settings.gameTime > 14);
		Assert.Equal(2, game.settings.currentDifficulty);
		NoErrors();
	}
}
