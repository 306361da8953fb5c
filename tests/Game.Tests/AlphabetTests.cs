using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static PuzzleTests;

/// <summary>The alphabet game: the level and language menu, the word drag-and-drop, the editor-side data.</summary>
public class AlphabetTests : SceneTest
{
	/// <summary>
	/// Counts how often the manager starts it, so a language switch can be shown to start only the
	/// chosen language's event.
	/// </summary>
	class LanguageEvent : TemplateEvent
	{
		public int started;
		public override void StartEventSpecific(object[] @params) { started++; }
	}

	/// <summary>
	/// Board order of the letters; Word looks each character up here, so the words may use only
	/// these ten.
	/// </summary>
	const string Letters = "abcdefghij";
	const int HitPlaneLayer = 8;

	static GameObject Cube(string name, Transform parent, Vector3 position, float size)
	{
		var cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		cube.name = name;
		cube.transform.parent = parent;
		cube.transform.position = position;
		cube.transform.localScale = Vector3.one * size;
		return cube;
	}

	/// <summary>
	/// Maps each character to the cube at its index in Letters: "cab" gives the cubes at 2, 0 and
	/// 1. A character outside Letters gives index -1 and throws.
	/// </summary>
	static GameDataAlphabetWordClass Word(string name, GameObject[] letters) => new GameDataAlphabetWordClass { name = name, letterObjects = name.Select(c => letters[Letters.IndexOf(c)]).ToArray() };

	static GameDataManagerAlphabet Scene(out Camera cam, out LogicControlDragAndDropAlphabet dragDrop)
	{
		cam = SceneCamera(new Vector3(0, 20, 0), new Vector3(0, 0, 0.01f));
		// Clearing bit 8 keeps the hit plane, which sits on that layer, out of what the camera
		// draws.
		cam.cullingMask = ~(1 << HitPlaneLayer);
		global::Scene.Service(xml: "<data><betuk kerdes=\"Find the letter\"/></data>");
		var root = global::Scene.Inactive("Alphabet");
		// Ten cubes at x = -4.5 to 4.5 in steps of one on z = 4, scaled 0.85, the value orderScale
		// records for each.
		var letters = Letters.Select((c, i) => Cube(c.ToString(), null, new Vector3(i - 4.5f, 0, 4), 0.85f)).ToArray();
		var data = root.AddComponent<GameDataAlphabet>();
		data.id = "hu";
		data.order = letters;
		data.orderScale = Enumerable.Repeat(0.85f, letters.Length).ToArray();
		// Levels 6 to 9 (the first 7 to 10 letters) spell the first 2 to 5 words.
		var all = new[] { "cab", "bad", "fig", "hid", "jab" };
		// For i = 2 this is level 8: letters a to i and the words cab, bad, fig and hid, the four
		// the first test expects.
		for (int i = 0; i < 4; i++) data.restrictionList[6 + i] = new GameDataAlphabetLetterRestrictionClass { letters = letters.Take(7 + i).ToArray(), words = all.Take(2 + i).Select(w => Word(w, letters)).ToArray() };
		var english = new GameObject("English data").AddComponent<GameDataAlphabet>();
		english.id = "en";
		var pool = global::Scene.Inactive("cubes_hu");
		Transform sounds = new GameObject().transform, wordSounds = new GameObject().transform;
		foreach (char c in Letters)
		{
			// Each letter gets a holder named after it in the pool, holding a 0.8 cube named mesh
			// with the DragAndDropClick; the chain sets the holder's parent, not the cube's.
			Cube("mesh", new GameObject(c.ToString()).transform, Vector3.zero, 0.8f).AddComponent<DragAndDropClick>().transform.parent.parent = pool.transform;
			Sound(c.ToString(), sounds);
		}
		// Sounds are found later by name: a letter's sound by the letter, a word's sound by the
		// whole word.
		foreach (string word in all) Sound(word, wordSounds);
		var words = root.AddComponent<LogicDragAndDropAlphabet>();
		// The two entries of this array and of the sound arrays below point at the same objects,
		// so either index gives the same pool and sounds.
		words.cubePoolParents = new[] { pool, pool };
		words.trayCenter = new GameObject("tray").transform;
		words.trayCenter.position = new Vector3(0, 0, -2);
		(words.cubeSize, words.cubeGap) = (1, 0.2f);
		dragDrop = root.AddComponent<LogicControlDragAndDropAlphabet>();
		dragDrop.logicDragAndDropAlphabet = words;
		dragDrop.soundObjectsParent = new[] { sounds.gameObject, sounds.gameObject };
		dragDrop.szavakAllExternal = new[] { wordSounds.gameObject, wordSounds.gameObject };
		// Two drop areas 4 wide and 3 deep, centred at x = -5 and x = 5 on z = -7.
		dragDrop.settings.bounds = new[] { -5f, 5f }.Select(x =>
		{
			var area = new GameObject("drop area").AddComponent<DragAndDropBoundsAlphabet>();
			area.transform.position = new Vector3(x, 0, -7);
			area.transform.localScale = new Vector3(4, 1, 3);
			return (DragAndDropBounds)area;
		}).ToArray();
		var plane = new GameObject("hit plane") { layer = HitPlaneLayer }.AddComponent<BoxCollider>();
		plane.size = new Vector3(40, 0.001f, 40);
		dragDrop.settings.hitPlane = plane;
		// A cube let go within 0.2 of its slot counts as correct; the second test's drop 1.5 off
		// on both x and z, about 2.1 away, stays wrong.
		dragDrop.settings.itemCorrectDistance = 0.2f;
		var manager = root.AddComponent<GameDataManagerAlphabet>();
		manager.gameData = new[] { data, english };
		manager.langId = "hu";
		manager.menuText = new GameObject("menu text").AddComponent<kText2D>();
		manager.menus = new[] { new GameObject("menu_hu"), new GameObject("menu_en") };
		manager.langChangeEvents = new TemplateEvent[] { new GameObject().AddComponent<LanguageEvent>(), new GameObject().AddComponent<LanguageEvent>() };
		manager.logicDragAndDropAlphabet = data.logicDragAndDropAlphabet = words;
		manager.logicBetuKeresoAlphabet = root.AddComponent<LogicBetuKeresoAlphabet>();
		manager.logicKezdoBetukAlphabet = root.AddComponent<LogicKezdoBetukAlphabet>();
		manager.logicDragAndDropAlphabet.gameDataManager = dragDrop.gameDataManager = manager;
		words.logicDragAndDrop = dragDrop;
		// Every field is set before the root is activated, so the components start with the scene
		// complete.
		root.SetActive(true);
		Engine.Frame();
		return manager;
	}

	[Fact]
	public void LevelMenuShowsTheWordCountStartsTheLevelAndSwitchesLanguage()
	{
		var manager = Scene(out var cam, out _);
		var data = manager.gameData[0];
		// Before a language with game data is set, pointing at a letter throws nothing.
		manager.langId = "de";
		var hover = Gui(cam, data.order[8].transform.position);
		Engine.MouseMove(hover.x, hover.y);
		Engine.Frame();
		Assert.DoesNotContain(Engine.Log, l => l.type == LogType.Exception);
		manager.langId = "hu";
		// Hovering the ninth letter enlarges the first nine and names the level's word count.
		Engine.Frame(30);
		Assert.All(data.order.Take(9), l => Assert.True(l.transform.localScale.x > 1.1f));
		Assert.True(data.order[9].transform.localScale.x < 0.9f);
		// Level 8 holds four words, hence "(4)".
		Assert.Equal("(4)", manager.menuText.text);
		// A low letter stands for the smallest level, the first seven letters.
		hover = Gui(cam, data.order[1].transform.position);
		Engine.MouseMove(hover.x, hover.y);
		Engine.Frame();
		// Level 6, the lowest one set, holds two words.
		Assert.Equal("(2)", manager.menuText.text);
		// A click starts the drag-and-drop game with that level's words.
		hover = Gui(cam, data.order[8].transform.position);
		Engine.Click(hover.x, hover.y);
		// Every word of level 8 has three letters, hence three question cubes.
		Engine.Frame(2);
		var words = manager.logicDragAndDropAlphabet;
		Assert.Same(data.restrictionList[8], data.restriction);
		// Sorted before comparing, since the words are dealt in random order.
		Assert.Equal(new[] { "bad", "cab", "fig", "hid" }, words.randomQuestionWords.Select(w => w.name).OrderBy(w => w));
		Assert.Equal(3, words.currentQuestionCubes.Length);
		// The language switch: the other menu, its event; the game stops; the quizzes reread.
		manager.logicBetuKeresoAlphabet.gotNodes = true;
		// SendMessage passes the array as SetLangId's single argument.
		manager.SendMessage("SetLangId", new object[] { "en" });
		Assert.Equal(1, manager.gameDataIndex);
		Assert.True(manager.menus[1].activeSelf && !manager.menus[0].activeSelf);
		// Only the second event, the one for "en", has been started, once.
		Assert.Equal(new[] { 0, 1 }, manager.langChangeEvents.Select(e => ((LanguageEvent)e).started));
		Assert.Empty(words.currentQuestionCubes);
		Assert.Equal("Find the letter", manager.logicBetuKeresoAlphabet.allNodes.attributes["kerdes"]);
	}

	static void Drag(Camera cam, Vector3 from, Vector3 to)
	{
		// Presses at the start, moves in five equal steps with a frame after each (step 5 lands
		// exactly on the end), waits ten frames there, then releases; world points are turned into
		// GUI points by Gui first.
		Vector2 a = Gui(cam, from), b = Gui(cam, to);
		Engine.MouseDown(a.x, a.y);
		Engine.Frame();
		for (int step = 1; step <= 5; step++)
		{
			Vector2 p = Vector2.Lerp(a, b, step / 5f);
			Engine.MouseMove(p.x, p.y);
			Engine.Frame();
		}
		Engine.Frame(10);
		Engine.MouseUp(b.x, b.y);
		Engine.Frame();
	}

	[Fact]
	public void WordCubesAreDealtTurnedAndSnapIntoTheirSlotsThenTheNextWordComes()
	{
		var manager = Scene(out var cam, out var dragDrop);
		var words = manager.logicDragAndDropAlphabet;
		// The inspector's switch to the saved level 6 starts the game once.
		manager.gameData[0].selectedIndex = 6;
		manager.gameData[0].setRestrictionEnabled = true;
		Engine.Frame();
		// Level 6 holds cab and bad; the first dealt word depends on the random order, so the
		// checks below use its letters and length.
		string word = words.randomQuestionWords[0].name;
		var items = dragDrop.items;
		Assert.Equal(word.Length, items.Length);
		// Each cube lies turned in one of the drop areas (4×3, at x ±5, z -7).
		Assert.All(items.Select(item => item.GetMovedTransform()), cube => Assert.True(Mathf.Abs(Mathf.Abs(cube.position.x) - 5) <= 2 && Mathf.Abs(cube.position.z + 7) <= 1.5f && Quaternion.Angle(cube.rotation, Quaternion.identity) > 5));
		var letterSounds = dragDrop.soundObjectsParent[0].GetComponentsInChildren<AudioSource>();
		for (int i = 0; i < items.Length; i++)
		{
			var cube = items[i].GetMovedTransform();
			// The slot the cube must reach for the Correct state.
			Vector3 slot = items[i].GetOriginalPosition(0);
			// Let go far from its slot, the cube stays where it was dropped.
			if (i == 0)
			{
				Drag(cam, cube.position, slot + new Vector3(1.5f, 0, 1.5f));
				Assert.True(items[0].GetPositionState() == DragAndDropClickPositionState.Wrong && Vector3.Distance(cube.position, slot + new Vector3(1.5f, 0, 1.5f)) < 0.1f);
				Engine.Frame(10);
			}
			Drag(cam, cube.position, slot);
			// The sound named after the placed letter must be playing.
			Assert.True(letterSounds.First(s => s.name == word[i].ToString()).isPlaying);
			Assert.Equal(DragAndDropClickPositionState.Correct, items[i].GetPositionState());
			// Snapping is exact: the position equals the slot and the rotation the identity.
			Assert.Equal(slot, cube.position);
			Assert.Equal(Quaternion.identity, cube.rotation);
		}
		// The word done: its sound, and two seconds later the next word is dealt.
		Assert.True(dragDrop.szavakAllExternal[0].GetComponentsInChildren<AudioSource>().First(s => s.name == word).isPlaying);
		// After 65 frames the second word is dealt: questionIndex reads 2, the cube count follows
		// that word and each new cube starts Wrong.
		Engine.Frame(65);
		Assert.Equal(2, words.questionIndex);
		Assert.Equal(words.randomQuestionWords[1].name.Length, dragDrop.items.Length);
		Assert.All(dragDrop.items, item => Assert.Equal(DragAndDropClickPositionState.Wrong, item.GetPositionState()));
	}

	/// <summary>The editor's data object in edit mode, its words set from these translations and its letters from the words.</summary>
	static GameDataAlphabet EditorData(GameObject[] letters, params string[] wordTranslates)
	{
		Engine.EditMode = true;
		var language = new GameObject("szavak_hu");
		language.AddComponent<MultiLanguageLoaderAlphabet>().wordTranslates = wordTranslates;
		// Index 1 holds the loader, index 0 stays null; selectedIndex is set to 1 before
		// setWordsEnabled below.
		new GameObject("window").AddComponent<WindowQuizAlphabet>().externalSzavak = new[] { null, language };
		var go = global::Scene.Inactive("data");
		var data = go.AddComponent<GameDataAlphabet>();
		data.order = data.objects = letters;
		// The match XML maps the accented letter of the second translation to the object named a,
		// so that word's letters come out t, a.
		data.letterMatchXML = new TextAsset("<data><betu nolang_original=\"\u00e1\" nolang_gameobject=\"a\"/></data>");
		data.logicDragAndDropAlphabet = go.AddComponent<LogicDragAndDropAlphabet>();
		go.SetActive(true);
		data.selectedIndex = 1;
		data.setWordsEnabled = true;
		// Each flag gets its own frame: the word list is built first, then the letters from it.
		Engine.Frame();
		data.setLettersEnabled = true;
		Engine.Frame();
		return data;
	}

	/// <summary>The inspector's switch that builds the levels of the first 1 to count letters.</summary>
	static void CreateRestrictionDatabase(GameDataAlphabet data, GameObject[] letters)
	{
		data.restriction.letters = letters;
		data.selectedIndex = letters.Length - 1;
		data.createRestrictionDatabase = true;
		Engine.Frame();
	}

	/// <summary>
	/// Level i's word names, sorted so the checks do not depend on order.
	/// </summary>
	static string[] Level(GameDataAlphabet data, int i) => data.restrictionList[i].words.Select(w => w.name).OrderBy(w => w).ToArray();

	[Fact]
	public void EditorSwitchesBuildTheWordListsAndTheRestrictionLevels()
	{
		var letters = "atbc".Select(c => new GameObject(c.ToString())).ToArray();
		// The last entry, s7, has nothing after the semicolon and yields no word, leaving six.
		var data = EditorData(letters, "s1;at", "s2;t\u00e1", "s3;ab", "s4;ba", "s5;ac", "s6;ca", "s7;");
		Assert.Equal(new[] { "at", "t\u00e1", "ab", "ba", "ac", "ca" }, data.words.Select(w => w.name));
		Assert.Equal(new[] { letters[1], letters[0] }, data.words[1].letterObjects);
		// Letter "b" stands first in "ba", second in "ab".
		Assert.Equal("ba ab", string.Join(" ", data.letters[2].wordList.Select(list => list.words[0].name)));
		// The levels: the first 1, 2, 3, 4 letters, each with the words they spell.
		CreateRestrictionDatabase(data, letters);
		// Level 0 has only a, which spells nothing; level 1 adds t (at and the accented word);
		// level 2 adds b (ab, ba); level 3 adds c and holds all six.
		Assert.Empty(Level(data, 0));
		Assert.Equal(new[] { "at", "t\u00e1" }, Level(data, 1));
		Assert.Equal(new[] { "ab", "at", "ba", "t\u00e1" }, Level(data, 2));
		Assert.Equal(6, Level(data, 3).Length);
		// Building the levels leaves restriction.letters as it was set.
		Assert.Equal(letters, data.restriction.letters);
	}

	[Fact]
	public void EditorBuildsTheLevelsWhenALetterNeverStandsAtSomePlace()
	{
		var letters = "atbc".Select(c => new GameObject(c.ToString())).ToArray();
		// No word has "a" first or "c" second or third.
		var data = EditorData(letters, "s1;bat", "s2;cab", "s3;ta");
		CreateRestrictionDatabase(data, letters);
		// With a, t and b, bat and ta are spelled; cab needs c and appears only at level 3, which
		// holds all three.
		Assert.Equal(new[] { "bat", "ta" }, Level(data, 2));
		Assert.Equal(3, Level(data, 3).Length);
		data.setAllWordsToMaxRestrictionEnabled = true;
		Engine.Frame();
		// The flag gives that level the data's own word array, the same instance rather than a
		// copy.
		Assert.Same(data.words, data.restrictionList[21].words);
	}
}
