/*
 * Drives each scene window through the test Engine. Each test builds its components on inactive
 * objects so that their fields are set before activation, loads the window texts through
 * Scene.Service with inline XML, then advances frames and clicks at the centres of drawn items.
 * Assertions read Engine.Drawn and compare textures, texts, rectangles and colour alpha: alpha
 * shows fades and visibility, and rectangle positions show layout. Scene events are CountedEvent
 * instances, so the start count shows which event a click or message triggered and how often.
 * SceneTest resets the engine and the project statics before each test, so statics such as
 * kGlobals.vr and kGlobals.texts are set freely here.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The scene windows: image gallery, title banner, picture menu, heart window, race window, colour-logic window.</summary>
public class SceneWindowTests : SceneTest
{
	/// <summary>A scene event that counts its starts.</summary>
	class CountedEvent : TemplateEvent
	{
		/// <summary>
		/// Only StartEventSpecific changes this, so it is the exact number of starts since the
		/// event was created.
		/// </summary>
		public int started;
		public override void StartEventSpecific(object[] @params) { started++; }
	}

	static CountedEvent Event(string name) { return new GameObject(name).AddComponent<CountedEvent>(); }

	/// <summary>
	/// Returns null when no drawn item has that texture, and throws when two do, so use it only
	/// where a single window draws the texture.
	/// </summary>
	static DrawnItem Texture(string name) { return Engine.Drawn.SingleOrDefault(d => d.texture == name); }

	/// <summary>
	/// The first group is titled Towers and holds north and south, and the second is untitled and
	/// holds only gate. The file north.png is shown as the loader texture named north.
	/// </summary>
	const string GalleryXml = "<data><gallery>"
		+ "<group cim=\"Towers\"><image nolang_file=\"north.png\" cim=\"North tower\" button=\"North\"/><image nolang_file=\"south.png\" cim=\"South tower\" button=\"South\"/></group>"
		+ "<group><image nolang_file=\"gate.png\" cim=\"Gate\" button=\"Gate\"/></group>"
		+ "</gallery></data>";

	static T Gallery<T>(HorizontalAlign align) where T : WindowImages
	{
		// The object stays inactive until the loader textures and the alignment are set, so the
		// component starts with them in place.
		var go = Scene.Inactive(typeof(T).Name);
		// The widths differ (200, 100 and 150, all 100 high), so the step test can see the window
		// narrow when south replaces north.
		go.AddComponent<ImageLoader>().images = new Texture[] { new Texture2D(200, 100) { name = "north" }, new Texture2D(100, 100) { name = "south" }, new Texture2D(150, 100) { name = "gate" } };
		var gallery = go.AddComponent<T>();
		gallery.horizontalAlign = align;
		go.SetActive(true);
		return gallery;
	}

	[Fact]
	public void ImageGalleryStepsAndLabelsCrossFadeImagesFollowsIndexMessagesStartsEventsAndHidesInVR()
	{
		// Left and right alignment put the two windows on opposite sides, and the x < 512 filters
		// below rely on that to tell their drawings apart.
		var stepped = Gallery<WindowImages>(HorizontalAlign.Left);
		var labeled = Gallery<WindowImagesLabeled>(HorizontalAlign.Right);
		var gateEvent = Event("gate event");
		var handler = stepped.gameObject.AddComponent<WindowImagesEventHandler>();
		handler.groups = new[] { new WindowImageEventHandlerGroupStruct { imageGroupIndex = 1, eventData = new[] { new WindowImageEventHandlerEventStruct { imageIndex = 0, events = new TemplateEvent[] { gateEvent } } } } };
		Scene.Service(xml: GalleryXml);
		Engine.Frame(5);
		// Both windows open on image 0 of group 0 (north), each with its caption. Only the labeled
		// window draws the label buttons, read here left to right.
		Assert.Equal(2, Engine.Drawn.Count(d => d.texture == "north"));
		Assert.Equal(2, Engine.Drawn.Count(d => d.text == "North tower"));
		Assert.Equal(new[] { "North", "South" }, Engine.Drawn.Where(d => d.kind == "Button" && (d.text == "North" || d.text == "South")).OrderBy(d => d.rect.x).Select(d => d.text));
		// This is the width with the 200-wide north, compared after the step with the 100-wide
		// south.
		float wide = stepped.windowRect.width;

		// The step button of the left window: the old image fades out as the new one fades in.
		var forward = Engine.Drawn.Single(d => d.text == "»");
		Engine.Click(forward.rect.center.x, forward.rect.center.y);
		Engine.Frame(20);
		var fadingOut = Engine.Drawn.First(d => d.texture == "north" && d.rect.x < 512);
		var fadingIn = Engine.Drawn.Single(d => d.texture == "south" && d.rect.x < 512);
		// Midway through the fade both images are drawn in the left window, each with alpha above
		// zero and summing to about one (0.01 is allowed for rounding), so one image fades into
		// the other rather than both dipping.
		Assert.True(fadingOut.color.a > 0f && fadingIn.color.a > 0f && fadingOut.color.a + fadingIn.color.a < 1.01f);
		Engine.Frame(30);
		Assert.Equal(1, stepped.imageIndex);
		Assert.Contains(Engine.Drawn, d => d.text == "South tower" && d.rect.x < 512);
		// After the fade, the index, the caption and the window width all follow the new image.
		Assert.True(stepped.windowRect.width < wide);

		// The label button of the right window.
		var south = Engine.Drawn.Single(d => d.text == "South");
		Engine.Click(south.rect.center.x, south.rect.center.y);
		Engine.Frame(50);
		Assert.Equal(1, labeled.imageIndex);
		// Once the right window has faded to south too, no window draws north.
		Assert.Null(Engine.Drawn.FirstOrDefault(d => d.texture == "north"));

		// Index messages; the handler starts the event of the image once it is shown.
		stepped.gameObject.SendMessage("SetIndex", new object[] { 1, 0 });
		// SetIndex takes the group and then the image, so { 1, 0 } shows gate on the left.
		// SetImageGroupIndex alone moves the right window to group 1, whose first image is also
		// gate, which gives two gate drawings.
		labeled.gameObject.SendMessage("SetImageGroupIndex", new object[] { 1 });
		Engine.Frame(2);
		Assert.Equal(2, Engine.Drawn.Count(d => d.texture == "gate"));
		// The handler entry for group 1, image 0 started gateEvent once when gate was shown.
		Assert.Equal(1, gateEvent.started);
		stepped.gameObject.SendMessage("SetImageGroupIndex", new object[] { 0 });
		stepped.gameObject.SendMessage("SetImageIndex", new object[] { 1 });
		Engine.Frame(2);
		Assert.NotNull(Engine.Drawn.FirstOrDefault(d => d.texture == "south" && d.rect.x < 512));
		// Going back to group 0 and then to image 1 leaves the left window on south, and leaving
		// gate does not start the event again.
		Assert.Equal(1, gateEvent.started);

		kGlobals.vr = true;
		Engine.Frame(2);
		// With VR on, neither window draws a visible image.
		Assert.DoesNotContain(Engine.Drawn, d => (d.texture == "south" || d.texture == "gate") && d.color.a > 0f);
	}

	/// <summary>A scene camera with its controller; the camera manager takes the scene's cameras in this order.</summary>
	static kCameraFixed Cam(string name)
	{
		var go = Scene.Inactive(name);
		go.AddComponent<Camera>();
		var control = go.AddComponent<kCameraFixed>();
		go.SetActive(true);
		return control;
	}

	/// <summary>
	/// An item counts as seen only above 0.99 alpha, so one still fading in or out is not seen, and
	/// neither is a null item.
	/// </summary>
	static bool Seen(DrawnItem item) { return item != null && item.color.a > 0.99f; }

	[Fact]
	public void TitleBannerFadesInWithItsFittedLabelsOnItsCameraWhileTextsAreOn()
	{
		// Scene.Service leaves kGlobals off the service object, so the banner tests add their own.
		new GameObject("globals").AddComponent<kGlobals>();
		Cam("overview");
		var battle = Cam("battle");
		var go = Scene.Inactive("banner");
		var banner = go.AddComponent<BattleTitle>();
		banner.cameras = new kCameraControl[] { battle };
		banner.titleTexture = new Texture2D(970, 200) { name = "banner" };
		// XMLChildren2 picks the banner's child element by index, so left, centre and right read
		// Normans, Battle of Hastings and Saxons.
		banner.titleLeft = new Title { XMLChildren2 = 0 };
		banner.titleCenter = new Title { XMLChildren2 = 1 };
		banner.titleRight = new Title { XMLChildren2 = 2 };
		go.SetActive(true);
		Scene.Service(xml: "<data><banner><t text=\"Normans\"/><t text=\"Battle of Hastings\"/><t text=\"Saxons\"/></banner></data>");
		Engine.Frame(30);
		// The banner is not fully shown while a camera outside banner.cameras is active.
		Assert.False(Seen(Texture("banner")));

		k.cameraManager.Switch("battle");
		Engine.Frame(100);
		var frame = Texture("banner");
		Assert.True(Seen(frame));
		var labels = new[] { "Normans", "Battle of Hastings", "Saxons" }.Select(t => Engine.Drawn.Single(d => d.text == t)).ToList();
		Assert.True(labels.All(l => Seen(l) && frame.rect.Contains(l.rect.center)));
		Assert.True(labels[0].rect.x < labels[1].rect.x && labels[1].rect.x < labels[2].rect.x);
		// Label limits are given in texture pixels and multiplied by this scale. For example, a
		// frame drawn 485 wide gives a scale of 0.5, which limits the centre label to 205 wide.
		float scale = frame.rect.width / 970f;
		Assert.True(labels[0].rect.width <= 160 * scale && labels[1].rect.width <= 410 * scale);
		// The long centre text is fitted to between 30 and 34 scaled pixels high, and the two side
		// labels share one height.
		Assert.True(labels[1].rect.height <= 34 * scale && labels[1].rect.height > 30 * scale && labels[0].rect.height == labels[2].rect.height);

		// Turning texts off fades the banner out, and turning them on brings it back on the same
		// camera.
		kGlobals.texts = false;
		Engine.Frame(20);
		Assert.False(Seen(Texture("banner")));
		kGlobals.texts = true;
		Engine.Frame(20);
		Assert.True(Seen(Texture("banner")));

		// Switching to a camera not listed in banner.cameras hides the banner.
		k.cameraManager.Switch("overview");
		Engine.Frame(20);
		Assert.False(Seen(Texture("banner")));
	}

	[Fact]
	public void PictureMenuDrawsItsGridFadesWithItsCameraAndStartsTheEventOfTheClickedCell()
	{
		Cam("overview");
		var menuCamera = Cam("menu");
		// Each cell's name comes from the nev attribute of the menu child at the same index.
		Scene.Service(xml: "<data><menu><a nev=\"Alanine\"/><a nev=\"Glycine\"/><a nev=\"Serine\"/></menu></data>");
		var events = new[] { Event("alanine"), Event("glycine"), Event("serine") };
		var go = Scene.Inactive("amino menu");
		var menu = go.AddComponent<MainMenuAminosavak>();
		menu.menuCamera = menuCamera;
		menu.cols = 2;
		menu.rows = 2;
		menu.textureEmpty = new Texture2D(8, 8) { name = "empty" };
		// The middle item has no picture, so its cell is drawn with textureEmpty.
		menu.aminoMenuItems = new[] { new AminoMenuItem(new Texture2D(64, 64) { name = "alanine" }, events[0]), new AminoMenuItem(null, events[1]), new AminoMenuItem(new Texture2D(64, 64) { name = "serine" }, events[2]) };
		go.SetActive(true);
		Engine.Frame(5);
		// Nothing is drawn before the manager switches to the menu camera.
		Assert.Null(Texture("alanine"));

		k.cameraManager.Switch("menu");
		Engine.Frame(40);
		var pictures = new[] { "alanine", "empty", "serine" }.Select(Texture).ToList();
		Assert.True(pictures.All(Seen));
		// With two columns, cells 0 and 1 share a row from left to right, and cell 2 wraps to a
		// second row below cell 0.
		Assert.True(pictures[0].rect.y == pictures[1].rect.y && pictures[0].rect.x < pictures[1].rect.x && pictures[2].rect.x == pictures[0].rect.x && pictures[2].rect.y > pictures[0].rect.yMax);
		var name = Engine.Drawn.Single(d => d.text == "Glycine");
		// Each name sits below its picture and spans the picture's horizontal centre.
		Assert.True(name.rect.y >= pictures[1].rect.yMax - 1 && name.rect.Contains(new Vector2(pictures[1].rect.center.x, name.rect.center.y)));

		Engine.Click(pictures[2].rect.center.x, pictures[2].rect.center.y);
		Engine.Frame(2);
		// Only the event of the clicked third cell starts.
		Assert.Equal(new[] { 0, 0, 1 }, events.Select(e => e.started));

		k.cameraManager.Switch("overview");
		Engine.Frame(120);
		// Leaving the menu camera fades the grid out.
		Assert.Null(Texture("alanine"));
	}

	[Fact]
	public void HeartWindowCyclesItsClipsUntilAButtonPlaysItsOwnAfterTheCurrentOneAndAsksForSpeech()
	{
		// Each clip lasts one second and clamps at its end instead of looping, so any change of
		// clip seen below comes from the window.
		var clips = new[] { "beat", "run", "sleep" }.Select(n => new AnimationClip { name = n, length = 1f, wrapMode = WrapMode.ClampForever }).ToArray();
		var go = Scene.Inactive("heart");
		var anim = go.AddComponent<Animation>();
		anim.clip = clips[0];
		var heart = go.AddComponent<HearthGUI>();
		heart.anim = anim;
		heart.clips = clips;
		go.SetActive(true);
		// textToSpeech in dbinit turns speech on, which the Spoken assertion relies on.
		Scene.Service(xml: "<data><heart title=\"The heart\"><b button=\"Resting\"/><b button=\"Running\"/><b button=\"Sleeping\"/></heart></data>", dbinit: "{\"settings\":{\"textToSpeech\":true}}");
		Engine.Frame(2);
		Assert.Contains(Engine.Drawn, d => d.text == "The heart");
		// The buttons are stacked vertically, read top to bottom.
		Assert.Equal(new[] { "Resting", "Running", "Sleeping" }, Engine.Drawn.Where(d => d.kind == "Button" && d.text != null && d.text.EndsWith("ing")).OrderBy(d => d.rect.y).Select(d => d.text));

		// Two seconds after a clip ends, the next one plays by itself.
		Engine.Frame(90);
		Assert.Same(clips[1], anim.clip);
		Engine.Frame(95);
		Assert.Same(clips[0], anim.clip);

		// A click while the clip plays is dropped; one after its end plays the button's clip, and the cycle stops.
		var sleeping = Engine.Drawn.Single(d => d.text == "Sleeping");
		Engine.Click(sleeping.rect.center.x, sleeping.rect.center.y);
		Engine.Frame(2);
		// The click while beat was still playing left beat in place.
		Assert.Same(clips[0], anim.clip);
		Engine.Frame(30);
		Engine.Click(sleeping.rect.center.x, sleeping.rect.center.y);
		Engine.Frame(3);
		// After beat had ended, the same click switched to sleep.
		Assert.Same(clips[2], anim.clip);
		// Both clicks, the dropped one included, were spoken.
		Assert.Equal(new[] { "Sleeping", "Sleeping" }, SpeechEngine.Spoken.Select(u => u.text));
		Engine.Frame(150);
		// Sleep is still on after 150 more frames, so the automatic cycle has stopped. The chosen
		// button is drawn opaque and the others dimmer.
		Assert.Same(clips[2], anim.clip);
		Assert.Equal(1f, Engine.Drawn.Single(d => d.text == "Sleeping").color.a);
		Assert.True(Engine.Drawn.Single(d => d.text == "Resting").color.a < 1f);
	}

	[Fact]
	public void RaceWindowShowsItsTextAndADifficultyClickSetsTheSpeedBoostAndMarksOnlyThatDifficulty()
	{
		var logic = new GameObject("race").AddComponent<RaceLogicCircusMaximus>();
		// Entry i is the boost for the difficulty_i button.
		logic.difficultyBoostSpeeds = new[] { 1f, 1.2f, 1.6f };
		Scene.Service(xml: "<data><race cim=\"Chariot race\" kezdo=\"Choose how fast your rivals drive.\" difficulty_0=\"Easy\" difficulty_1=\"Medium\" difficulty_2=\"Hard\"/></data>");
		// The window gets no reference to the logic from the test.
		new GameObject("race window").AddComponent<RaceInfoWindowCircusMaximus>();
		Engine.Frame(3);
		Assert.Contains(Engine.Drawn, d => d.text == "Chariot race");
		Assert.Contains(Engine.Drawn, d => d.text == "Choose how fast your rivals drive.");
		var buttons = Engine.Drawn.Where(d => d.kind == "Button" && new[] { "Easy", "Medium", "Hard" }.Contains(d.text)).OrderBy(d => d.rect.x).ToList();
		// The buttons run left to right in difficulty order.
		Assert.Equal(new[] { "Easy", "Medium", "Hard" }, buttons.Select(b => b.text));

		Engine.Click(buttons[2].rect.center.x, buttons[2].rect.center.y);
		Engine.Frame(2);
		Assert.Equal(1.6f, logic.speedBoost);
		// Only the clicked flag is set, and picking Medium next clears Hard.
		Assert.Equal(new[] { false, false, true }, logic.difficulty);
		Engine.Click(buttons[1].rect.center.x, buttons[1].rect.center.y);
		Engine.Frame(2);
		Assert.Equal(1.2f, logic.speedBoost);
		Assert.Equal(new[] { false, true, false }, logic.difficulty);
	}

	/// <summary>
	/// Group 0 is preserved and deselectable, and its last item has neither id nor button. Group 1
	/// has neither rule.
	/// </summary>
	const string ColourXml = "<data><colors cim=\"Mix the colours\">"
		+ "<g nolang_preserved=\"1\" nolang_deselectable=\"1\"><i nolang_id=\"red\" button=\"Red\"/><i nolang_id=\"blue\" button=\"Blue\"/><i/></g>"
		+ "<g><i nolang_id=\"warm\" button=\"Warm\"/><i nolang_id=\"cold\" button=\"Cold\"/></g>"
		+ "</colors></data>";

	/// <summary>
	/// Builds one rule: the event starts when every listed id is in its paired state.
	/// </summary>
	static WindowLogicColorEventData When(CountedEvent started, string[] ids, bool[] states)
	{
		return new WindowLogicColorEventData { buttonIds = ids, buttonStates = states, @event = started };
	}

	/// <summary>
	/// Clicks the centre of the single item with that text, then runs two frames so the click takes
	/// effect.
	/// </summary>
	void ClickText(string text)
	{
		var item = Engine.Drawn.Single(d => d.text == text);
		Engine.Click(item.rect.center.x, item.rect.center.y);
		Engine.Frame(2);
	}

	[Fact]
	public void ColourLogicWindowDrawsItsItemsSelectsByTheGroupRulesAndStartsTheMatchingEvent()
	{
		Scene.Service(xml: ColourXml);
		var purple = Event("purple");
		var cold = Event("cold");
		var go = Scene.Inactive("colour window");
		var window = go.AddComponent<WindowLogicColorWindow>();
		window.image = new Texture2D(64, 64) { name = "palette" };
		// purple needs red and blue both selected, and cold needs cold selected.
		window.eventData = new[] { When(purple, new[] { "red", "blue" }, new[] { true, true }), When(cold, new[] { "cold" }, new[] { true }) };
		go.SetActive(true);
		Engine.Frame(3);
		Assert.Contains(Engine.Drawn, d => d.text == "Mix the colours");
		Assert.NotNull(Texture("palette"));
		var red = Engine.Drawn.Single(d => d.text == "Red");
		// Unselected items are drawn at half alpha and selected ones at full alpha.
		Assert.Equal(0.5f, red.color.a);
		// A group's items run left to right, and the next group starts below.
		Assert.True(Engine.Drawn.Single(d => d.text == "Blue").rect.x > red.rect.xMax - 1 && Engine.Drawn.Single(d => d.text == "Warm").rect.y > red.rect.yMax - 1);

		// A preserved group keeps the others selected: red and blue together start the purple event.
		ClickText("Red");
		Assert.Equal(1f, Engine.Drawn.Single(d => d.text == "Red").color.a);
		// Red alone does not meet purple's rule.
		Assert.Equal(0, purple.started);
		ClickText("Blue");
		Assert.Equal(1, purple.started);
		// A deselectable group lets a selected item go.
		ClickText("Red");
		Assert.Equal(0.5f, Engine.Drawn.Single(d => d.text == "Red").color.a);
		// Deselecting red does not start purple again.
		Assert.Equal(1, purple.started);

		// Any other group keeps one item selected, and a selected item stays so.
		ClickText("Warm");
		ClickText("Cold");
		// Selecting Cold deselected Warm and started cold.
		Assert.Equal(0.5f, Engine.Drawn.Single(d => d.text == "Warm").color.a);
		Assert.Equal(1, cold.started);
		ClickText("Cold");
		Assert.Equal(1f, Engine.Drawn.Single(d => d.text == "Cold").color.a);
		// Clicking the already selected Cold changes nothing and does not restart its event.
		Assert.Equal(1, cold.started);
	}

	[Fact]
	public void FlatGalleryTakesTheGroupTitleAndStaysHiddenOnAnImageThatCannotBeFound()
	{
		var gallery = Gallery<WindowImages>(HorizontalAlign.Center);
		// Images sit directly under gallery with no group element, and the gallery's cim becomes
		// the title.
		Scene.Service(xml: "<data><gallery cim=\"Castle\"><image nolang_file=\"north.png\"/><image nolang_file=\"lost.png\" cim=\"Lost\"/></gallery></data>");
		Engine.Frame(10);
		Assert.True(Seen(Texture("north")));
		Assert.Contains(Engine.Drawn, d => d.text == "Castle");
		// Two images are enough for a step button.
		Assert.Contains(Engine.Drawn, d => d.text == "»");

		// lost.png matches no loader texture.
		gallery.gameObject.SendMessage("SetImageIndex", new object[] { 1 });
		Engine.Frame(3);
		Assert.DoesNotContain(Engine.Drawn, d => d.kind == "Window" && d.color.a > 0f);
		// The window is then not drawn visibly, and a warning names the file.
		Assert.Contains(Engine.Log, l => l.type == LogType.Warning && l.message.Contains("lost.png"));
	}

	[Fact]
	public void BannerShowsAQuestionMarkForAMissingTextAndStaysHiddenWhileTextsAreOff()
	{
		new GameObject("globals").AddComponent<kGlobals>();
		var battle = Cam("battle");
		kGlobals.texts = false;
		var go = Scene.Inactive("banner");
		var banner = go.AddComponent<BattleTitle>();
		banner.cameras = new kCameraControl[] { battle };
		banner.titleTexture = new Texture2D(970, 200) { name = "banner" };
		// A Title left at its defaults reads the first child, Normans. Index 5 lies past the two
		// children, so that slot shows a question mark.
		banner.titleLeft = new Title();
		banner.titleCenter = new Title { XMLChildren2 = 1 };
		banner.titleRight = new Title { XMLChildren2 = 5 };
		go.SetActive(true);
		Scene.Service(xml: "<data><banner><t text=\"Normans\"/><t text=\"Hastings\"/></banner></data>");
		Engine.Frame(30);
		// With texts off from the start, the banner stays hidden until they are turned on.
		Assert.False(Seen(Texture("banner")));
		kGlobals.texts = true;
		Engine.Frame(30);
		Assert.True(Seen(Texture("banner")));
		Assert.Equal(new[] { "Normans", "Hastings", "?" }, Engine.Drawn.Where(d => d.kind == "Label").OrderBy(d => d.rect.x).Select(d => d.text));
	}

	[Fact]
	public void ColourLogicIgnoresClicksWhileFadingAndKeepsItsSelectionsOverALanguageReload()
	{
		Scene.Service(xml: ColourXml);
		// Added straight onto an active object, with no image and no event rules.
		var window = new GameObject("colour window").AddComponent<WindowLogicColorWindow>();
		Engine.Frame(3);
		ClickText("Warm");
		// A language change keeps the selected Warm.
		k.events.SendEvent("OnLanguageChanged", new object[] { "en", "en", null });
		Engine.Frame(2);
		Assert.Equal(1f, Engine.Drawn.Single(d => d.text == "Warm").color.a);

		window.Hide(false, false);
		Engine.Frame(1);
		// The click lands while the window fades out, and it is dropped.
		ClickText("Cold");
		window.Show();
		Engine.Frame(20);
		Assert.Equal(0.5f, Engine.Drawn.Single(d => d.text == "Cold").color.a);
		// Once shown again, the same click selects Cold.
		ClickText("Cold");
		Assert.Equal(1f, Engine.Drawn.Single(d => d.text == "Cold").color.a);
	}
}
