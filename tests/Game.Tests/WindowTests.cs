using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The IMGUI windows: the window frame, the message dialog, the XML layout panel, the player bar.</summary>
public class WindowTests : SceneTest
{
	/// <summary>
	/// A minimal window whose title comes from a field and whose content is one "body" label.
	/// </summary>
	class TitledWindow : kWindow
	{
		public string caption;
		/// <summary>
		/// Awake copies caption into title, so caption must be set while the object is still
		/// inactive; Unity delays Awake on an inactive object until SetActive(true).
		/// </summary>
		public override void Awake() { base.Awake(); title = caption; }
		public override void Content(Rect rect, bool isRTL, Event _event) { GUI.Label(rect, "body"); }
	}

	/// <summary>
	/// Joins all spoken texts with '|' so that a single assertion checks both the number and the
	/// order of utterances.
	/// </summary>
	static string Speech { get { return string.Join("|", SpeechEngine.Spoken.Select(s => s.text)); } }

	[Fact]
	public void WindowFrameDrawsHeaderAndContentClosesWithAFadeMovesByItsHeaderAndSpeaksItsTitle()
	{
		Scene.Service(dbinit: "{\"settings\":{\"textToSpeech\":true}}");
		// Inactive so that caption and iconType are in place before Awake runs.
		var go = Scene.Inactive("window");
		var window = go.AddComponent<TitledWindow>();
		window.caption = "Castle";
		window.iconType = WindowIconType.Quiz;
		go.SetActive(true);
		Engine.Frame(2);
		var drawnTitle = Engine.Drawn.Single(d => d.text == "Castle");
		var body = Engine.Drawn.Single(d => d.text == "body");
		var frame = Engine.Drawn.Single(d => d.kind == "Window").rect;
		// With an iconType set, a box is drawn on the title's row, ending at or before the title's
		// left edge.
		Assert.Contains(Engine.Drawn, d => d.kind == "Box" && d.rect.xMax <= drawnTitle.rect.x && d.rect.y == drawnTitle.rect.y);
		Assert.True(body.rect.y >= drawnTitle.rect.yMax && frame.Contains(body.rect.center));

		// A click on the title asks for its speech.
		Engine.Click(drawnTitle.rect.center.x, drawnTitle.rect.center.y);
		Engine.Frame(2);
		Assert.Equal("Castle", Speech);

		// Dragging the header moves the window, which then keeps its place.
		Engine.MouseDown(frame.x + 100, frame.y + 10);
		Engine.MouseMove(frame.x + 60, frame.y + 50);
		Engine.MouseUp(frame.x + 60, frame.y + 50);
		Engine.Frame(3);
		Assert.Equal(new Vector2(frame.x - 40, frame.y + 40), Engine.Drawn.Single(d => d.kind == "Window").rect.position);
		// A drag clears the horizontal alignment, so the window no longer snaps back to an aligned
		// position.
		Assert.Equal(HorizontalAlign.None, window.horizontalAlign);

		// The close button fades the window out, then disables it.
		var moved = Engine.Drawn.Single(d => d.kind == "Window").rect;
		// The close button is the only button whose centre lies inside the moved frame.
		var close = Engine.Drawn.Single(d => d.kind == "Button" && moved.Contains(d.rect.center));
		Engine.Click(close.rect.center.x, close.rect.center.y);
		Engine.Frame(3);
		// Three frames after the click the fade has started but has not finished, so the window is
		// still enabled.
		Assert.Equal(GUIFadingState.FadingOut, window.fadingState);
		Assert.True(window.enabled && window.currentAlpha < 1f);
		Engine.Frame(10);
		Assert.False(window.enabled);
		Assert.DoesNotContain(Engine.Drawn, d => d.text == "Castle");
	}

	/// <summary>
	/// Receives the dialog's messages as object arrays and records each one as a string, so a test
	/// can compare what was sent and in what order.
	/// </summary>
	class DialogListener : MonoBehaviour
	{
		public System.Collections.Generic.List<string> heard = new System.Collections.Generic.List<string>();
		/// <summary>
		/// p[0] is the dialog's id and p[1] the zero-based index of the pressed button.
		/// </summary>
		public void OnWindowDialogAnswer(object[] p) { heard.Add("answer " + p[0] + " " + p[1]); }
		public void OnWindowDialogClosed(object[] p) { heard.Add("closed " + p[0]); }
		public void OnExternalApplicationQuit(object[] p) { heard.Add("quit " + p[0]); }
		public void OnExecuteRelated(object[] p) { heard.Add("open " + ((RelatedStruct)p[0]).title + " " + p[1]); }
	}

	[Fact]
	public void MessageDialogShowsTitleWrappedMessageAndButtonsAndReportsThePressedOne()
	{
		Scene.Service();
		var listener = new GameObject("listener").AddComponent<DialogListener>();
		// Four copies of a sentence, long enough that the dialog must wrap it onto more than two
		// lines.
		string message = string.Join(" ", Enumerable.Repeat("The tower was built in the fourteenth century.", 4));
		k.windowDialogManager.ShowDialog("tower", "Leave?", message, "Yes", "No", "Cancel");
		Engine.Frame(20);
		var lines = Engine.Drawn.Single(d => d.text != null && d.text.StartsWith("The tower")).text.Split('\n');
		Assert.True(lines.Length > 2);
		// Wrapping only swaps spaces for newlines, so joining the lines with spaces gives the
		// original message back.
		Assert.Equal(message, string.Join(" ", lines));
		Assert.Contains(Engine.Drawn, d => d.text == "Leave?");
		var buttons = Engine.Drawn.Where(d => d.kind == "Button" && new[] { "Yes", "No", "Cancel" }.Contains(d.text)).OrderBy(d => d.rect.x).ToList();
		Assert.Equal(new[] { "Yes", "No", "Cancel" }, buttons.Select(b => b.text));
		var frame = Engine.Drawn.Single(d => d.kind == "Window").rect;
		// The frame encloses the last button's bottom-right corner, one pixel in, and is at least
		// as wide as the check based on the longest line's length requires.
		Assert.True(frame.Contains(buttons[2].rect.max - Vector2.one) && frame.width >= lines.Max(l => l.Length) * 6.5f);

		Engine.Click(buttons[1].rect.center.x, buttons[1].rect.center.y);
		Engine.Frame(20);
		// Pressing "No" sends "closed" before "answer", and its index is 1.
		Assert.Equal(new[] { "closed tower", "answer tower 1" }, listener.heard);
		Assert.False(k.windowDialogManager.dialog.enabled);
		Assert.DoesNotContain(Engine.Drawn, d => d.text == "Leave?");
	}

	const string PanelXml = "<data><panel>"
		+ "<content cim=\"The keep\"><row><label label=\"Built in 1320\" nolang_style=\"width:150px\"/></row><row><image nolang_image=\"keep.png\"/></row>"
		+ "<row><label label=\"Its walls are three metres thick\"/></row></content>"
		+ "<content cim=\"The wall\"><row><label label=\"Rebuilt in 1602\"/></row></content>"
		+ "</panel></data>";

	/// <summary>
	/// Adds the image loader before the layout, both on an inactive object, so the texture list is
	/// ready when the layout's Awake runs.
	/// </summary>
	static WindowLayout Panel()
	{
		var go = Scene.Inactive("panel");
		// The XML names keep.png, while the loader holds a 360x60 texture named "keep"; the
		// assertions find it drawn under that name and at that size.
		go.AddComponent<ImageLoader>().images = new Texture[] { new Texture2D(360, 60) { name = "keep" } };
		var panel = go.AddComponent<WindowLayout>();
		go.SetActive(true);
		return panel;
	}

	static DrawnItem Texture(string name) { return Engine.Drawn.Single(d => d.texture == name); }

	/// <summary>
	/// Single fails the test unless exactly one window frame was drawn in the frame.
	/// </summary>
	static Rect WindowRect { get { return Engine.Drawn.Single(d => d.kind == "Window").rect; } }

	[Fact]
	public void LayoutPanelDrawsItsXmlRowsSizesToThemAndChangesThroughAFade()
	{
		Scene.Service(xml: PanelXml);
		var panel = Panel();
		Engine.Frame(5);
		Assert.Contains(Engine.Drawn, d => d.text == "The keep");
		var label = Engine.Drawn.Single(d => d.text == "Built in 1320");
		var image = Engine.Drawn.Single(d => d.texture == "keep");
		var second = Engine.Drawn.Single(d => d.text == "Its walls are three metres thick");
		Assert.Equal(150f, label.rect.width);
		Assert.Equal(new Vector2(360, 60), image.rect.size);
		Assert.True(image.rect.y >= label.rect.yMax && second.rect.y >= image.rect.yMax);
		// A label with no style takes the content width, which the widest row sets; here that is
		// the 360-pixel image.
		Assert.Equal(360f, second.rect.width);
		var frame = WindowRect;
		// The frame is the widest row plus an equal margin on both sides, each margin being the
		// image's offset from the frame's left edge.
		Assert.Equal(360f + 2 * (image.rect.x - frame.x), frame.width);
		Assert.True(frame.Contains(second.rect.max) && frame.yMax - second.rect.yMax < 20);

		// A new content index waits for the fade out, then comes in with the fade in.
		panel.gameObject.SendMessage("SetContentIndex", new object[] { 1 });
		// Three frames in, the old content is still shown while the alpha falls.
		Engine.Frame(3);
		Assert.Contains(Engine.Drawn, d => d.text == "The keep");
		Assert.True(panel.currentAlpha < 1f);
		Engine.Frame(30);
		Assert.Contains(Engine.Drawn, d => d.text == "Rebuilt in 1602");
		Assert.Equal(1f, panel.currentAlpha);

		panel.gameObject.SendMessage("SetHorizontalAlign", new object[] { "Left", true });
		panel.gameObject.SendMessage("SetVerticalAlign", new object[] { "Top" });
		panel.gameObject.SendMessage("SetClosable", new object[] { false });
		Engine.Frame(30);
		// Left and Top alignment put the frame at the screen's top-left corner.
		Assert.Equal(new Vector2(kScreen.rect.left, kScreen.rect.top), WindowRect.position);
		// With closable off, no untitled button is left inside the frame.
		Assert.DoesNotContain(Engine.Drawn, d => d.kind == "Button" && d.text == "" && WindowRect.Contains(d.rect.center));
	}

	[Fact]
	public void PlayerBarShowsItsStateAndTimeAndHidesAfterItsUptimeUnlessTheMouseIsOverIt()
	{
		Scene.Service();
		var go = Scene.Inactive("speech");
		var source = go.AddComponent<AudioSource>();
		var bar = go.AddComponent<kSoundPlayer>();
		bar.width = 400;
		bar.height = 45;
		bar.draggable = false;
		bar.verticalAlign = VerticalAlign.Bottom;
		go.SetActive(true);
		Engine.Frame(3);
		var button = Engine.Drawn.Single(d => d.texture != null && d.texture.StartsWith("Player Button"));
		// With no clip on the AudioSource, the button shows the download texture.
		Assert.Equal("Player Button Download", button.texture);
		Assert.Equal(kScreen.rect.bottom, (int)WindowRect.yMax);

		// 44100 × 125 samples at 44100 Hz last 125 seconds, which is shown as "2:05".
		source.clip = AudioClip.Create("story", 44100 * 125, 1, 44100, false, false, null, null);
		Engine.Frame();
		Assert.Equal("Player Button Play", Engine.Drawn.Single(d => d.rect == button.rect).texture);
		Assert.Equal(new[] { "0:00", "/", "2:05" }, Engine.Drawn.Where(d => d.kind == "Label" && WindowRect.Contains(d.rect.center)).OrderBy(d => d.rect.x).Select(d => d.text));
		Engine.Click(button.rect.center.x, button.rect.center.y);
		// The pointer is moved off the bar so that hovering does not keep it visible.
		Engine.MouseMove(10, 10);
		Engine.Frame(35);
		Assert.Equal("Player Button Pause", Engine.Drawn.Single(d => d.rect == button.rect).texture);
		Assert.Contains(Engine.Drawn, d => d.text == "0:01");

		// Playing, it fades out after its uptime; the mouse over it brings it back.
		Engine.Frame(28);
		Assert.Equal(GUIFadingState.FadingOut, bar.fadingState);
		Engine.MouseMove(button.rect.center.x, button.rect.center.y);
		Engine.Frame(10);
		Assert.Equal(1f, bar.currentAlpha);
		Engine.MouseMove(10, 10);
		Engine.Frame(75);
		Assert.Equal(0f, bar.currentAlpha);
		// A fully faded bar is still enabled and the sound keeps playing; hiding works through
		// alpha only.
		Assert.True(bar.enabled && source.isPlaying);
	}

	[Fact]
	public void DialogReversesItsButtonsForRightToLeftLeavesOutEmptyOnesAndReportsOnlyAButtonClose()
	{
		// Hebrew is set both in settings and as the language, so the dialog lays out right to
		// left, and the texts supply the quit title and the button labels.
		Scene.Service(texts: "{\"dialogs\":{\"quit\":{\"title\":\"Quit?\"},\"buttons\":{\"yes\":\"Yes\",\"no\":\"No\"}}}", dbinit: "{\"settings\":{\"language\":\"he\"}}", language: "he");
		var listener = new GameObject("listener").AddComponent<DialogListener>();
		k.windowDialogManager.ShowQuitWindowDialog();
		Engine.Frame(20);
		Assert.Contains(Engine.Drawn, d => d.text == "Quit?");
		Assert.Contains(Engine.Drawn, d => d.text == kConstants.STRING_TRIPLE_DOTS);
		var buttons = Engine.Drawn.Where(d => d.kind == "Button" && WindowRect.Contains(d.rect.center)).OrderBy(d => d.rect.x).ToList();
		// Sorted by x, the buttons read No then Yes, the reverse of their logical order; any empty
		// buttons are left out.
		Assert.Equal(new[] { "No", "Yes" }, buttons.Select(b => b.text));

		// Hidden from code, the dialog reports no close; its yes quits.
		k.windowDialogManager.dialog.Hide(true, false);
		Engine.Frame(20);
		Assert.Empty(listener.heard);
		k.windowDialogManager.ShowQuitWindowDialog();
		Engine.Frame(20);
		Engine.Click(buttons[1].rect.center.x, buttons[1].rect.center.y);
		Engine.Frame(2);
		// In right-to-left order buttons[1] is Yes, whose logical index is 0; the quit message
		// comes between closed and answer.
		Assert.Equal(new[] { "closed quit", "quit QuitDialogWindowYes", "answer quit 0" }, listener.heard);

		// The related-scene dialog names the scene, and its yes opens it with its start button.
		listener.heard.Clear();
		k.windowDialogManager.ShowOpenRelatedDialog(new RelatedStruct { title = "Dover" }, "tour");
		Engine.Frame(20);
		// The related dialog's message gets the scene title on a new line.
		Assert.Contains(Engine.Drawn, d => d.text == "...\nDover");
		ClickText("Yes");
		// Yes sends the related struct together with the start button name given to
		// ShowOpenRelatedDialog.
		Assert.Equal(new[] { "closed related", "open Dover tour", "answer related 0" }, listener.heard);
	}

	[Fact]
	public void WindowStaysOnTheScreenHidesWithoutDisablingAndCountsForThePointerOnlyWhenSeen()
	{
		Scene.Service();
		// Created active, so Awake runs at once with caption null.
		var window = new GameObject("window").AddComponent<TitledWindow>();
		Engine.Frame(2);
		var frame = WindowRect;
		Engine.MouseDown(frame.x + 100, frame.y + 10);
		// The drag goes far past the right edge and the frame is clamped so its right edge sits on
		// the screen's.
		Engine.MouseMove(2000, frame.y + 10);
		Engine.MouseUp(2000, frame.y + 10);
		Engine.MouseMove(1000, frame.y + 50);
		Engine.Frame(2);
		Assert.Equal((float)kScreen.rect.right, WindowRect.xMax);
		Assert.True(k.windowManager.IsMouseOverAnyWindow());

		window.Hide(false, false);
		Engine.Frame(10);
		// Hiding fades the window to zero alpha but leaves it enabled.
		Assert.True(window.enabled && window.currentAlpha == 0f);
		// A fully transparent window does not count as being under the pointer.
		Assert.False(k.windowManager.IsMouseOverAnyWindow());
		window.Show();
		Engine.Frame(1);
		// Showing again animates both scale and alpha up from below 1.
		Assert.True(window.currentScale < 1f && window.currentAlpha < 1f);
		Engine.Frame(10);
		Assert.Equal(1f, window.currentScale);
		Assert.True(k.windowManager.IsMouseOverAnyWindow());
	}

	/// <summary>
	/// Single demands that the text is drawn exactly once before it is clicked.
	/// </summary>
	void ClickText(string text)
	{
		var item = Engine.Drawn.Single(d => d.text == text);
		Engine.Click(item.rect.center.x, item.rect.center.y);
		Engine.Frame(2);
	}

	[Fact]
	public void SpeechReadsThePanelsLabelsWithoutMarkupWhenOnAndNotForSwitchedOffKinds()
	{
		Scene.Service(xml: PanelXml.Replace("Built in 1320", "Built in [b]1320[/b]"), dbinit: "{\"settings\":{\"textToSpeech\":true}}");
		Panel();
		Engine.Frame(5);
		// The drawn label shows [b] markup as <b> tags, but speech reads it without them.
		ClickText("Built in <b>1320</b>");
		// Clicking one label speaks all of the content's labels as one utterance, each ending with
		// a period.
		Assert.Equal("Built in 1320. Its walls are three metres thick.", Speech);

		// Switching off speech for WindowLayout silences clicks on the labels, but the title is
		// still spoken.
		k.textToSpeech.disabledTypes = new[] { "WindowLayout" };
		ClickText("Its walls are three metres thick");
		ClickText("The keep");
		Assert.Equal(2, SpeechEngine.Spoken.Count);
		Assert.Equal("The keep", SpeechEngine.Spoken[1].text);
		// With speech off entirely, a click on the title speaks nothing more.
		k.textToSpeech.speechEnabled = false;
		ClickText("The keep");
		Assert.Equal(2, SpeechEngine.Spoken.Count);
	}

	[Fact]
	public void LayoutRowsRunRightToLeftScaleImagesIgnorePercentWidthsAndADisabledPanelChangesAtOnce()
	{
		Scene.Service(xml: "<data><panel><content cim=\"Keep\"><row><label label=\"Moat\" nolang_style=\"width:50%\"/><image nolang_image=\"keep.png\" nolang_imagescale=\"0.5\"/></row></content>"
			+ "<content cim=\"Wall\"><row><label label=\"Rampart\" nolang_style=\"width:120px\"/><image nolang_image=\"keep.png\" nolang_imagescale=\"-2\"/></row></content></panel></data>",
			dbinit: "{\"settings\":{\"language\":\"he\"}}", language: "he");
		var panel = Panel();
		Engine.Frame(5);
		var image = Texture("keep");
		var label = Engine.Drawn.Single(d => d.text == "Moat");
		// A scale of 0.5 halves the 360x60 texture to 180x30.
		Assert.Equal(new Vector2(180, 30), image.rect.size);
		// In right-to-left layout the image, listed second in the row, is placed to the left of
		// the label.
		Assert.True(image.rect.xMax <= label.rect.x);
		// The 50% width is ignored; the label takes the row's width left over once 16 and the
		// image's 180 are subtracted.
		Assert.Equal(WindowRect.width - 16 - 180, label.rect.width);

		// While the panel is disabled, the content switches at once with no fade, so two frames
		// later the new row is already drawn.
		panel.enabled = false;
		panel.gameObject.SendMessage("SetContentIndex", new object[] { 1 });
		panel.enabled = true;
		Engine.Frame(2);
		Assert.Equal(120f, Engine.Drawn.Single(d => d.text == "Rampart").rect.width);
		// A negative scale leaves the image at its native 360x60.
		Assert.Equal(new Vector2(360, 60), Texture("keep").rect.size);
	}

	[Fact]
	public void PlayerBarStaysWhileDownloadingOrPausedHidesWhenPausedIfAskedAndATouchBringsItBack()
	{
		Scene.Service();
		var go = Scene.Inactive("speech");
		var source = go.AddComponent<AudioSource>();
		var bar = go.AddComponent<kSoundPlayer>();
		go.SetActive(true);
		// With no clip the bar stays fully visible for all 150 frames.
		Engine.Frame(150);
		Assert.Equal(1f, bar.currentAlpha);
		source.clip = AudioClip.Create("story", 44100 * 10, 1, 44100, false, false, null, null);
		Engine.Frame(150);
		// With a clip that is not playing, the bar counts as paused and stays visible.
		Assert.True(bar.IsPaused() && bar.currentAlpha == 1f);

		bar.hideWhenPaused = true;
		Engine.Frame(75);
		Assert.Equal(0f, bar.currentAlpha);
		// Touching far from the bar still brings it back to full alpha.
		Engine.Touch(0, TouchPhase.Began, 10, 10);
		Engine.Frame(10);
		Assert.Equal(1f, bar.currentAlpha);
	}
}
