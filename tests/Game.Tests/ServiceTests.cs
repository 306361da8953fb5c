/*
 * Exercises the service framework through xUnit facts that each begin from the empty world and
 * fresh statics the SceneTest constructor restores, build the service with Scene.Service, then
 * drive the engine frame by frame with Engine.Frame, Touch and MouseMove. The listener components
 * never register themselves, so the service's messages reach them by method name alone. Each
 * listener records what it hears, and the assertions compare those records with the static k.*
 * managers, kData and kGlobals.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The service framework: the start, the data, the message hub.</summary>
public class ServiceTests : SceneTest
{
	/// <summary>
	/// Counts OnReady calls, so a count of 1 shows the announcement arrived exactly once.
	/// </summary>
	class ReadyListener : MonoBehaviour
	{
		public int ready;
		public void OnReady() { ready++; }
	}

	[Fact]
	public void ServiceFillsTheManagersLoadsTheDataAndAnnouncesReady()
	{
		// Created before Scene.Service so that it is already in the scene when the service
		// announces OnReady.
		var listener = new GameObject("scene object").AddComponent<ReadyListener>();
		// The dbinit sets the scene id and the language "he", and both data files are named "he"
		// so the service can find them for that language.
		var service = Scene.Service(xml: "<data><intro cim=\"Welcome\"/></data>", dbinit: "{\"id\":\"castle\",\"settings\":{\"language\":\"he\"}}",
			texts: "{\"windows\":{\"quiz\":{\"title\":\"Quiz\"}}}", language: "he");
		Assert.Same(service, k.service);
		Assert.Same(service.GetComponent<kEvents>(), k.events);
		Assert.DoesNotContain(Engine.Log, l => l.type == LogType.Error || l.type == LogType.Exception);
		Assert.True(kGlobals.sceneStarted);
		Assert.Equal(1, listener.ready);
		Assert.Equal("castle", k.data.GetSceneId());
		Assert.Equal("he", kData.language.id);
		// The "he" entry in Scene.LanguageList has rtl true and latin false, which these two
		// checks read back.
		Assert.True(k.data.IsRightToLeft());
		Assert.False(k.data.IsLatin());
		Assert.Equal("Welcome", kData.language.dataXML.children[0].attributes["cim"]);
		Assert.Equal("Quiz", kJson.JsonToString(kJson.JsonGetData(kData.language.service, "windows/quiz/title")));
	}

	class ScreenListener : MonoBehaviour
	{
		/// <summary>
		/// Each entry is the raw parameter array. The test reads p[1] and p[2] as the new width and
		/// height and p[3] as a flag.
		/// </summary>
		public System.Collections.Generic.List<object[]> resized = new System.Collections.Generic.List<object[]>();
		public System.Collections.Generic.List<object[]> turned = new System.Collections.Generic.List<object[]>();
		public void OnScreenResize(object[] p) { resized.Add(p); }
		public void OnScreenOrientationChanged(object[] p) { turned.Add(p); }
		/// <summary>
		/// Screenshots are kept so the test can later see whether an earlier texture was destroyed.
		/// </summary>
		public System.Collections.Generic.List<Texture2D> shots = new System.Collections.Generic.List<Texture2D>();
		public void OnScreenshot(object[] p) { shots.Add((Texture2D)p[0]); }
	}

	class ClickListener : MonoBehaviour
	{
		public System.Collections.Generic.List<string> heard = new System.Collections.Generic.List<string>();
		public void OnClickedAnywhere(object[] p) { heard.Add("click " + ((ClickPosition)p[0]).position); }
		public void OnPointerMoved() { heard.Add("moved"); }
		public void OnLongClicked(object[] p) { heard.Add("long " + ((ClickPosition)p[0]).position); }
		public void OnDoubleClicked(object[] p) { heard.Add("double " + ((ClickPosition)p[0]).position); }
	}

	[Fact]
	public void XmlIsParsedIntoNodesAndRandomNodesAreDistinct()
	{
		// The entity &amp; is decoded and the [b] markup becomes <b> in the text value.
		var root = kXML.Parse("<quiz cim=\"Title &amp; more\"><q id=\"1\">First [b]bold[/b]</q><q id=\"2\"/><q id=\"3\"/></quiz>").children[0];
		Assert.Equal("quiz", root.tagName);
		Assert.Equal("Title & more", root.attributes["cim"]);
		Assert.Equal(3, root.children.Length);
		Assert.Equal("First <b>bold</b>", root.children[0].textValue);
		Assert.Same(root, root.children[2].parentNode);

		// A fixed seed makes the random pick the same on every run.
		UnityEngine.Random.InitState(7);
		// Asks for 5 nodes but excludes index 1 (id "2"), so only the two remaining nodes come
		// back. The count is capped by what is available.
		var picked = kXML.GetRandomNodes(root, 5, new[] { 1 });
		Assert.Equal(2, picked.children.Length);
		Assert.Equal(new[] { "1", "3" }, picked.children.Select(n => n.attributes["id"]).OrderBy(id => id));
	}

	[Fact]
	public void HtmlIsParsedIntoHeadingsParagraphsImagesAndCaptions()
	{
		// The sub and sup tags become Unicode subscript and superscript digits in the text.
		var blocks = kHTML.Parse("<h2>Water</h2><p>H<sub>2</sub>O and x<sup>2</sup>, <b>bold</b><br />second line</p>" +
			"<p><img src=\"lake.png\" width=\"120\" height=\"80\" /></p><p class=\"lex-kep\">A lake</p>", false);
		Assert.Equal(new[] { "HTMLHeading", "HTMLText", "HTMLText", "HTMLImage", "HTMLImageCaption" }, blocks.Select(b => b.GetType().Name));
		Assert.Equal(2, ((HTMLHeading)blocks[0]).level);
		Assert.Equal("H\u2082O and x\u00B2, <b>bold</b>", blocks[1].GetText());
		Assert.Equal(HTMLTextType.ParagraphBegin, ((HTMLText)blocks[1]).type);
		// The <br /> splits the paragraph into a begin block and an end block.
		Assert.Equal(HTMLTextType.ParagraphEnd, ((HTMLText)blocks[2]).type);
		var image = (HTMLImage)blocks[3];
		Assert.Equal("lake.png", image.src);
		Assert.Equal(120, image.width);
		// The caption comes from the paragraph with class lex-kep that follows the image.
		Assert.Equal("A lake", blocks[4].GetText());
		// An image tag closed with a plain '>' is read as well.
		Assert.Equal("pond.png", kHTML.Parse("<p><img src=\"pond.png\" width=\"60\"></p>", false).OfType<HTMLImage>().Single().src);
	}

	[Fact]
	public void JsonValuesAreFoundByPathsAndAMissingKeyIsLogged()
	{
		var json = LitJson.JsonMapper.ToObject("{\"settings\":{\"sizes\":{\"big\":120},\"name\":\"x\"}}");
		Assert.Equal(120, kJson.JsonToInt(kJson.JsonGetData(json, "settings/sizes/big")));
		Assert.True(kJson.JsonContainsKey(json, "settings/name"));
		Assert.False(kJson.JsonContainsKey(json, "settings/colour"));
		Assert.Null(kJson.JsonGetData(json, "settings/colour/red"));
		// The logged message is ERR_DATA_MISSINGKEY followed by the full requested path, not just
		// the missing part.
		Assert.Contains(Engine.Log, l => l.type == LogType.Error && l.message == kLogMessages.ERR_DATA_MISSINGKEY + "settings/colour/red");
	}

	[Fact]
	public void FpsMeterMeasuresTheLoopAfterReady()
	{
		Scene.Service();
		Assert.False(k.fps.HasFPS());
		// The meter reports nothing right after ready and needs a run of frames before HasFPS
		// turns true.
		Engine.Frame(150);
		Assert.True(k.fps.HasFPS());
		Assert.Equal("30.00", k.fps.GetFPSText());
		Assert.Equal(30f, k.fps.GetAverageFPS(), 2);
	}

	[Fact]
	public void ScreenRectLeavesOutTheBarsAndThePageAndFollowsTheScreen()
	{
		var listener = new GameObject("listener").AddComponent<ScreenListener>();
		Scene.Service();
		Engine.Frame(60);
		// The default screen height is 768, so bottom is the top edge of the control bar.
		float top = k.toolBar.GetVisibleHeight(), bottom = 768 - k.controlBar.GetVisibleHeight();
		Assert.True(top > 0 && bottom < 768);
		// The rect overlaps the tool bar by the 4-pixel offset of the screen rect.
		Assert.Equal(new[] { 0, 1024, (int)top - 4, (int)bottom }, new[] { kScreen.rect.left, kScreen.rect.right, kScreen.rect.top, kScreen.rect.bottom });

		k.control.SetPage("help", true);
		Engine.Frame(30);
		// The help page takes its visible width off the right edge, with the same 4-pixel overlap.
		// A page 300 wide gives 728.
		Assert.Equal(1024 - (int)k.pageManager.GetCurrentPage().GetVisibleWidth() + 4, kScreen.rect.right);
		Assert.True(kScreen.rect.right < 1000);
		Assert.Contains(listener.resized, p => !(bool)p[3]);

		Engine.ScreenSize = new Vector2(800, 600);
		Engine.Frame(2);
		// Resizing the engine screen is followed by a resize message carrying the new size.
		Assert.Contains(listener.resized, p => (int)p[1] == 800 && (int)p[2] == 600);

		Engine.DeviceOrientation = ScreenOrientation.Portrait;
		Engine.Frame(2);
		// A single message carries the old and the new orientation.
		Assert.Equal(new object[] { ScreenOrientation.LandscapeLeft, ScreenOrientation.Portrait }, listener.turned.Single());
	}

	[Fact]
	public void ResolutionIsReducedByPerformanceLevelAndTexturesAreScaled()
	{
		Engine.ScreenSize = new Vector2(1920, 1080);
		Scene.Service(dbinit: "{\"settings\":{\"performance\":\"low\"}}");
		k.screen.SetResolution();
		Engine.Frame(10);
		// The low performance level divides each side by 3 here: 1920x1080 becomes 640x360.
		Assert.Equal(new Vector2(640, 360), Engine.ScreenSize);

		var source = new Texture2D(8, 8);
		source.SetPixels(Enumerable.Repeat(Color.red, 64).ToArray(), 0);
		source.Apply();
		// The source is solid red, so any pixel of the 4x2 result must stay red.
		var scaled = k.screen.ScaleTexture(source, 4, 2);
		Assert.Equal(new[] { 4, 2 }, new[] { scaled.width, scaled.height });
		Assert.Equal(Color.red, scaled.GetPixel(1, 1));

		var button = new ControlButtonStruct { thumbnail = source };
		k.screen.AsyncScaleThumbnail(button, 2, 2);
		Engine.Frame();
		// The thumbnail on the button is replaced after one frame.
		Assert.Equal(2, button.thumbnail.width);

		// A screenshot, here scaled, reaches the listeners once it is taken; the next one releases it.
		var listener = new GameObject("listener").AddComponent<ScreenListener>();
		k.screen.TakeScreenshot(64, 36);
		Engine.Frame();
		Assert.Equal(64, listener.shots.Single().width);
		k.screen.TakeScreenshot();
		Engine.Frame();
		// A destroyed UnityEngine.Object converts to false, so this shows that the second
		// screenshot released the first.
		Assert.False(listener.shots[0]);
		// Without a size, the screenshot takes the reduced screen width of 640.
		Assert.Equal(640, listener.shots[1].width);
	}

	[Fact]
	public void TouchesBecomeClicksMovesLongAndDoubleClicks()
	{
		var listener = new GameObject("listener").AddComponent<ClickListener>();
		Scene.Service();
		Engine.Touch(0, TouchPhase.Began, 500, 400);
		Engine.Frame();
		Engine.Touch(0, TouchPhase.Moved, 502, 400);
		Engine.Frame();
		// Holding the touch for 35 stationary frames is what turns it into a long click. The click
		// itself is reported at the press.
		for (int i = 0; i < 35; i++) { Engine.Touch(0, TouchPhase.Stationary, 502, 400); Engine.Frame(); }
		Engine.Touch(0, TouchPhase.Ended, 502, 400);
		Engine.Frame(40);
		// Touch y is flipped against the 768 height: 768 - 400 = 368. Positions are those of the
		// press, not of the later move.
		Assert.Equal(new[] { "click (500.0, 368.0)", "moved", "long (500.0, 368.0)" }, listener.heard);

		listener.heard.Clear();
		Engine.Touch(0, TouchPhase.Began, 300, 300);
		Engine.Frame();
		Engine.Touch(0, TouchPhase.Ended, 300, 300);
		Engine.Frame(2);
		Engine.Touch(0, TouchPhase.Began, 305, 300);
		Engine.Frame();
		Engine.Touch(0, TouchPhase.Ended, 305, 300);
		// Two quick taps 5 pixels apart make a double click at the first tap: 768 - 300 = 468.
		Engine.Frame(10);
		Assert.Contains("double (300.0, 468.0)", listener.heard);
	}

	[Fact]
	public void PointerIsNotFreeOverAWindowOrBeforeTheSceneStarts()
	{
		Scene.Service();
		Engine.MouseMove(500, 400);
		Engine.Frame();
		Assert.True(k.input.IsMouseFree());
		k.windowDialogManager.ShowDialog("quit", "Quit", "Leave the scene?", "Yes", "No", null);
		// The frames let the dialog lay out its windowRect before it is read.
		Engine.Frame(20);
		Rect dialog = k.windowDialogManager.GetDialog().windowRect;
		Engine.MouseMove(dialog.center.x, dialog.center.y);
		Engine.Frame();
		Assert.False(k.input.IsMouseFree());
		Engine.MouseMove(500, 750);
		Engine.Frame();
		// This point counts as over GUI, since excluding GUI below frees it.
		Assert.False(k.input.IsMouseFree());
		Assert.True(k.input.IsMouseFree(new[] { FreeExclude.GUI }));
		kGlobals.sceneStarted = false;
		// With sceneStarted cleared, even the GUI-excluded query reports the pointer as not free.
		Assert.False(k.input.IsMouseFree(new[] { FreeExclude.GUI }));
	}

	[Fact]
	public void RelatedEntryIsReadFromJsonWithItsDefaultImageAddress()
	{
		Scene.Service(dbinit: "{\"settings\":{\"relatedImgAddress\":\"thumbs\"}}");
		k.dataSource.SetBaseUrl("http://example.org/");
		var related = new RelatedStruct();
		related.JsonToObject("castle", LitJson.JsonMapper.ToObject("{\"title\":\"Castle\",\"category\":\"history\",\"weight\":\"5\"}"), RelatedType.Scene);
		Assert.Equal("Castle", related.title);
		// The weight arrives as the string "5" and is read as an int.
		Assert.Equal(5, related.GetWeight());
		// The URL is built as base url + relatedImgAddress + category + entry id + "/110.jpg".
		Assert.Equal("http://example.org/thumbs/history/castle/110.jpg", related.imageUrl);
	}

	[Fact]
	public void SystemInfoKeepsOneNotePerName()
	{
		var info = new GameObject("info").AddComponent<kSystemInfo>();
		info.AddSystemInfo("Player", "1.0");
		info.AddSystemInfo("Bundle", "7");
		// The second "Player" note replaces the first in place, keeping its position before
		// "Bundle".
		info.AddSystemInfo("Player", "1.1");
		// The notes are held in a private field, so they are read through reflection.
		var notes = (TestModeVersionNote[])typeof(kSystemInfo).GetField("systemInfos", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(info);
		Assert.Equal(new[] { "Player: 1.1", "Bundle: 7" }, notes.Select(n => n.name + ": " + n.version));
	}
}

