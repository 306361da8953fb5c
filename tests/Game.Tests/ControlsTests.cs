/*
 * Tests the player's controls by building a scene through Scene.Service from JSON settings, texts
 * and XML, running engine frames, and then checking what was drawn, sent or stored. Resource must
 * run before Scene.Service: it copies the project's Resources into a new folder and points
 * Resources.Root there, so the skin finds the extra icon files the test adds. DrawnButtons reads
 * Engine.Drawn, so it only reflects the last frame run. Small listeners and the Recorder event
 * count messages and starts, and the tests compare those counts or sequences against fixed arrays.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The player's controls: control-bar buttons, corner button, joystick, links, language flags, help page.</summary>
public class ControlsTests : SceneTest
{
	/// <summary>The project's Resources and these files (path, text) in a fresh folder; any bytes under .png load as a texture.</summary>
	static void Resource(params string[] pathsAndTexts)
	{
		// A GUID in N format gives each call its own folder, so the files one test adds are never
		// seen by another test.
		string root = Path.Combine(Engine.DataFolder, "res-" + System.Guid.NewGuid().ToString("N"));
		// Every file under the current root is copied as text, keeping its path relative to that
		// root, so the added files sit beside the real Resources.
		foreach (string file in Directory.GetFiles(Resources.Root, "*", SearchOption.AllDirectories))
			Write(Path.Combine(root, Path.GetRelativePath(Resources.Root, file)), File.ReadAllText(file));
		// Arguments come in pairs: the even index is the relative path and the next one is the
		// content. The pairs are written after the copy, so a pair that uses a project file's path
		// replaces that file.
		for (int i = 0; i < pathsAndTexts.Length; i += 2) Write(Path.Combine(root, pathsAndTexts[i]), pathsAndTexts[i + 1]);
		// The root is switched only after all writes, so anything loaded from it sees the full set
		// of files.
		Resources.Root = root;
	}

	static void Write(string path, string text)
	{
		// Parent folders are made first because WriteAllText does not create missing directories.
		// CreateDirectory is a no-op when the folder already exists.
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
	}

	/// <summary>The captions drawn on the control bar.</summary>
	static string[] DrawnButtons()
	{
		// Only Button draws at or below the top of the control bar count, so GUI drawn above the
		// bar is left out. Captions come back in drawing order and null captions are kept, which
		// is why tests compare ordered arrays that may contain null.
		return Engine.Drawn.Where(d => d.kind == "Button" && d.rect.y >= k.controlBar.GetRect().y).Select(d => d.text).ToArray();
	}

	[Fact]
	public void ControlButtonsFromJsonGetStateIconAndRtlTextAndQuizButtonsFollowTheRules()
	{
		// Icons are named by button id or by skin prefix plus style, followed by the state. A
		// single byte of content is enough.
		Resource("Skins/GUI/ControlButtonIcons/image walk disabled.png", "x", "Skins/GUI/ControlButtonIcons/image walk enabled.png", "x",
			"Skins/GUI/ControlButtonIcons/Default image Globe disabled.png", "x", "Skins/GUI/ControlButtonIcons/Default image Globe enabled.png", "x");
		// The walk caption mixes right-to-left characters with a Latin word, to check that it is
		// reordered for display.
		Scene.Service(dbinit: "{\"settings\":{\"exercise\":false,\"language\":\"he\"},\"controlButtons\":{" +
			"\"walk\":{\"type\":\"button\",\"style\":\"custom\",\"order\":2,\"visible\":true,\"toggle\":false}," +
			"\"quiz\":{\"type\":\"button\",\"style\":\"quizgame\",\"order\":1,\"visible\":true,\"toggle\":false}," +
			"\"race\":{\"type\":\"button\",\"style\":\"othergame\",\"order\":3,\"visible\":true,\"toggle\":false}," +
			"\"gap\":{\"type\":\"separator\",\"style\":\"line\",\"order\":4,\"visible\":true}," +
			"\"more\":{\"type\":\"button\",\"style\":\"globe\",\"order\":5,\"visible\":true,\"toggle\":true,\"popupButtons\":{" +
				"\"north\":{\"type\":\"button\",\"style\":\"custom\",\"order\":1,\"visible\":true,\"toggle\":false}}}}}",
			texts: "{\"controlButtons\":{\"walk\":\"\u05d0\u05d1 go\",\"quiz\":\"Quiz\",\"race\":\"Race\",\"more\":\"More\",\"north\":\"North\"}}", language: "he");
		// One frame lets the buttons load, sort and lay out before anything is read.
		Engine.Frame();

		ControlButtonStruct walk = k.controlButtons.GetButton("walk"), more = k.controlButtons.GetButton("more");
		// The list is sorted by the order field (quiz 1, walk 2, race 3, gap 4, more 5), not by
		// JSON order. The separator is an entry in the same list.
		Assert.Equal(new[] { "quiz", "walk", "race", "gap", "more" }, k.controlButtons.buttons.Select(b => b.id));
		Assert.True(walk.hasIcon);
		// text is the display form: the Latin word moves to the front and the right-to-left pair
		// is reversed. rawText keeps the caption as it was given.
		Assert.Equal("go \u05d1\u05d0", walk.text);
		Assert.Equal("\u05d0\u05d1 go", walk.rawText);
		Assert.True(walk.state);
		// walk is lit and is also the current button after the first frame, even though quiz has a
		// lower order.
		Assert.Same(walk, k.controlButtons.GetCurrentButton());
		Assert.True(more.toggle && more.hasPopupButtons);
		// A styled icon is the skin's: loaded with its prefix, since the skin starts first.
		Assert.True(more.hasIcon);
		// Assert.Same checks references, so each popup child must point back at the very same
		// parent object as the list holds.
		Assert.Same(more, more.popupButtons[0].parent);
		Assert.True(more.popupButtons[0].isPopupButton);
		// No quizzes: the quiz button is hidden, the game button stays.
		Assert.False(k.controlButtons.GetButton("quiz").visible);
		// The drawn captions leave out the hidden quiz button and the separator, and walk shows
		// its reordered form.
		Assert.Equal(new[] { "go \u05d1\u05d0", "Race", "More" }, DrawnButtons());

		// A host the product does not allow: the game button goes as well.
		k.siteLock.URLCheck("http://mirror.example.net/scene.unity3d");
		Engine.Frame();
		// A refused host sets hijacked, and on the next frame the othergame-styled race button is
		// no longer drawn.
		Assert.True(k.siteLock.hijacked);
		Assert.Equal(new[] { "go \u05d1\u05d0", "More" }, DrawnButtons());
	}

	/// <summary>
	/// Receives OnJoystickMoveTurn as a message on the camera's object. Convert.ToSingle accepts
	/// any boxed numeric type, so the test does not depend on whether the sender boxes floats or
	/// doubles.
	/// </summary>
	class MoveTurnListener : MonoBehaviour
	{
		public List<Vector2> got = new List<Vector2>();
		public void OnJoystickMoveTurn(object[] p) { got.Add(new Vector2(System.Convert.ToSingle(p[0]), System.Convert.ToSingle(p[1]))); }
	}

	[Fact]
	public void JoystickTouchMovesTheStickWithinItsRadiusAndSendsMoveTurn()
	{
		// A second camera with a fixed control gives the test something to switch to, where the
		// joystick has to detach.
		new GameObject("Overview").AddComponent<Camera>().gameObject.AddComponent<kCameraFixed>();
		Camera camera = Scene.Camera("Walker", Vector3.zero, Vector3.forward);
		camera.gameObject.AddComponent<kCameraFirstPerson>();
		MoveTurnListener listener = camera.gameObject.AddComponent<MoveTurnListener>();
		Scene.Service();
		// The Walker camera's first-person control alone does not attach the joystick; attaching
		// happens when the camera manager switches to it.
		Assert.False(k.virtualJoystick.IsAttached());
		k.cameraManager.Switch("Walker");
		Engine.Frame(60);
		Assert.True(k.virtualJoystick.IsAttached());
		Transform stick = k.virtualJoystick.GetStick().transform;
		Vector3 rest = stick.position;
		// The stick's position is in the camera's viewport space. Converting it gives screen
		// pixels with y pointing up, while touches use GUI coordinates with y pointing down, hence
		// Screen.height minus y.
		Vector3 centre = camera.ViewportToScreenPoint(rest);
		float x = centre.x, y = Screen.height - centre.y;

		Engine.Touch(0, TouchPhase.Began, x, y);
		Engine.Frame();
		// The finger moves 30 px right, but the stick stops at centre plus 20, so its travel is
		// clamped to its radius. Full sideways travel shows up only in the second value, as 1.
		Engine.Touch(0, TouchPhase.Moved, x + 30, y);
		Engine.Frame();
		Assert.Equal(new Vector2(0, 1), listener.got.Last());
		Assert.Equal(centre.x + 20, camera.ViewportToScreenPoint(stick.position).x, 3);
		// Moving 10 px up (a smaller GUI y) gives 0.5 in the first value, which is 10 of a 20 px
		// reach. This shows the value scales linearly inside the radius.
		Engine.Touch(0, TouchPhase.Moved, x, y - 10);
		Engine.Frame();
		Assert.Equal(new Vector2(0.5f, 0), listener.got.Last());

		// After release, ten frames bring the stick back to exactly its rest position, and the
		// last value sent is zero.
		Engine.Touch(0, TouchPhase.Ended, x, y - 10);
		Engine.Frame(10);
		Assert.Equal(Vector2.zero, listener.got.Last());
		Assert.Equal(rest, stick.position);

		// Switching to a camera without a first-person control detaches the joystick again.
		k.cameraManager.Switch("Overview");
		Engine.Frame(60);
		Assert.False(k.virtualJoystick.IsAttached());
	}

	[Fact]
	public void JoystickTakesOnlyTouchesOnItsArtAndWalksTheCamera()
	{
		Camera camera = Scene.Camera("Walker", Vector3.zero, Vector3.forward);
		camera.gameObject.AddComponent<kCameraFirstPerson>();
		Scene.Service();
		k.cameraManager.Switch("Walker");
		Engine.Frame(60);
		Vector3 centre = camera.ViewportToScreenPoint(k.virtualJoystick.GetStick().transform.position);
		float x = centre.x, y = Screen.height - centre.y;
		// A touch 100 px left of the stick centre misses the art, so the joystick does not take
		// it.
		Engine.Touch(0, TouchPhase.Began, x - 100, y);
		Engine.Frame();
		Assert.False(k.virtualJoystick.IsTouchOverJoystick());
		Engine.Touch(0, TouchPhase.Ended, x - 100, y);
		Engine.Frame();
		Engine.Touch(0, TouchPhase.Began, x, y);
		Engine.Frame();
		// A touch on the stick dragged 10 px up and held for ten frames walks the camera forward
		// along +z, past 0.3.
		Engine.Touch(0, TouchPhase.Moved, x, y - 10);
		Engine.Frame(10);
		Assert.True(camera.transform.position.z > 0.3f);
	}

	/// <summary>
	/// Counts calls to StartEventSpecific, one per start of the event.
	/// </summary>
	class Recorder : TemplateEvent
	{
		public int started;
		public override void StartEventSpecific(object[] @params) { started++; }
	}

	static T Component<T>(string name) where T : Component
	{
		// Each call makes a new GameObject, so repeated names do not clash.
		return new GameObject(name).AddComponent<T>();
	}

	static TemplateEventButtonToggleEvent ButtonEvent(string buttonId, TemplateEvent on, TemplateEvent off)
	{
		// Links one control button id to the event started when the corner goes on and the one
		// started when it goes off.
		var buttonEvent = new TemplateEventButtonToggleEvent { onEnable = new[] { on }, onDisable = new[] { off } };
		buttonEvent.button.id = buttonId;
		return buttonEvent;
	}

	[Fact]
	public void CornerButtonStartsTheEventsOfTheCurrentControlButton()
	{
		// walk has order 1, so it is the current button when the corner is first clicked.
		Scene.Service(dbinit: "{\"controlButtons\":{\"walk\":{\"type\":\"button\",\"style\":\"walking\",\"order\":1,\"visible\":true,\"toggle\":false}," +
			"\"fly\":{\"type\":\"button\",\"style\":\"globe\",\"order\":2,\"visible\":true,\"toggle\":false}}}",
			texts: "{\"controlButtons\":{\"walk\":\"Walk\",\"fly\":\"Fly\"}}");
		Recorder walkOn = Component<Recorder>("walk on"), walkOff = Component<Recorder>("walk off"), flyOn = Component<Recorder>("fly on"), flyOff = Component<Recorder>("fly off");
		// The corner is created inactive so that id and buttonEvents are set before the component
		// starts. Activating it afterwards lets it start with those values.
		var corner = Scene.Inactive("Corner").AddComponent<TemplateEventButtonCorner>();
		corner.id = "corner";
		corner.buttonEvents = new[] { ButtonEvent("fly", flyOn, flyOff), ButtonEvent("walk", walkOn, walkOff) };
		corner.gameObject.SetActive(true);

		// Only the click carrying this corner's id acts; the second click, for another id, changes
		// nothing. The true flag starts walk's on-event, and SetOff then starts walk's off-event,
		// giving 1, 1, 0, 0.
		k.events.SendEvent("OnCornerButtonClick", new object[] { null, "corner", true });
		k.events.SendEvent("OnCornerButtonClick", new object[] { null, "other corner", false });
		corner.SetOff();
		Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { walkOn.started, walkOff.started, flyOn.started, flyOff.started });

		Engine.Frame();
		// Clicking at the centre of fly's rect makes fly current, so the next SetOn starts fly's
		// on-event and leaves walk's counts unchanged.
		Rect fly = k.controlButtons.GetButton("fly").rect;
		Engine.Click(fly.center.x, fly.center.y);
		Engine.Frame(2);
		Assert.Equal("fly", k.controlButtons.GetCurrentButton().id);
		corner.SetOn();
		Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { walkOn.started, walkOff.started, flyOn.started, flyOff.started });
	}

	[Fact]
	public void LinksOpenASceneThroughTheDialogAndAWebPageUnlessEmbedded()
	{
		// Each link id maps to a list of targets. castle holds one scene target with the scene id
		// castle2, and wiki holds two web pages.
		Scene.Service(dbinit: "{\"links\":{\"castle\":[{\"id\":\"castle2\",\"type\":\"Scene3D\",\"category\":\"history\",\"startButton\":\"walk\"}]," +
			"\"wiki\":[{\"type\":\"WebPage\",\"url\":\"https://encyclopedia.example.org/castle\"},{\"type\":\"WebPage\",\"url\":\"https://other.example.org\"}]}}",
			texts: "{\"dialogs\":{\"related\":{\"title\":\"Related\",\"message\":\"Open the castle?\"}}}");
		Assert.True(k.links.HasLink("wiki"));
		// A scene id leads back to the link id that holds it.
		Assert.Equal("castle", k.links.GetLinkIdBySceneId("castle2"));

		// A scene link does not load directly; it opens the related dialog, whose message comes
		// from the texts.
		k.links.OpenLink("castle");
		Engine.Frame(5);
		Assert.Equal(kWindowDialogManager.DIALOG_RELATED, k.windowDialogManager.GetDialog().windowId);
		Assert.Contains(Engine.Drawn, d => d.text != null && d.text.Contains("Open the castle?"));

		// The object[] overload takes the link id from its first element. Only the first web page
		// in the list is opened.
		k.links.OpenLink(new object[] { "wiki" });
		Assert.Equal(new[] { "https://encyclopedia.example.org/castle" }, Engine.OpenedUrls);
		// With this global flag set, web pages are not opened, so the count stays at one.
		kGlobals.telrilia = true;
		k.links.OpenLink("wiki");
		Assert.Single(Engine.OpenedUrls);
	}

	[Fact]
	public void LanguageFlagsBesideTheVolumeButtonSetTheLanguageAndHighlightTheCurrentOne()
	{
		// Set up inactive so the icon data is in place before the component starts. Only en and he
		// get a highlighted icon.
		var flags = Scene.Inactive("Flags").AddComponent<AlternativeLanguageGUI>();
		flags.languageIconData = new[] {
			new AlternativeLanguageGUILanguageIconData("en") { iconEnabled = new Texture2D(24, 16) { name = "en on" } },
			new AlternativeLanguageGUILanguageIconData("he") { iconEnabled = new Texture2D(24, 16) { name = "he on" } } };
		flags.gameObject.SetActive(true);
		// The service's language list gains a third language, de, inserted before its closing
		// brackets.
		Scene.Service(service: Scene.LanguageList.Replace("]}", ",{\"id\":\"de\"}]}"));
		// Plain flag icons are set by index, in list order: en, he, de.
		kData.languages[0].flags.icon = new Texture2D(24, 16) { name = "en" };
		kData.languages[1].flags.icon = new Texture2D(24, 16) { name = "he" };
		kData.languages[2].flags.icon = new Texture2D(24, 16) { name = "de" };
		// Adding language data named he is what lets the click below switch to he.
		k.dataSource.internalFiles.languageData = k.dataSource.internalFiles.languageData.Append(new TextAsset("<data/>") { name = "he" }).ToArray();
		Engine.Frame(2);

		// A language without a highlighted flag in the inspector gets no flag.
		Rect volume = k.toolButtons.GetButton("Volume").rect;
		var drawn = Engine.Drawn.Where(d => d.kind == "Texture").ToList();
		// de has no highlighted icon, so only he and en are drawn. The current language, en, shows
		// its highlighted icon and the other shows its plain flag.
		Assert.Equal(new[] { "he", "en on" }, drawn.Select(d => d.texture));
		// languageIconData gains an entry for de and ends up in the same order as the language
		// list.
		Assert.Equal(new[] { "en", "he", "de" }, flags.languageIconData.Select(d => d.id));
		// Every flag ends to the left of the volume button, at least the padding away from it.
		Assert.True(drawn.All(d => d.rect.xMax <= volume.x - flags.padding));

		// Clicking the first drawn flag, he, switches the language. The drawing order stays he
		// then en; only which flag is highlighted changes.
		Engine.Click(drawn[0].rect.center.x, drawn[0].rect.center.y);
		Engine.Frame(5);
		Assert.Equal("he", kData.language.id);
		Assert.Equal(new[] { "he on", "en" }, Engine.Drawn.Where(d => d.kind == "Texture").Select(d => d.texture));
	}

	[Fact]
	public void HelpPageShowsAndHidesAndLeavingHelpStartsTheOffEvent()
	{
		// The help page's title and text come from the pages section of the texts.
		Scene.Service(texts: "{\"pages\":{\"help\":{\"title\":\"Help\",\"text\":\"Walk with the arrows\"}}}");
		// Created inactive so that offEvent is set before the manager starts.
		var help = Scene.Inactive("Help").AddComponent<HelpPageManager>();
		var off = Component<Recorder>("help closed");
		help.offEvent = off;
		help.gameObject.SetActive(true);

		help.Show();
		Engine.Frame(10);
		// Show makes the help page the current page.
		Assert.Same(k.helpPage, k.pageManager.GetCurrentPage());
		Assert.Contains(Engine.Drawn, d => d.text == "Walk with the arrows");
		help.Hide();
		Engine.Frame(10);
		// Hide clears pageId to an empty string, removes the text and starts the off event once.
		Assert.Equal(string.Empty, kGlobals.pageId);
		Assert.DoesNotContain(Engine.Drawn, d => d.text == "Walk with the arrows");
		Assert.Equal(1, off.started);

		// Hide leaves another page alone; leaving help for another page also starts the off event.
		k.control.SetPage("related", true);
		Engine.Frame();
		// With another page current, Hide leaves pageId alone.
		help.Hide();
		Assert.Equal("related", kGlobals.pageId);
		help.Show();
		Engine.Frame();
		// Opening another page while help is shown counts as leaving help, which brings the off
		// count to two.
		k.control.SetPage("related", true);
		Engine.Frame();
		Assert.Equal(2, off.started);
	}

	[Fact]
	public void LanguageToolingCollectsTheCamerasAndQuizIdsReachableFromAnEvent()
	{
		// The quiz XML has two groups: group 0 holds two questions and group 1 holds one. Ids are
		// written as group/question.
		Scene.Service(xml: "<data><group><q/><q/></group><group><q/></group></data>");
		var tool = Component<LanguageElementConnections>("Tool");
		TemplateEventCamera Shot(string camera)
		{
			var shot = Component<TemplateEventCamera>("to " + camera);
			shot.cameraTo = Scene.Camera(camera, Vector3.zero, Vector3.forward);
			return shot;
		}
		var control = Scene.Inactive("Logics").AddComponent<LogicControl>();
		// Two quiz logics: the first keeps the default child index and reads group 0, the second
		// is set to group 1.
		control.logics = new Logic[] { control.gameObject.AddComponent<LogicQuiz>(), control.gameObject.AddComponent<LogicQuiz>() };
		((LogicQuiz)control.logics[1]).xmlChildIndex = 1;
		control.gameObject.SetActive(true);

		var button = Component<TemplateEvent>("button");
		var branch = Component<TemplateEventCaseGlobalState>("branch");
		// The tool reaches two cameras through the branch: the one in its enabled events and the
		// one in its en language case.
		branch.isEnabled = new TemplateEvent[] { Shot("tower") };
		branch.languageGlobalState = new[] { new TemplateEventGlobalStateCase { value = "en", events = new TemplateEvent[] { Shot("gate") } } };
		var quiz = Component<TemplateEventLogicControl>("quiz");
		quiz.logicControl = control;
		quiz.actionType = TemplateEventLogicActionType.StartSpecificQueue;
		quiz.gameQueue = "1,,1,0";
		button.linkedEvents = new TemplateEvent[] { branch, quiz };

		// Cameras come in link order: first the branch's enabled event, then its language case.
		Assert.Equal(new[] { "tower", "gate" }, tool.GetCamerasByButton(button).Select(c => c.name));
		Assert.Equal(new[] { "1/0", "0/0", "0/1" }, tool.GetQuizIdsByButton(button));
		// An event's own camera counts only when none is reached through its links.
		var shot = Shot("hall");
		Assert.Equal(new[] { "hall" }, tool.GetCamerasByButton(shot).Select(c => c.name));
		shot.linkedEvents = new TemplateEvent[] { branch };
		// Once hall links to the branch, its own camera drops out and only the linked cameras
		// remain.
		Assert.Equal(new[] { "tower", "gate" }, tool.GetCamerasByButton(shot).Select(c => c.name));
	}

	class ClickListener : MonoBehaviour
	{
		public List<object[]> got = new List<object[]>();
		/// <summary>
		/// Records the parameters of every OnControlButtonClick message it receives.
		/// </summary>
		public void OnControlButtonClick(object[] p) { got.Add(p); }
	}

	[Fact]
	public void ControlButtonRulesCaptionsOverridesTogglesAndPopups()
	{
		// Icons for the image-type logo entry are looked up in ControlButtonImages by the entry's
		// id.
		Resource("Skins/GUI/ControlButtonImages/icon logo disabled.png", "x", "Skins/GUI/ControlButtonImages/icon logo enabled.png", "x");
		var listener = Component<ClickListener>("listener");
		Scene.Service(dbinit: "{\"settings\":{\"exercise\":false},\"controlButtons\":{" +
			"\"walk\":{\"type\":\"button\",\"style\":\"walking\",\"order\":1,\"visible\":true,\"toggle\":false}," +
			"\"silent\":{\"type\":\"button\",\"style\":\"narration\",\"order\":2,\"visible\":true,\"toggle\":false}," +
			"\"logo\":{\"type\":\"image\",\"style\":\"normal\",\"order\":3,\"visible\":true,\"toggle\":false}," +
			"\"map\":{\"type\":\"button\",\"style\":\"globe\",\"order\":4,\"visible\":true,\"toggle\":false}," +
			"\"more\":{\"type\":\"button\",\"style\":\"related\",\"order\":5,\"visible\":true,\"toggle\":false}," +
			"\"views\":{\"type\":\"button\",\"style\":\"animation\",\"order\":6,\"visible\":true,\"toggle\":false,\"popupButtons\":{" +
				"\"top\":{\"type\":\"button\",\"style\":\"animation\",\"order\":1,\"visible\":true,\"toggle\":false}}}}}",
			texts: "{\"controlButtons\":{\"walk\":\"Walk\",\"map\":{\"text\":\"Map\",\"style\":\"quizgame\",\"visible\":true},\"more\":\"More\",\"views\":\"Views\",\"top\":\"Top\"}}");
		Engine.Frame();

		// No caption hides a button but not an image; a style given by the language falls under the quiz rule.
		Assert.Equal(new[] { "Walk", null, "More", "Views" }, DrawnButtons());
		Assert.Equal(ControlButtonStyle.QuizGame, k.controlButtons.GetButton("map").style);
		ControlButtonStruct more = k.controlButtons.GetButton("more"), walk = k.controlButtons.GetButton("walk"), top = k.controlButtons.GetButton("top");
		// The related style always toggles: its click opens the related page and keeps the current button.
		Assert.True(more.toggle);
		// A toggling button flips its state on click, and more also opens the related page.
		k.controlButtons.ButtonClick(more);
		Assert.True(more.state);
		Assert.Equal("related", kGlobals.pageId);
		Assert.Same(walk, k.controlButtons.GetCurrentButton());
		// A popup button becomes current and lights its parent.
		k.controlButtons.ButtonClick(top);
		Assert.Same(top, k.controlButtons.GetCurrentButton());
		Assert.True(top.parent.state && !walk.state);
		// The click message carries the sender, the clicked id and the button's new state.
		Assert.Equal(new object[] { k.controlButtons, "top", true }, listener.got.Last());
	}

	[Fact]
	public void SiteLockRefusesEveryHostThatIsNotTheProducts()
	{
		Scene.Service();
		// Each URL puts the product's host somewhere other than the actual host: a longer host, a
		// prefixed name, user info, a backslash before @, a query, a file path, no scheme, and an
		// empty string.
		foreach (string url in new[] { "http://eduportal.example.mirror.net/a", "http://xeduportal.example/", "http://eduportal.example@mirror.net/",
			"http://mirror.net\\@eduportal.example/", "http://mirror.net?eduportal.example", "file:///C:/eduportal.example/scene", "eduportal.example/scene", "" })
		{
			// A new lock for each URL, so an earlier refusal cannot carry over to the next check.
			kSiteLock check = Component<kSiteLock>("lock");
			check.URLCheck(url);
			Assert.True(check.hijacked, url);
		}
		// Scheme and host are compared without regard to case, and a www prefix and a port are
		// accepted.
		k.siteLock.URLCheck("HTTPS://WWW.EDUPORTAL.EXAMPLE:8080/scenes/castle.unity3d");
		Assert.False(k.siteLock.hijacked);
		k.siteLock.URLCheck("http://mirror.net/castle.unity3d");
		// An allowed URL checked after a refused one does not clear hijacked.
		k.siteLock.URLCheck("https://eduportal.example/castle.unity3d");
		Assert.True(k.siteLock.hijacked);
	}

	[Fact]
	public void JoystickLetsGoOfAStrayFingerAndIgnoresTouchesOverThePages()
	{
		Scene.Service();
		Camera camera = Scene.Camera("Walker", Vector3.zero, Vector3.forward);
		MoveTurnListener listener = camera.gameObject.AddComponent<MoveTurnListener>();
		// The joystick is created and attached by hand to a plain camera control, with no camera
		// switch.
		k.virtualJoystick.Create();
		k.virtualJoystick.AttachToCamera(camera.gameObject.AddComponent<kCameraControl>());
		k.control.SetJoystickAlign(JoystickHorizontalAlign.Right, SenderType.Anything);
		Assert.Equal(JoystickHorizontalAlign.Right, k.virtualJoystick.alignHorizontal);
		Vector3 centre = camera.ViewportToScreenPoint(k.virtualJoystick.GetStick().transform.position);
		float x = centre.x, y = Screen.height - centre.y;
		// With right alignment, the centre sits alignOffset.x in from the right edge of the usable
		// screen rect, checked to the nearest pixel.
		Assert.Equal(kScreen.rect.right - k.virtualJoystick.alignOffset.x, x, 0);

		Engine.Touch(0, TouchPhase.Began, x, y);
		Engine.Frame();
		Assert.True(k.virtualJoystick.IsTouchOverJoystick());
		// Moving five radii away lets the touch go and sends a zero move.
		Engine.Touch(0, TouchPhase.Moved, x - 5 * k.virtualJoystick.pixelRadius, y);
		Engine.Frame();
		Assert.False(k.virtualJoystick.IsTouchOverJoystick());
		Assert.Equal(Vector2.zero, listener.got.Last());

		// Once a page is open, a touch on the stick is no longer taken.
		k.control.SetPage("help", true);
		Engine.Frame(10);
		Engine.Touch(0, TouchPhase.Began, x, y);
		Engine.Frame();
		Assert.False(k.virtualJoystick.IsTouchOverJoystick());
	}

	[Fact]
	public void ControlButtonsFollowTheLanguageAndDropItsOverrides()
	{
		Scene.Service(dbinit: "{\"settings\":{\"exercise\":false},\"controlButtons\":{" +
			"\"map\":{\"type\":\"button\",\"style\":\"globe\",\"order\":1,\"visible\":true,\"toggle\":false}," +
			"\"walk\":{\"type\":\"button\",\"style\":\"walking\",\"order\":2,\"visible\":true,\"toggle\":false}}}",
			texts: "{\"controlButtons\":{\"map\":{\"text\":\"Map\",\"style\":\"quizgame\",\"visible\":true},\"walk\":\"Walk\"}}");
		Engine.Frame();
		// map's language override makes it a quiz game, so it is hidden and only walk is drawn.
		Assert.Equal(new[] { "Walk" }, DrawnButtons());

		InternalFilesStruct files = k.dataSource.internalFiles;
		files.languageData = files.languageData.Append(new TextAsset("<data/>") { name = "he" }).ToArray();
		// The he texts give map a plain caption and give walk none.
		files.languageTexts = files.languageTexts.Append(new TextAsset("{\"controlButtons\":{\"map\":\"\u05de\u05e4\u05d4\"}}") { name = "he" }).ToArray();
		k.control.SetLanguage("he", SenderType.Anything);
		Engine.Frame(3);
		// After the switch, map's style falls back to globe from the settings. walk is hidden for
		// lack of a caption, and map's caption is drawn reordered.
		Assert.Equal(ControlButtonStyle.Globe, k.controlButtons.GetButton("map").style);
		Assert.Equal(new[] { "\u05d4\u05e4\u05de" }, DrawnButtons());
	}

	[Fact]
	public void LanguageToolingFollowsEachLogicActionAndTheAnimatedCamerasLayers()
	{
		Scene.Service(xml: "<data><group><q/><q/></group><group><q/></group></data>");
		var tool = Component<LanguageElementConnections>("Tool");
		var control = Scene.Inactive("Logics").AddComponent<LogicControl>();
		control.logics = new Logic[] { control.gameObject.AddComponent<LogicQuiz>(), control.gameObject.AddComponent<LogicQuiz>() };
		((LogicQuiz)control.logics[1]).xmlChildIndex = 1;
		// StartQueue yields the ids of logic 1, the control's logicIndex. StartLogicByIndex uses
		// the event's own index 0, and StartLogicByReference uses the logic it points at.
		control.logicIndex = 1;
		control.gameObject.SetActive(true);
		var quiz = Component<TemplateEventLogicControl>("quiz");
		quiz.logicControl = control;
		quiz.logicIndex = 0;
		quiz.logicReference = control.logics[1];
		// Select is lazy, so each action is set and read in turn while Assert.Equal enumerates the
		// results. This keeps each action paired with its own ids.
		var ids = new[] { TemplateEventLogicActionType.StartQueue, TemplateEventLogicActionType.StartLogicByIndex, TemplateEventLogicActionType.StartLogicByReference }
			.Select(action => { quiz.actionType = action; return string.Join(",", tool.GetQuizIdsByButton(quiz)); });
		Assert.Equal(new[] { "1/0", "0/0,0/1", "1/0" }, ids);

		Camera plain = Scene.Camera("plain", Vector3.zero, Vector3.forward), animated = Scene.Camera("animated", Vector3.zero, Vector3.forward);
		// Both cameras' culling masks hold only layer 9.
		plain.cullingMask = animated.cullingMask = 1 << 9;
		var change = Scene.Inactive("Layers").AddComponent<AnimationLayerChange>();
		change.animatedCamera = animated.gameObject.AddComponent<kCameraAnimated>();
		change.phases = new[] { new AnimationLayerChangePhase { layerMask = 1 << 10 }, new AnimationLayerChangePhase { layerMask = 1 << 11 } };
		change.gameObject.SetActive(true);
		Assert.Equal(new[] { true, false }, new[] { 9, 10 }.Select(layer => tool.IsLayerRendered(plain, layer)));
		// For the animated camera, the layers of its change phases (10 and 11) count as rendered,
		// and layer 9 from its own mask does not.
		Assert.Equal(new[] { false, true, true }, new[] { 9, 10, 11 }.Select(layer => tool.IsLayerRendered(animated, layer)));
	}

	[Fact]
	public void LinksIgnoreEmptyUrlsAndUnknownIdsAndTakeOtherTypesForScenes()
	{
		// empty has an empty url. odd's type is a lower-case webpage, and its entry carries a
		// scene id.
		Scene.Service(dbinit: "{\"links\":{\"empty\":[{\"type\":\"WebPage\",\"url\":\"\"}],\"odd\":[{\"id\":\"castle2\",\"type\":\"webpage\",\"url\":\"https://encyclopedia.example.org\"}]}}");
		k.links.OpenLink("empty");
		k.links.OpenLink("missing");
		Engine.Frame();
		Assert.Empty(Engine.OpenedUrls);
		// Neither an empty url nor an unknown link id opens a page or the dialog.
		Assert.False(k.windowDialogManager.GetDialog().enabled);
		var button = new ControlButtonStruct();
		button.id = "odd";
		// The button's id is used as the link id. The odd entry is handled as a scene, so it opens
		// the related dialog and no URL.
		k.links.OpenLink(button);
		Engine.Frame();
		Assert.Empty(Engine.OpenedUrls);
		Assert.Equal(kWindowDialogManager.DIALOG_RELATED, k.windowDialogManager.GetDialog().windowId);
	}
}
