using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static QuizScene;

/// <summary>What the quiz tests build and do: scenes of quizzes, cameras and click objects, clicks, and what was drawn.</summary>
static class QuizScene
{
	public const string Texts = "{\"windows\":{\"quiz\":{\"title\":\"Quiz\"},\"evaluate\":{\"title\":\"Result\",\"evaluation_1\":\"Poor\",\"evaluation_2\":\"Weak\",\"evaluation_3\":\"Fair\",\"evaluation_4\":\"Good\",\"evaluation_5\":\"Great\",\"evaluation_6\":\"Perfect\",\"restartButton\":\"Again\"}}}";

	public static DrawnItem Drawn(string text) { return Engine.Drawn.FirstOrDefault(d => d.text == text); }

	/// <summary>Clicks the drawn text, or with no text the button of the given size (the quiz footer's state button).</summary>
	public static void ClickOn(string text, float size = 0)
	{
		var item = text != null ? Drawn(text) : Engine.Drawn.LastOrDefault(d => d.kind == "Button" && d.rect.width == size && d.rect.height == size);
		Assert.True(item != null, "not drawn: " + text);
		Engine.Click(item.rect.center.x, item.rect.center.y);
		Engine.Frame(2);
	}

	public static T Component<T>(string name) where T : Component { return Scene.Inactive(name).AddComponent<T>(); }

	public static void NoErrors() { Assert.DoesNotContain(Engine.Log, l => l.type == LogType.Error || l.type == LogType.Exception); }

	/// <summary>A scene's quiz: a control that starts the logic's queue on OnReady, the logic and its window.</summary>
	public static L Quiz<L>(WindowQuiz window, int maxQuestion, System.Action<L> set = null) where L : LogicQuiz
	{
		window.Reset();
		var logic = Component<L>("logic");
		logic.windowQuiz = window;
		logic.maxQuestion = maxQuestion;
		set?.Invoke(logic);
		var control = Component<LogicControl>("control");
		control.logics = new Logic[] { logic };
		control.startOnReady = true;
		foreach (var c in new Component[] { window, logic, control }) c.gameObject.SetActive(true);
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

	/// <summary>A click on the point of the world, seen through the current camera.</summary>
	public static void ClickWorld(Vector3 point)
	{
		var screen = k.cameraManager.GetCurrentCamera().GetComponent<Camera>().WorldToScreenPoint(point);
		Engine.Click(screen.x, Screen.height - screen.y);
		Engine.Frame(2);
	}

	public static Texture2D Tex(string name, int width = 40, int height = 20) { return new Texture2D(width, height) { name = name }; }

	public static void Below(string upper, string lower)
	{
		var a = Engine.Drawn.First(d => d.text == upper || d.texture == upper);
		var b = Engine.Drawn.First(d => d.text == lower || d.texture == lower);
		Assert.True(a.rect.y < b.rect.y, upper + " is not above " + lower);
	}

	public class CountingEvent : TemplateEvent
	{
		public int started;
		public override void StartEventSpecific(object[] @params) { started++; }
	}

	public static CountingEvent Event(string name) { return new GameObject(name).AddComponent<CountingEvent>(); }

	public static int[] Started(params CountingEvent[] events) { return events.Select(e => e.started).ToArray(); }

	public class EventListener : MonoBehaviour
	{
		public int scaleNext;
		public void OnScaleQuizNextClicked(object[] @params) { scaleNext++; }
	}
}

/// <summary>The quiz framework: the logic control's queue, the multiple-choice quiz and its window layouts.</summary>
public class QuizTests : SceneTest
{
	[Fact]
	public void MultipleChoiceQuizScoresAnswersMovesOnAndEvaluates()
	{
		var quiz = Quiz<LogicQuiz>(Component<WindowQuiz>("window"), 2);
		var control = quiz.logicControl;
		Scene.Service(xml: "<data><quiz kerdes=\"Pick\"><q kerdes=\"2+2?\" valasz1=\"4\" valasz2=\"5\" valasz3=\"3\"/><q valasz1=\"Paris\" valasz2=\"Rome\" nolang_helyes=\"1\"/></quiz></data>", texts: Texts);
		var skin = k.skinManager.GetCurrentGUISkin();
		skin.GetStyle("Quiz Game Answer Label Correct").normal.background = new Texture2D(1, 1) { name = "green" };
		skin.GetStyle("Quiz Game Answer Label Wrong").normal.background = new Texture2D(1, 1) { name = "red" };
		Engine.Frame(10);

		// The first question and its answers, the footer at 1/2 with no scores.
		bool paris = Drawn("Pick") != null;
		Assert.NotNull(Drawn(paris ? "Paris" : "2+2?"));
		Assert.NotNull(Drawn("1/2"));
		Assert.Equal(2, Engine.Drawn.Count(d => d.text == "0"));
		ClickOn(paris ? "Paris" : "4");
		Assert.Equal("green", Drawn(paris ? "Paris" : "4").texture);
		Assert.Null(Drawn(paris ? "Rome" : "5").texture);
		Assert.Equal(1f, control.scores.scoreRight);
		Assert.NotNull(Drawn("1"));

		// Next: the other question; a wrong answer is red, the right one green.
		ClickOn(null, 28);
		Assert.NotNull(Drawn(paris ? "2+2?" : "Pick"));
		Assert.NotNull(Drawn("2/2"));
		ClickOn(paris ? "3" : "Rome");
		Assert.Equal("red", Drawn(paris ? "3" : "Rome").texture);
		Assert.Equal("green", Drawn(paris ? "4" : "Paris").texture);
		Assert.Equal(1f, control.scores.scoreWrong);

		// After the last question: the evaluation band of 50 % and the restart button.
		ClickOn(null, 28);
		Assert.NotNull(Drawn("Fair"));
		Assert.NotNull(Drawn("Again"));
		Assert.Null(Drawn("Pick"));
		NoErrors();
	}

	[Theory]
	[InlineData("AlakzatokKirakasa")]
	[InlineData("ClickImage")]
	[InlineData("Idospiral")]
	[InlineData("Image")]
	[InlineData("ImageKerekparBiztonsag")]
	[InlineData("Iroasztal")]
	[InlineData("Nezetek")]
	[InlineData("Robot")]
	[InlineData("Scale")]
	[InlineData("Urgevar")]
	[InlineData("NemzetiParkok")]
	[InlineData("OrszagJelkepek")]
	[InlineData("TortTopoCsatak")]
	public void SceneQuizLayoutsDrawWhatTheirLogicPushesIntoThem(string layout)
	{
		var window = (WindowQuiz)Scene.Inactive(layout).AddComponent(typeof(WindowQuiz).Assembly.GetType("WindowQuiz" + layout));
		window.Reset();
		WindowInfo info = null;
		if (window.GetType().GetField("windowInfo") != null)
		{
			info = Component<WindowInfo>("info");
			info.xmlChildIndex = 2;
			info.enabled = false;
			window.GetType().GetField("windowInfo").SetValue(window, info);
			info.gameObject.SetActive(true);
		}
		if (window is WindowQuizScale scale) scale.xmlChildIndex = 1;
		if (window is WindowQuizImageKerekparBiztonsag) window.windowDataType = "bike";
		window.gameObject.SetActive(true);
		var listener = new GameObject("listener").AddComponent<EventListener>();
		Scene.Service(xml: "<data><quiz/><scale cim=\"Weigh it\"/><info><content cim=\"Park\"><row><label label=\"Old forest\"/></row></content></info></data>", texts: Texts);
		window.SetQuestion("Task");
		void Answers() { window.AddAnswer("Cat"); window.AddAnswer("Dog"); window.SetCorrectAnswer(0); }
		switch (window)
		{
			case WindowQuizAlakzatokKirakasa w: w.SetImages(new[] { Tex("a"), Tex("b") }); w.SetLabels(new[] { "left", "right" }); break;
			case WindowQuizClickImage w: w.SetImage(new[] { Tex("pic") }); Answers(); break;
			case WindowQuizIdospiral w: w.SetQuestionEvent("Event", "Battle"); w.SetQuestionYear("Year", "1848"); Answers(); break;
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
			case WindowQuizAlakzatokKirakasa: Below("Task", "a"); Below("a", "left"); Below("left", "b"); Below("b", "right"); break;
			case WindowQuizClickImage: Below("Task", "pic"); Below("pic", "Cat"); Assert.NotNull(Drawn("A")); Assert.NotNull(Drawn("B")); break;
			case WindowQuizIdospiral: Below("Task", "Event"); Below("Event", "\nBattle\n"); Below("\nBattle\n", "Year"); Below("Year", "\n1848\n"); Below("\n1848\n", "Cat"); break;
			case WindowQuizImage: Below("Task", "photo"); Below("photo", "Caption"); Below("Caption", "Solution"); break;
			case WindowQuizImageKerekparBiztonsag:
				Assert.NotNull(Drawn("Bike safety"));
				Assert.True(Drawn("Task").rect.x >= Engine.Drawn.First(d => d.texture == "helmet").rect.xMax);
				break;
			case WindowQuizIroasztal: Below("Task", "front"); Assert.NotNull(Drawn("side")); Assert.NotNull(Drawn("top")); Below("Task", "desk"); break;
			case WindowQuizNezetek:
				var view = Engine.Drawn.First(d => d.texture == "view");
				Assert.Equal(view.rect.width / 2, view.rect.height, 1);
				Assert.True(view.rect.width <= window.windowRect.width);
				break;
			case WindowQuizRobot:
				var drawn = Engine.Drawn.ToList();
				Assert.True(drawn.FindIndex(d => d.texture == "shadow") < drawn.FindIndex(d => d.texture == "robot"));
				Below("robot", "Cat");
				break;
			case WindowQuizScale:
				Assert.NotNull(Drawn("Weigh it"));
				ClickOn(null, 28);
				Assert.Equal(1, listener.scaleNext);
				break;
			case WindowQuizUrgevar:
				Assert.NotNull(Drawn("3"));
				Assert.NotNull(Drawn("1"));
				Assert.Null(Drawn("1/4"));
				Assert.DoesNotContain(Engine.Drawn, d => d.kind == "Button" && d.rect.width == 28);
				break;
			default:
				var label = Drawn("Old forest");
				Assert.NotNull(label);
				Assert.True(window.windowRect.Contains(label.rect.center));
				Assert.True(label.rect.yMax <= window.windowRect.yMax);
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
		Scene.Service(xml: "<data><quiz><q kerdes=\"Which quarter?\" valasz1=\"1\" valasz2=\"2\" valasz3=\"3\" valasz4=\"4\" nolang_helyes=\"2\"/></quiz></data>", texts: Texts);
		window.SetImage(Tex("solids", 200, 200));
		Engine.Frame(10);
		var image = Engine.Drawn.First(d => d.texture == "solids").rect;
		Assert.Null(Engine.Drawn.FirstOrDefault(d => d.texture == "wrong overlay"));

		// The top-left quarter is wrong: it gets the wrong overlay, the top-right one (answer 2) the right overlay.
		Engine.Click(image.x + image.width / 4, image.y + image.height / 4);
		Engine.Frame(5);
		Assert.Equal(1f, quiz.logicControl.scores.scoreWrong);
		Assert.Equal(0f, quiz.logicControl.scores.scoreRight);
		Assert.Equal(new Rect(image.x, image.y, 100, 100), Engine.Drawn.First(d => d.texture == "wrong overlay").rect);
		Assert.Equal(new Rect(image.x + 100, image.y, 100, 100), Engine.Drawn.First(d => d.texture == "right overlay").rect);

		// A second click counts no more.
		Engine.Click(image.x + image.width * 0.75f, image.y + image.height / 4);
		Engine.Frame(5);
		Assert.Equal(0f, quiz.logicControl.scores.scoreRight);
		NoErrors();
	}

	[Fact]
	public void NegyszinTetelPaletteSetsTheColourAndTheSolutionButtonShowsTheSolution()
	{
		Cam("cam", new Vector3(0, 0, -10), Vector3.zero);
		var regions = new[] { Cube("north", new Vector3(-1, 0, 0)), Cube("south", new Vector3(1, 0, 0)) };
		var window = Component<WindowQuizNegyszinTetel>("window");
		window.icons = new[] { Tex("red", 32, 32), Tex("green", 32, 32), Tex("blue", 32, 32), Tex("yellow", 32, 32) };
		window.brush = Tex("brush", 16, 16);
		window.horizontalAlign = HorizontalAlign.Right;
		var logic = Quiz<LogicNegyszinTetel>(window, 1, l =>
		{
			l.regions = regions.Select(r => r.GetComponent<Renderer>()).ToArray();
			l.solution = new[] { 3, 1 };
			window.logic = l;
		});
		Scene.Service(xml: "<data><map cim=\"Four colours\" kerdes=\"Colour the map\" megoldas=\"Show solution\"/></data>", texts: Texts);
		Engine.Frame(5);
		Assert.NotNull(Drawn("Four colours"));
		Assert.NotNull(Drawn("Colour the map"));

		// A palette button sets the logic's colour (the brush moves over it); a click on a region paints it.
		var blue = Engine.Drawn.First(d => d.texture == "blue").rect;
		Engine.Click(blue.center.x, blue.center.y);
		Engine.Frame(2);
		Assert.Equal(2, logic.colorId);
		Assert.True(blue.Contains(Engine.Drawn.First(d => d.texture == "brush").rect.center));
		ClickWorld(regions[0].transform.position);
		Assert.Equal(Color.blue, regions[0].GetComponent<Renderer>().material.color);
		Assert.Equal(Color.white, regions[1].GetComponent<Renderer>().material.color);

		// The solution button paints the solution region by region and ends the play: the button goes.
		ClickOn("Show solution");
		Engine.Frame(30);
		Assert.Equal(Color.yellow, regions[0].GetComponent<Renderer>().material.color);
		Assert.Equal(Color.green, regions[1].GetComponent<Renderer>().material.color);
		Assert.False(logic.playing);
		Assert.Null(Drawn("Show solution"));
		ClickWorld(regions[1].transform.position);
		Assert.Equal(Color.green, regions[1].GetComponent<Renderer>().material.color);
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
		Scene.Service(texts: Texts);
		window.SetQuestion("Find the well");
		window.SetButtonLabel("Map");
		window.SetButtonVisibility(true);
		window.Show();
		Engine.Frame(10);
		Assert.Null(Engine.Drawn.FirstOrDefault(d => d.texture == "village map"));
		ClickOn("Map");
		Engine.Frame(10);
		Assert.True(map.enabled);
		Assert.NotNull(Engine.Drawn.FirstOrDefault(d => d.texture == "village map"));
		ClickOn("Map");
		Engine.Frame(10);
		Assert.False(map.enabled);
		Assert.Null(Engine.Drawn.FirstOrDefault(d => d.texture == "village map"));

		// Hiding the button closes an open map.
		ClickOn("Map");
		Engine.Frame(10);
		window.SetButtonVisibility(false);
		Engine.Frame(10);
		Assert.False(map.enabled);
		Assert.Null(Drawn("Map"));
		NoErrors();
	}

	[Fact]
	public void TemplateEventQuizStartsItsEventsOnEnterQuestionsAnswersAndExit()
	{
		var reset = Event("reset");
		var start = new[] { Event("start 1"), Event("start 2") };
		var right = new[] { Event("right 1"), Event("right 2") };
		var wrong = new[] { Event("wrong 1"), Event("wrong 2") };
		var commonRight = Event("common right");
		var commonWrong = Event("common wrong");
		var firstRight = Event("first right");
		var secondRight = Event("second right");
		var firstWrong = Event("first wrong");
		var levels = new[] { Event("level 0"), Event("level 2"), Event("level 5") };
		var quiz = Quiz<LogicQuizTemplateEvent>(Component<WindowQuiz>("window"), 2, l =>
		{
			l.resetEvents = new TemplateEvent[] { reset };
			l.questionEvents = Enumerable.Range(0, 2).Select(i => new LogicQuizTemplateEventQuestionEvent { startEvents = new TemplateEvent[] { start[i] }, rightEvents = new TemplateEvent[] { right[i] }, wrongEvents = new TemplateEvent[] { wrong[i] } }).ToArray();
			l.commonEvents = new LogicQuizTemplateEventQuestionEvent { rightEvents = new TemplateEvent[] { commonRight }, wrongEvents = new TemplateEvent[] { commonWrong } };
			l.rightEvents = new TemplateEvent[] { firstRight, secondRight };
			l.wrongEvents = new TemplateEvent[] { firstWrong };
			l.evaluateLevelEvents = new[] { 0, 2, 5 }.Select((max, i) => new LogicQuizTemplateEventEvaluateLevelEvent { maximumEvaluateLevel = max, events = new TemplateEvent[] { levels[i] } }).ToArray();
		});
		Scene.Service(xml: "<data><quiz><q kerdes=\"One?\" valasz1=\"Yes\" valasz2=\"No\"/><q kerdes=\"Two?\" valasz1=\"Yes\" valasz2=\"No\"/></quiz></data>", texts: Texts);
		Engine.Frame(5);
		Assert.Equal(new[] { 1, 1, 0 }, Started(reset, start[0], start[1]));

		ClickOn("Yes");
		Assert.Equal(new[] { 1, 0, 1, 1, 0, 0, 0 }, Started(right[0], wrong[0], commonRight, firstRight, secondRight, commonWrong, firstWrong));
		ClickOn(null, 28);
		Assert.Equal(1, start[1].started);
		ClickOn("No");
		Assert.Equal(new[] { 0, 1, 1, 1, 0, 1, 1 }, Started(right[1], wrong[1], commonRight, firstRight, secondRight, commonWrong, firstWrong));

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
		window.xmlChildIndex = 0;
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
		var control = Component<LogicControl>("control");
		control.logics = new Logic[] { info };
		control.startOnReady = true;
		foreach (var c in new Component[] { window, info, control }) c.gameObject.SetActive(true);
		Scene.Service(xml: "<data><info><content cim=\"Tower\"><row><label label=\"The old tower\"/></row></content><content cim=\"Gate\"><row><label label=\"The north gate\"/></row></content></info></data>", texts: Texts);
		float Alpha(int i) { return spots[i].GetComponent<Renderer>().material.color.a; }

		// Both hotspots blink.
		Engine.Frame(5);
		float before = Alpha(0);
		Engine.Frame(10);
		Assert.NotEqual(before, Alpha(0), 2);
		Assert.Equal(Alpha(0), Alpha(1), 2);

		// A click on the gate opens its info; the gate stays lit while the tower blinks on.
		ClickWorld(spots[1].transform.position);
		Engine.Frame(20);
		Assert.True(window.enabled);
		Assert.NotNull(Drawn("Gate"));
		Assert.NotNull(Drawn("The north gate"));
		Assert.True(info.data[1].selected);
		Assert.Equal(1f, Alpha(1), 1);
		before = Alpha(0);
		Engine.Frame(5);
		Assert.NotEqual(before, Alpha(0), 2);

		// Closing the window sets every hotspot blinking again.
		ClickOn(null, 22);
		Engine.Frame(20);
		Assert.False(window.enabled);
		Assert.False(info.data[1].selected);
		Assert.True(info.data.All(d => d.blinking));
		NoErrors();
	}

	[Fact]
	public void TextGamePlaysOnceItsCameraIsCurrentStepsOnTheCallbackAndStopsOnExit()
	{
		var overview = Cam("overview", new Vector3(0, 5, -10), Vector3.zero);
		var room = Cam("room", new Vector3(0, 1, -3), Vector3.zero);
		var game = Component<LogicTextGame>("text game");
		game.mainCamera = room;
		game.maxQuestion = 2;
		var control = Component<LogicControl>("control");
		control.logics = new Logic[] { game };
		game.gameObject.SetActive(true);
		control.gameObject.SetActive(true);
		Scene.Service(xml: "<data><texts><q kerdes=\"Red?\" valasz1=\"Yes\" valasz2=\"No\"/><q kerdes=\"Blue?\" valasz1=\"Yes\" valasz2=\"No\"/><q kerdes=\"Green?\" valasz1=\"Yes\" valasz2=\"No\"/></texts></data>", texts: Texts);
		k.cameraManager.Switch("overview");
		Engine.Frame(30);
		kGlobals.texts = false;

		// Entered while another camera is current, the game waits for its camera.
		control.DoStartQueue();
		Engine.Frame(5);
		Assert.False(k.textGame.playing);
		k.cameraManager.Switch("room");
		Engine.Frame(120);
		Assert.Same(room, k.cameraManager.GetCurrentCamera());
		Assert.True(k.textGame.playing);
		Assert.True(kGlobals.texts);
		Assert.Equal(2, k.textGame.questionCount);
		Assert.Equal(10, k.textGame.maxQuestion);
		string first = k.textGame.question;
		Assert.NotNull(Drawn(first));

		// The game's next button calls the logic back, which steps the game on.
		ClickOn("No");
		ClickOn("1 / 2  >>");
		Assert.Equal(2, k.textGame.questionNumber);
		Assert.NotEqual(first, k.textGame.question);
		Assert.NotNull(Drawn(k.textGame.question));

		// Leaving stops the game and hides it.
		control.DoExitQueue(false);
		Engine.Frame(3);
		Assert.False(game.isActive);
		Assert.False(k.textGame.playing);
		Assert.Null(Drawn("Yes"));
		NoErrors();
	}
}
