using System.Linq;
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
}
