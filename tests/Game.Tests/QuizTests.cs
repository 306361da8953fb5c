using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static QuizScene;

/// <summary>What the quiz tests build and do: quiz scenes, cameras, cubes, clicks, and what was drawn.</summary>
static class QuizScene
{
	const string Texts = "{'windows':{'quiz':{'title':'Quiz'},'evaluate':{'title':'Result','evaluation_1':'Poor','evaluation_2':'Weak','evaluation_3':'Fair','evaluation_4':'Good','evaluation_5':'Great','evaluation_6':'Perfect','restartButton':'Again'}}}";

	/// <summary>The service, with the language XML (' for ") and the quiz UI texts; then the scene's quiz start events run, as its quiz button would run them.</summary>
	public static void Run(string xml = "<data/>", string dbinit = "{}")
	{
		Scene.Service(xml: xml.Replace('\'', '"'), dbinit: dbinit.Replace('\'', '"'), texts: Texts.Replace('\'', '"'));
		foreach (var start in Object.FindObjectsOfType<TemplateEventLogicControl>()) start.StartEvent();
	}

	public static DrawnItem Drawn(string text) { return Engine.Drawn.FirstOrDefault(d => d.text == text || (d.text == null && d.texture == text)); }

	/// <summary>Clicks the drawn text or texture, or the last button of the size (28: the quiz state button).</summary>
	public static void ClickOn(string text, float size = 0)
	{
		var item = text != null ? Drawn(text) : Engine.Drawn.LastOrDefault(d => d.kind == "Button" && d.rect.width == size && d.rect.height == size);
		Assert.True(item != null, "not drawn: " + text);
		Engine.Click(item.rect.center.x, item.rect.center.y);
		Engine.Frame(2);
	}

	public static void Below(params string[] items)
	{
		for (int i = 1; i < items.Length; i++) Assert.True(Drawn(items[i - 1]).rect.y < Drawn(items[i]).rect.y, items[i - 1] + " is not above " + items[i]);
	}

	public static void NoErrors() { Assert.DoesNotContain(Engine.Log, l => l.type == LogType.Error || l.type == LogType.Exception); }

	public static float Right(Logic logic) { return logic.logicControl.scores.scoreRight; }

	public static float Wrong(Logic logic) { return logic.logicControl.scores.scoreWrong; }

	public static T Component<T>(string name) where T : Component { return Scene.Inactive(name).AddComponent<T>(); }

	/// <summary>A control with the event that starts the logic's queue (run by Run); all objects are activated.</summary>
	public static LogicControl Control(Logic logic, params Component[] others)
	{
		var control = Component<LogicControl>("control");
		control.logics = new[] { logic };
		control.gameObject.AddComponent<TemplateEventLogicControl>().logicControl = control;
		foreach (var c in others.Append(logic).Append(control)) c.gameObject.SetActive(true);
		return control;
	}

	/// <summary>A quiz: the logic, its window (as the editor adds it) and its control.</summary>
	public static L Quiz<L>(WindowQuiz window, int maxQuestion, System.Action<L> set = null) where L : LogicQuiz
	{
		window.Reset();
		var logic = Component<L>("logic");
		logic.windowQuiz = window;
		logic.maxQuestion = maxQuestion;
		set?.Invoke(logic);
		Control(logic, window);
		return logic;
	}

	public static kCameraControl Cam(string name, Vector3 position, Vector3 lookAt) { return Scene.Camera(name, position, lookAt).gameObject.AddComponent<kCameraControl>(); }

	public static GameObject Cube(string name, Vector3 position)
	{
		var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.name = name;
		go.transform.position = position;
		return go;
	}

	public static Vector2 OnScreen(Vector3 point)
	{
		var screen = k.cameraManager.GetCurrentCamera().GetComponent<Camera>().WorldToScreenPoint(point);
		return new Vector2(screen.x, Screen.height - screen.y);
	}

	public static void ClickWorld(Vector3 point)
	{
		var p = OnScreen(point);
		Engine.Click(p.x, p.y);
		Engine.Frame(2);
	}

	public static Texture2D Tex(string name, int width = 40, int height = 20) { return new Texture2D(width, height) { name = name }; }
}

/// <summary>The quiz framework: the multiple-choice quiz, its window layouts and the logics that run under a LogicControl.</summary>
public class QuizTests : SceneTest
{
	class CountingEvent : TemplateEvent
	{
		public int started;
		public override void StartEventSpecific(object[] @params) { started++; }
	}

	static CountingEvent[] Events(string name, int count) { return Enumerable.Range(0, count).Select(i => new GameObject(name + i).AddComponent<CountingEvent>()).ToArray(); }

	static int[] Started(params CountingEvent[] events) { return events.Select(e => e.started).ToArray(); }

	class ScaleListener : MonoBehaviour
	{
		public int next;
		public void OnScaleQuizNextClicked(object[] @params) { next++; }
	}

	[Fact]
	public void MultipleChoiceQuizScoresAnswersMovesOnAndEvaluates()
	{
		var quiz = Quiz<LogicQuiz>(Component<WindowQuiz>("window"), 2);
		Run("<data><quiz kerdes='Pick'><q kerdes='2+2?' valasz1='4' valasz2='5' valasz3='3'/><q valasz1='Paris' valasz2='Rome' nolang_helyes='1'/></quiz></data>");
		var skin = k.skinManager.GetCurrentGUISkin();
		skin.GetStyle("Quiz Game Answer Label Correct").normal.background = Tex("green");
		skin.GetStyle("Quiz Game Answer Label Wrong").normal.background = Tex("red");
		Engine.Frame(10);

		// The first question and its answers, the footer at 1/2 with no scores; a right answer is green.
		bool paris = Drawn("Pick") != null;
		Assert.NotNull(Drawn(paris ? "Paris" : "2+2?"));
		Assert.NotNull(Drawn("1/2"));
		Assert.Equal(2, Engine.Drawn.Count(d => d.text == "0"));
		ClickOn(paris ? "Paris" : "4");
		Assert.Equal("green", Drawn(paris ? "Paris" : "4").texture);
		Assert.Null(Drawn(paris ? "Rome" : "5").texture);
		Assert.Equal(1f, Right(quiz));

		// Next: the other question; a wrong answer is red, the right one green.
		ClickOn(null, 28);
		Assert.NotNull(Drawn(paris ? "2+2?" : "Pick"));
		Assert.NotNull(Drawn("2/2"));
		ClickOn(paris ? "3" : "Rome");
		Assert.Equal("red", Drawn(paris ? "3" : "Rome").texture);
		Assert.Equal("green", Drawn(paris ? "4" : "Paris").texture);
		Assert.Equal(1f, Wrong(quiz));

		// After the last question: the evaluation band of 50 % and the restart button.
		ClickOn(null, 28);
		Assert.NotNull(Drawn("Fair"));
		Assert.NotNull(Drawn("Again"));
		NoErrors();
	}

	[Fact]
	public void QuizRulesSeveralRightAnswersFeedbackAndRestart()
	{
		var feedback = Component<LogicFeedback>("feedback");
		feedback.rightEvents = Events("right", 1);
		var quiz = Quiz<LogicQuiz>(Component<WindowQuiz>("window"), 1, l => l.feedback = feedback);
		feedback.gameObject.SetActive(true);
		Run("<data><a><q kerdes='Primes?' valasz1='2' valasz2='4' valasz3='5' nolang_helyes='1,3,9'/></a></data>");
		Engine.Frame(10);

		// Answers 1 and 3 are right (9 names none), wherever the shuffle put them.
		var window = quiz.windowQuiz;
		Assert.Equal(new[] { "2", "5" }, window.GetCorrectAnswers().Select(i => window.GetRawAnswers()[i]).OrderBy(a => a));
		ClickOn("5");
		Assert.Equal(1f, Right(quiz));
		Assert.Equal(1, Started(feedback.rightEvents.Cast<CountingEvent>().ToArray())[0]);

		// The window turns to Next once the feedback is over.
		Assert.Equal(QuizButtonState.Correct, window.GetButtonState());
		Engine.Frame(35);
		Assert.Equal(QuizButtonState.Next, window.GetButtonState());

		// After the evaluation the restart button starts a new run with fresh scores.
		ClickOn(null, 28);
		ClickOn("Again");
		Engine.Frame(10);
		Assert.Equal(0f, Right(quiz));
		Assert.NotNull(Drawn("Primes?"));
		Assert.Equal(QuizButtonState.Waiting, window.GetButtonState());
		NoErrors();
	}

	public static TheoryData<string> Layouts = new TheoryData<string> { "AlakzatokKirakasa", "ClickImage", "Idospiral", "Image", "ImageKerekparBiztonsag",
		"Iroasztal", "Nezetek", "Robot", "Scale", "Urgevar", "NemzetiParkok", "OrszagJelkepek", "TortTopoCsatak" };

	[Theory]
	[MemberData(nameof(Layouts))]
	public void SceneQuizLayoutsDrawWhatTheirLogicPushesIntoThem(string layout)
	{
		var window = (WindowQuiz)Scene.Inactive(layout).AddComponent(typeof(WindowQuiz).Assembly.GetType("WindowQuiz" + layout));
		window.Reset();
		var infoField = window.GetType().GetField("windowInfo");
		var info = infoField != null ? Component<WindowInfo>("info") : null;
		if (info)
		{
			info.xmlChildIndex = 2;
			info.enabled = false;
			infoField.SetValue(window, info);
			info.gameObject.SetActive(true);
		}
		if (window is WindowQuizScale scale) scale.xmlChildIndex = 1;
		if (window is WindowQuizImageKerekparBiztonsag) window.windowDataType = "bike";
		window.gameObject.SetActive(true);
		var listener = new GameObject("listener").AddComponent<ScaleListener>();
		Run("<data><quiz/><scale cim='Weigh it'/><info><content cim='Park'><row><label label='Old forest'/></row></content></info></data>", "{'settings':{'textToSpeech':true}}");
		window.SetQuestion("Task");
		void Answers() { window.AddAnswer("Cat"); window.AddAnswer("Dog"); window.SetCorrectAnswer(0); }
		switch (window)
		{
			case WindowQuizAlakzatokKirakasa w: w.SetImages(new[] { Tex("a"), Tex("b") }); w.SetLabels(new[] { "left", "right" }); break;
			case WindowQuizClickImage w: w.SetImage(new[] { Tex("pic") }); Answers(); break;
			case WindowQuizIdospiral w: w.SetQuestionEvent("Event", "Battle"); w.SetQuestionYear("Year", "?"); Answers(); break;
			case WindowQuizImage w: w.SetImage(Tex("photo")); w.SetLabel("Caption"); w.SetAnswer("Solution"); break;
			case WindowQuizImageKerekparBiztonsag w: w.SetTitle("Bike safety"); w.SetImage(Tex("helmet")); break;
			case WindowQuizIroasztal w: w.SetLabels("front", "side", "top"); w.SetImage(Tex("desk")); break;
			case WindowQuizNezetek w: w.SetImage(Tex("view", 800, 400)); break;
			case WindowQuizRobot w: w.SetImage(Tex("robot")); w.SetImageSilouette(Tex("shadow")); Answers(); break;
			case WindowQuizScale: window.SetButtonState(QuizButtonState.Next); break;
			case WindowQuizUrgevar: window.SetScores(3, 1, 0, 4); break;
			default: info.SetContentIndex(0, true); break;
		}
		window.Show();
		Engine.Frame(10);
		// The info layouts show the info content in place of the question.
		Assert.Equal(info == null, Drawn("Task") != null);
		switch (window)
		{
			case WindowQuizAlakzatokKirakasa: Below("Task", "a", "left", "b", "right"); break;
			case WindowQuizClickImage: Below("Task", "pic", "Cat", "Dog"); Assert.NotNull(Drawn("A")); Assert.NotNull(Drawn("B")); break;
			case WindowQuizIdospiral:
				Below("Task", "Event", "\nBattle\n", "Year", "\n?\n", "Cat");
				// The question and the event are read out, the asked year is not.
				Assert.Equal(new[] { "Task  Battle" }, SpeechEngine.Spoken.Select(u => u.text));
				break;
			case WindowQuizImage: Below("Task", "photo", "Caption", "Solution"); break;
			case WindowQuizImageKerekparBiztonsag:
				Assert.NotNull(Drawn("Bike safety"));
				Assert.True(Drawn("Task").rect.x >= Drawn("helmet").rect.xMax);
				break;
			case WindowQuizIroasztal: Below("Task", "front", "desk"); Assert.NotNull(Drawn("side")); Assert.NotNull(Drawn("top")); break;
			case WindowQuizNezetek:
				Assert.Equal(Drawn("view").rect.width / 2, Drawn("view").rect.height, 1);
				Assert.True(Drawn("view").rect.width <= window.windowRect.width);
				break;
			case WindowQuizRobot:
				Assert.True(Engine.Drawn.ToList().IndexOf(Drawn("shadow")) < Engine.Drawn.ToList().IndexOf(Drawn("robot")));
				Below("robot", "Cat");
				break;
			case WindowQuizScale:
				Assert.NotNull(Drawn("Weigh it"));
				ClickOn(null, 28);
				Assert.Equal(1, listener.next);
				break;
			case WindowQuizUrgevar:
				Assert.NotNull(Drawn("3"));
				Assert.NotNull(Drawn("1"));
				Assert.Null(Drawn("1/4"));
				Assert.DoesNotContain(Engine.Drawn, d => d.kind == "Button" && d.rect.width == 28);
				break;
			default:
				Assert.True(window.windowRect.Contains(Drawn("Old forest").rect.center));
				Assert.True(Drawn("Old forest").rect.yMax <= window.windowRect.yMax);
				break;
		}
		NoErrors();
	}

	[Fact]
	public void ForgastestekQuarterClickScoresAndShowsTheOverlays()
	{
		var window = Component<WindowQuizForgastestek>("window");
		window.foregroundCorrent = Tex("right overlay");
		window.foregroundWrong = Tex("wrong overlay");
		var quiz = Quiz<LogicQuiz>(window, 1);
		Run("<data><quiz><q kerdes='Which quarter?' valasz1='1' valasz2='2' valasz3='3' valasz4='4' nolang_helyes='2'/></quiz></data>");
		window.SetImage(Tex("solids", 200, 200));
		Engine.Frame(10);
		var image = Drawn("solids").rect;
		Assert.Null(Drawn("wrong overlay"));

		// The top-left quarter is wrong: it gets the wrong overlay, the top-right one (answer 2) the right one.
		Engine.Click(image.x + 50, image.y + 50);
		Engine.Frame(5);
		Assert.Equal(1f, Wrong(quiz));
		Assert.Equal(new Rect(image.x, image.y, 100, 100), Drawn("wrong overlay").rect);
		Assert.Equal(new Rect(image.x + 100, image.y, 100, 100), Drawn("right overlay").rect);
		NoErrors();
	}

	[Fact]
	public void NegyszinTetelPaletteSetsTheColourAndTheSolutionButtonShowsTheSolution()
	{
		Cam("cam", new Vector3(0, 0, -10), Vector3.zero);
		var regions = new[] { Cube("north", new Vector3(-1, 0, 0)), Cube("south", new Vector3(1, 0, 0)) };
		Color Colour(int i) { return regions[i].GetComponent<Renderer>().material.color; }
		var window = Component<WindowQuizNegyszinTetel>("window");
		window.icons = new[] { "red", "green", "blue", "yellow" }.Select(n => Tex(n, 32, 32)).ToArray();
		window.brush = Tex("brush", 16, 16);
		window.horizontalAlign = HorizontalAlign.Right;
		var logic = Quiz<LogicNegyszinTetel>(window, 1, l =>
		{
			l.regions = regions.Select(r => r.GetComponent<Renderer>()).ToArray();
			l.solution = new[] { 3, 1 };
			window.logic = l;
		});
		Run("<data><map cim='Four colours' kerdes='Colour the map' megoldas='Show solution'/></data>");
		Engine.Frame(5);
		Below("Four colours", "blue", "Colour the map", "Show solution");

		// A palette button sets the logic's colour (the brush moves over it); a click on a region paints it.
		ClickOn("blue");
		Assert.Equal(2, logic.colorId);
		Assert.True(Drawn("blue").rect.Contains(Drawn("brush").rect.center));
		ClickWorld(regions[0].transform.position);
		Assert.Equal(Color.blue, Colour(0));
		Assert.Equal(Color.white, Colour(1));

		// The solution button paints the solution region by region and ends the play: the button goes.
		ClickOn("Show solution");
		Engine.Frame(30);
		Assert.Equal(new[] { Color.yellow, Color.green }, new[] { Colour(0), Colour(1) });
		Assert.Null(Drawn("Show solution"));
		ClickWorld(regions[1].transform.position);
		Assert.Equal(Color.green, Colour(1));
		NoErrors();
	}

	[Fact]
	public void FecskefalvaButtonShowsAndHidesTheMapWindow()
	{
		var map = Component<WindowMapFecskefalva>("map");
		map.map = Tex("village map", 100, 80);
		map.enabled = false;
		map.horizontalAlign = HorizontalAlign.Left;
		map.gameObject.SetActive(true);
		var window = Component<WindowQuizFecskefalva>("window");
		window.Reset();
		window.gameObject.SetActive(true);
		Run();
		window.SetQuestion("Find the well");
		window.SetButtonLabel("Map");
		window.SetButtonVisibility(true);
		window.Show();
		Engine.Frame(10);
		Assert.Null(Drawn("village map"));
		// The button is faded while its map is off.
		Assert.Equal(0.5f, Drawn("Map").color.a);
		ClickOn("Map");
		Engine.Frame(10);
		Assert.Equal(1f, Drawn("Map").color.a);
		Assert.True(map.enabled);
		Assert.NotNull(Drawn("village map"));
		ClickOn("Map");
		Engine.Frame(10);
		Assert.False(map.enabled);
		Assert.Null(Drawn("village map"));
		NoErrors();
	}

	[Fact]
	public void TemplateEventQuizStartsItsEventsOnEnterQuestionsAnswersAndExit()
	{
		var (reset, start, right, wrong) = (Events("reset", 1), Events("start", 2), Events("right", 2), Events("wrong", 2));
		var (common, nthRight, nthWrong, levels) = (Events("common", 2), Events("nth right", 2), Events("nth wrong", 1), Events("level", 3));
		var quiz = Quiz<LogicQuizTemplateEvent>(Component<WindowQuiz>("window"), 2, l =>
		{
			l.resetEvents = reset;
			l.questionEvents = Enumerable.Range(0, 2).Select(i => new LogicQuizTemplateEventQuestionEvent { startEvents = new[] { start[i] }, rightEvents = new[] { right[i] }, wrongEvents = new[] { wrong[i] } }).ToArray();
			l.commonEvents = new LogicQuizTemplateEventQuestionEvent { rightEvents = new[] { common[0] }, wrongEvents = new[] { common[1] } };
			l.rightEvents = nthRight;
			l.wrongEvents = nthWrong;
			l.evaluateLevelEvents = new[] { 0, 2, 5 }.Select((max, i) => new LogicQuizTemplateEventEvaluateLevelEvent { maximumEvaluateLevel = max, events = new[] { levels[i] } }).ToArray();
		});
		Run("<data><quiz><q kerdes='One?' valasz1='Yes' valasz2='No'/><q kerdes='Two?' valasz1='Yes' valasz2='No'/></quiz></data>");
		Engine.Frame(5);
		Assert.Equal(new[] { 1, 1, 0 }, Started(reset[0], start[0], start[1]));

		ClickOn("Yes");
		Assert.Equal(new[] { 1, 0, 1, 0, 1, 0, 0 }, Started(right[0], wrong[0], common[0], common[1], nthRight[0], nthRight[1], nthWrong[0]));
		ClickOn(null, 28);
		Assert.Equal(1, start[1].started);
		ClickOn("No");
		Assert.Equal(new[] { 0, 1, 1, 1, 1, 0, 1 }, Started(right[1], wrong[1], common[0], common[1], nthRight[0], nthRight[1], nthWrong[0]));

		// The end: one right answer starts the events of the lowest level that covers it.
		Assert.Equal(new[] { 0, 0, 0 }, Started(levels));
		ClickOn(null, 28);
		Assert.Equal(new[] { 0, 1, 0 }, Started(levels));
		NoErrors();
	}

	[Fact]
	public void InfoHotspotsBlinkAClickOpensTheirInfoAndClosingItRestoresThem()
	{
		Cam("cam", new Vector3(0, 0, -10), Vector3.zero);
		var window = Component<WindowInfo>("info window");
		window.horizontalAlign = HorizontalAlign.Right;
		window.enabled = false;
		var info = Component<LogicInfo>("info");
		var spots = new[] { Cube("tower", new Vector3(-2, 0, 0)), Cube("gate", new Vector3(2, 0, 0)) };
		info.data = spots.Select((spot, i) =>
		{
			var handler = spot.AddComponent<ColliderClickHandler>();
			handler.onClickEvents = new[] { new ColliderClickHandlerMessageData { @object = info.gameObject, functionName = "OnColliderClick", intParameters = new[] { i } } };
			return new LogicInfoStruct { colliderClickHandler = handler };
		}).ToArray();
		info.windowData = window;
		info.lerpSpeed = 30;
		Control(info, window);
		Run("<data><info><content cim='Tower'><row><label label='The old tower'/></row></content><content cim='Gate'><row><label label='The north gate'/></row></content></info></data>");
		float Alpha(int i) { return spots[i].GetComponent<Renderer>().material.color.a; }

		// Both hotspots blink; a click on the gate opens its info and keeps it lit while the tower blinks on.
		Engine.Frame(5);
		float before = Alpha(0);
		Engine.Frame(10);
		Assert.NotEqual(before, Alpha(0), 2);
		Assert.Equal(Alpha(0), Alpha(1), 2);
		ClickWorld(spots[1].transform.position);
		Engine.Frame(20);
		Assert.NotNull(Drawn("The north gate"));
		Assert.Equal(1f, Alpha(1), 1);
		before = Alpha(0);
		Engine.Frame(5);
		Assert.NotEqual(before, Alpha(0), 2);
		// The tower clicked while the gate's info is open: the window switches to it and the tower stays selected.
		ClickWorld(spots[0].transform.position);
		Engine.Frame(30);
		Assert.NotNull(Drawn("The old tower"));
		Assert.True(info.data[0].selected && !info.data[0].blinking && info.data[1].blinking);

		// Closing the window sets every hotspot blinking again.
		ClickOn(null, 22);
		Engine.Frame(20);
		Assert.False(window.enabled);
		Assert.True(info.data.All(d => d.blinking && !d.selected));
		NoErrors();
	}

	static LogicTextGame TextGame(kCameraControl camera)
	{
		var game = Component<LogicTextGame>("text game");
		game.mainCamera = camera;
		game.maxQuestion = 2;
		Object.Destroy(Control(game).GetComponent<TemplateEventLogicControl>());
		Run("<data><texts><q kerdes='Red?' valasz1='Yes' valasz2='No'/><q kerdes='Blue?' valasz1='Yes' valasz2='No'/><q kerdes='Green?' valasz1='Yes' valasz2='No'/></texts></data>");
		return game;
	}

	[Fact]
	public void TextGamePlaysOnceItsCameraIsCurrentStepsOnTheCallbackAndStopsOnExit()
	{
		Cam("overview", new Vector3(0, 5, -10), Vector3.zero);
		var room = Cam("room", new Vector3(0, 1, -3), Vector3.zero);
		var game = TextGame(room);
		k.cameraManager.Switch("overview");
		Engine.Frame(30);
		kGlobals.texts = false;

		// Entered while another camera is current, the game waits for its camera (and the texts go on).
		game.logicControl.DoStartQueue();
		Engine.Frame(5);
		Assert.False(k.textGame.playing);
		k.cameraManager.Switch("room");
		Engine.Frame(120);
		Assert.True(k.textGame.playing);
		Assert.True(kGlobals.texts);
		Assert.Equal(new[] { 2, 10 }, new[] { k.textGame.questionCount, k.textGame.maxQuestion });
		string first = k.textGame.question;
		Assert.NotNull(Drawn(first));

		// The game's next button calls the logic back, which steps the game on.
		ClickOn("No");
		ClickOn("1 / 2  >>");
		Assert.Equal(2, k.textGame.questionNumber);
		Assert.NotEqual(first, k.textGame.question);
		Assert.NotNull(Drawn(k.textGame.question));

		// The end of the queue leaves the game: it stops and hides.
		game.logicControl.DoEvaluate();
		Engine.Frame(3);
		Assert.False(game.isActive);
		Assert.False(k.textGame.playing);
		Assert.Null(Drawn("Yes"));
		NoErrors();
	}

	[Fact]
	public void TextGameEnteredAgainSoonAfterLeavingGoesOnElseStartsAnew()
	{
		var game = TextGame(Cam("room", new Vector3(0, 1, -3), Vector3.zero));
		Engine.Frame(5);

		// With its camera current, entering plays at once.
		game.logicControl.DoStartQueue();
		Engine.Frame(2);
		Assert.Equal(1, k.textGame.questionNumber);
		ClickOn("No");
		ClickOn("1 / 2  >>");

		// Entered again before the deferred stop, the game goes on where it was.
		game.logicControl.DoEvaluate();
		Engine.Frame();
		game.logicControl.DoStartQueue();
		Engine.Frame(5);
		Assert.True(k.textGame.playing);
		Assert.Equal(2, k.textGame.questionNumber);

		// Entered after the stop, a new game starts.
		game.logicControl.DoEvaluate();
		Engine.Frame(5);
		game.logicControl.DoStartQueue();
		Assert.Equal(1, k.textGame.questionNumber);
		NoErrors();
	}
}
