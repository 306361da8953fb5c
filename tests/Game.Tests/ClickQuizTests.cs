using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static QuizScene;

/// <summary>The quizzes and games played by clicking 3D objects: clocks, maps, cubes and critters.</summary>
public class ClickQuizTests : SceneTest
{
	static bool Shown(GameObject go) { return go.GetComponent<Renderer>().enabled; }

	static GameObject Hand(string name, Transform clock)
	{
		var hand = new GameObject(name);
		hand.transform.parent = clock;
		hand.AddComponent<MeshRenderer>();
		return hand;
	}

	[Fact]
	public void ClockQuizSetsRandomFacesAfterTheDifficultyAndRatesClicksOnTheClocks()
	{
		Cam("cam", new Vector3(0, 0, -10), Vector3.zero);
		var clocks = Enumerable.Range(0, 3).Select(i =>
		{
			var face = Cube("face " + i, new Vector3(3 * i - 3, -2, 0));
			var alt = Cube("alt " + i, face.transform.position);
			alt.GetComponent<Renderer>().enabled = false;
			return new Clock { parent = face, altMesh = alt, children = new[] { "0300", "0600", "0900" }.Select(h => Hand("c" + i + "_" + h, face.transform)).ToArray() };
		}).ToArray();
		var difficulty = Component<WindowDifficulty>("difficulty");
		difficulty.xmlChildIndex = 1;
		difficulty.enabled = false;
		difficulty.gameObject.SetActive(true);
		var window = Component<WindowQuiz>("window");
		window.horizontalAlign = HorizontalAlign.Right;
		// The scene sets LogicQuiz's maxQuestion: the clock quiz's own (new) maxQuestion is read by nothing.
		var quiz = Quiz<LogicQuizClickMennyiAzIdo>(window, 3, l =>
		{
			l.clocks = clocks;
			l.clickObjects = clocks.SelectMany(c => new[] { c.parent, c.altMesh }).Select(o => new LogicQuizClickObjectData { @object = o, click = o.GetComponent<Collider>() }).ToArray();
			l.difficultyLevelAttribute = "nolang_level";
			l.windowDifficulty = difficulty;
		});
		Scene.Service(xml: "<data><clocks>" +
			"<q kerdes=\"Six\" nolang_obj=\"c1_0600\" nolang_level=\"0\"/><q kerdes=\"Nine\" nolang_obj=\"c2_0900\" nolang_level=\"0\"/>" +
			"<q kerdes=\"Three\" nolang_obj=\"c0_0300\" nolang_level=\"1\"/><q kerdes=\"First then second\" nolang_obj1=\"face 0,alt 0\" nolang_obj2=\"face 1,alt 1\"/>" +
			"</clocks><levels cim=\"Level\" difficulty_0=\"Easy\" difficulty_1=\"Hard\"/></data>", texts: Texts);
		Engine.Frame(10);
		Assert.Null(quiz.currentNode);
		ClickOn("Easy");
		Engine.Frame(30);
		Assert.Equal(0, quiz.difficulty);
		Assert.False(difficulty.enabled);

		for (int step = 0; step < 3; step++)
		{
			Assert.Equal(QuizButtonState.Waiting, window.GetButtonState());
			string question = quiz.currentNode.attributes["kerdes"];
			Assert.NotEqual("Three", question);
			Assert.NotNull(Drawn(question));
			// Each clock shows one of its faces, clickable, and one hand; the asked hand is on its clock.
			foreach (var clock in clocks)
			{
				var face = clock.useAltMesh ? clock.altMesh : clock.parent;
				var other = clock.useAltMesh ? clock.parent : clock.altMesh;
				Assert.True(Shown(face) && face.GetComponent<Collider>().enabled);
				Assert.False(Shown(other) || other.GetComponent<Collider>().enabled);
				if (question != "First then second") Assert.Single(clock.children, Shown);
			}
			if (question == "Six")
			{
				Assert.True(Shown(clocks[1].children[1]));
				float right = quiz.logicControl.scores.scoreRight;
				ClickWorld(clocks[1].parent.transform.position);
				Assert.Equal(right + 1, quiz.logicControl.scores.scoreRight);
			}
			else if (question == "Nine")
			{
				Assert.True(Shown(clocks[2].children[2]));
				float wrong = quiz.logicControl.scores.scoreWrong;
				ClickWorld(clocks[0].parent.transform.position);
				Assert.Equal(wrong + 1, quiz.logicControl.scores.scoreWrong);
			}
			else
			{
				// An ordered answer: the first clock, then the second.
				float right = quiz.logicControl.scores.scoreRight;
				ClickWorld(clocks[0].parent.transform.position);
				Assert.Equal(right, quiz.logicControl.scores.scoreRight);
				ClickWorld(clocks[1].parent.transform.position);
				Assert.Equal(right + 1, quiz.logicControl.scores.scoreRight);
			}
			ClickOn(null, 28);
			Engine.Frame(30);
		}
		Assert.Equal(2f, quiz.logicControl.scores.scoreRight);
		Assert.Equal(1f, quiz.logicControl.scores.scoreWrong);
		Assert.NotNull(Drawn("Good"));
		NoErrors();
	}
}
