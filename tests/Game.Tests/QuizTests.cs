using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The quiz framework: the logic control's queue, the multiple-choice quiz and its window layouts.</summary>
public class QuizTests : SceneTest
{
	const string Texts = "{\"windows\":{\"quiz\":{\"title\":\"Quiz\"},\"evaluate\":{\"evaluation_1\":\"Poor\",\"evaluation_2\":\"Weak\",\"evaluation_3\":\"Fair\",\"evaluation_4\":\"Good\",\"evaluation_5\":\"Great\",\"evaluation_6\":\"Perfect\",\"restartButton\":\"Again\"}}}";

	static DrawnItem Drawn(string text) { return Engine.Drawn.FirstOrDefault(d => d.text == text); }

	/// <summary>Clicks the drawn text, or with no text the button of the given size (the quiz footer's state button).</summary>
	static void ClickOn(string text, float size = 0)
	{
		var item = text != null ? Drawn(text) : Engine.Drawn.LastOrDefault(d => d.kind == "Button" && d.rect.width == size && d.rect.height == size);
		Assert.True(item != null, "not drawn: " + text);
		Engine.Click(item.rect.center.x, item.rect.center.y);
		Engine.Frame(2);
	}

	static T Component<T>(string name) where T : Component { return Scene.Inactive(name).AddComponent<T>(); }

	static void NoErrors() { Assert.DoesNotContain(Engine.Log, l => l.type == LogType.Error || l.type == LogType.Exception); }

	static Texture2D Tex(string name, int width = 40, int height = 20) { return new Texture2D(width, height) { name = name }; }

	static void Below(string upper, string lower)
	{
		var a = Engine.Drawn.First(d => d.text == upper || d.texture == upper);
		var b = Engine.Drawn.First(d => d.text == lower || d.texture == lower);
		Assert.True(a.rect.y < b.rect.y, upper + " is not above " + lower);
	}

	class EventListener : MonoBehaviour
	{
		public int scaleNext;
		public void OnScaleQuizNextClicked(object[] @params) { scaleNext++; }
	}

	[Fact]
	public void MultipleChoiceQuizScoresAnswersMovesOnAndEvaluates()
	{
		var window = Component<WindowQuiz>("window");
		window.Reset();
		var quiz = Component<LogicQuiz>("quiz");
		quiz.windowQuiz = window;
		quiz.maxQuestion = 2;
		var control = Component<LogicControl>("control");
		control.logics = new Logic[] { quiz };
		control.startOnReady = true;
		foreach (var c in new Component[] { window, quiz, control }) c.gameObject.SetActive(true);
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
}
