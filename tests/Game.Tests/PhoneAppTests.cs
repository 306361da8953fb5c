using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The phone app's screens: book-code redemption, loading overlay, collapsing header, scroll fades and slide panels, no-connection dialog.</summary>
public class PhoneAppTests : SceneTest
{
	/// <summary>The render player's download manager, noting each URL asked for.</summary>
	class RecordingDownloads : kDownloadManager
	{
		public List<string> urls = new List<string>();

		public override DownloadStruct CreateDownload(string url)
		{
			urls.Add(url);
			return base.CreateDownload(url);
		}
	}

	/// <summary>The app's canvas, inactive: the locator with its parts, the toast and the named panels (switched off).</summary>
	static GameObject AppCanvas(string texts = "{}", params string[] panels)
	{
		var root = Scene.Inactive("galvoDexFreeViewCanvas");
		foreach (var type in new[] { typeof(GalvoDexAppPanels), typeof(GalvoDexAppManager), typeof(GalvoDexAppServer), typeof(GalvoDexAppUtilities), typeof(GalvoDexAppLanguage), typeof(GalvoDexAppScroll), typeof(GalvoDexAppViews), typeof(GalvoDexAppOffline), typeof(GalvoDexAppController), typeof(GalvoDexAppQR), typeof(app) })
			root.AddComponent(type);
		root.GetComponent<GalvoDexAppLanguage>().languageFile = new TextAsset(texts);
		var toast = Scene.Inactive("Toast", root.transform);
		toast.AddComponent<CanvasGroup>().alpha = 0;
		toast.AddComponent<GalvoDexAndroidFade>().timeToFade = 0.2f;
		var utilities = root.GetComponent<GalvoDexAppUtilities>();
		utilities.toast = toast;
		utilities.toastText = Child(toast, "ToastText").AddComponent<Text>();
		foreach (var name in panels) Scene.Inactive(name, root.transform);
		return root;
	}

	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static RectTransform Rect(GameObject go, float width, float height)
	{
		var rect = go.AddComponent<RectTransform>();
		rect.sizeDelta = new Vector2(width, height);
		return rect;
	}

	/// <summary>A list view of the given height whose content is tiles x 100 tall.</summary>
	static ScrollRect List(GameObject parent, float height, int tiles)
	{
		var view = Child(parent, "List");
		Rect(view, 400, height);
		var scroll = view.AddComponent<ScrollRect>();
		var content = Child(view, "Content");
		scroll.content = Rect(content, 400, tiles * 100);
		for (int i = 0; i < tiles; i++) Child(content, "Tile" + i);
		return scroll;
	}

	/// <summary>The render player's download manager, as RenderPlayer.Awake finds it.</summary>
	static RecordingDownloads Downloads()
	{
		var player = new GameObject("RenderPlayer");
		player.AddComponent<RecordingDownloads>();
		RenderPlayer.downloadManager = UnityEngine.Object.FindObjectOfType<kDownloadManager>();
		return (RecordingDownloads)RenderPlayer.downloadManager;
	}

	/// <summary>A folder standing in for the account server: every book code gets this reply.</summary>
	static string RedemptionServer(string reply)
	{
		string folder = Path.Combine(Application.temporaryCachePath, "server-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(folder, "Mobile", "api"));
		if (reply != null) File.WriteAllText(Path.Combine(folder, "Mobile", "api", "redeem_book_code"), reply);
		return "file://" + folder + "/";
	}

	/// <summary>The book-code panel with three boxes of three letters, each box reporting its edits to the panel.</summary>
	static GalvoDexAppBookCodePanel BookCodePanel(GameObject root, out InputField[] boxes)
	{
		var panelObject = root.transform.Find("BookCode").gameObject;
		var panel = panelObject.AddComponent<GalvoDexAppBookCodePanel>();
		var error = Child(panelObject, "Error");
		panel.errorText = error.AddComponent<Text>();
		error.SetActive(false);
		boxes = new InputField[3];
		panel.fields = new BookCodeFieldStruct[3];
		for (int i = 0; i < 3; i++)
		{
			var box = Child(panelObject, "Code" + i);
			var field = boxes[i] = box.AddComponent<InputField>();
			box.AddComponent<NativeEdit.NativeEditBox>();
			field.onValueChanged.AddListener(_ => panel.SerialInputFieldController(field));
			panel.fields[i] = new BookCodeFieldStruct { field = field, fieldLength = 3 };
		}
		return panel;
	}

	/// <summary>Types the characters one by one, as the phone's keyboard does.</summary>
	static void Type(InputField field, string characters)
	{
		foreach (char c in characters) field.text += c;
	}

	static bool Focused(InputField field)
	{
		return field.GetComponent<NativeEdit.NativeEditBox>().focused;
	}

	/// <summary>A server on this machine that takes requests and answers none until it is stopped; url is its address.</summary>
	static TcpListener SilentServer(out string url)
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/tile";
		return listener;
	}

	/// <summary>Runs frames until the condition holds (downloads end on threads of their own).</summary>
	static void FramesUntil(Func<bool> condition)
	{
		for (int i = 0; i < 300 && !condition(); i++)
		{
			Engine.Frame();
			Thread.Sleep(10);
		}
		Assert.True(condition());
	}

	/// <summary>The list shown gets these tiles and loads their images, as the app's list pages do.</summary>
	static void Tiles(string[] urls)
	{
		app.manager.tileImageUrls = new List<string>(urls);
		app.manager.RestartLoading();
	}

	/// <summary>The loading overlay under the canvas: a panel (shown at start, as the splash) with its spinner and error.</summary>
	static GalvoDexAppLoading LoadingOverlay(GameObject root)
	{
		var go = Child(root, "Loading");
		var panel = Child(go, "LoadingPanel");
		panel.AddComponent<Image>();
		panel.AddComponent<CanvasGroup>();
		var loading = go.AddComponent<GalvoDexAppLoading>();
		loading.autoMode = true;
		loading.loadingPanel = panel;
		loading.loadingCircle = Child(panel, "LoadingCircle");
		loading.loadingError = Child(panel, "LoadingError");
		loading.netCheckingTimeModifier = 1;
		loading.loadingTimeTresholdModifier = 2;
		return loading;
	}

	[Fact]
	public void ThePlayerInTheAppsModeShowsTheShippedAppCanvasWhoseBookCodePanelShowsTheRefusal()
	{
		var go = Scene.Inactive("RenderPlayer");
		go.AddComponent<kDownloadManager>();
		go.AddComponent<RenderPlayerDevGUI>();
		go.AddComponent<RenderPlayerOfflineBundleManager>();
		var player = go.AddComponent<RenderPlayer>();
		player.externalCommunication = go.AddComponent<RenderPlayerExternalCommunication>();
		player.playerMode = RenderPlayerMode.GalvoDex_Android;
		go.SetActive(true);

		// No page opens a scene: after a second the app's canvas comes, in the phone's language; its splash fades out.
		FramesUntil(() => player.galvoDexFreeViewCanvas && player.galvoDexFreeViewCanvas.initialized);
		var canvas = player.galvoDexFreeViewCanvas.gameObject;
		Engine.Frame(10);
		Assert.True(canvas.activeInHierarchy);
		Assert.Equal("en", player.galvoDexFreeViewCanvas.language);
		Assert.False(canvas.transform.Find("Loading/LoadingPanel").gameObject.activeSelf);
		Assert.False(canvas.transform.Find("NoConnection").gameObject.activeSelf);

		// Signed in, the main page's control opens the book-code panel in place of the start page.
		app.manager.galvodexLoginInfo.subscriptionType = SubscriptionType.free;
		app.server.baseUrl = RedemptionServer("{\"status\":\"wrong\"}");
		var panel = canvas.GetComponentInChildren<GalvoDexAppBookCodePanel>(true);
		Press(canvas, "Main/BookCodeButton");
		Assert.True(panel.gameObject.activeSelf);
		Assert.False(canvas.transform.Find("Main").gameObject.activeSelf);

		// Each box takes its characters in capitals and hands the focus on; with a box empty the code is not sent.
		var boxes = panel.fields.Select(f => f.field).ToArray();
		Type(boxes[0], "ab12");
		Assert.Equal("AB12", boxes[0].text);
		Assert.True(Focused(boxes[1]));
		Type(boxes[1], "cd34");
		Press(canvas, "BookCode/Send");
		Assert.Equal("Fill in every box of the book code.", panel.errorText.text);
		Type(boxes[2], "ef56");
		Press(canvas, "BookCode/Send");
		FramesUntil(() => panel.errorText.text == "The book code could not be redeemed.");

		// Its close button empties the boxes and leaves the panel for the page before it.
		Press(canvas, "BookCode/Close");
		Assert.Equal("Main", app.panels.currentPanel);
		Assert.True(canvas.transform.Find("Main").gameObject.activeSelf);
		Assert.All(boxes, box => Assert.Equal("", box.text));
		Press(canvas, "Main/BookCodeButton");

		// A tap on the header at the top goes back to the start page; the loading error's button retries.
		Press(canvas, "Header");
		Assert.Equal("Main", app.panels.currentPanel);
		var loading = canvas.GetComponentInChildren<GalvoDexAppLoading>();
		loading.loadingError.SetActive(true);
		Press(canvas, "Loading/LoadingPanel/LoadingError/Retry");
		Assert.False(loading.loadingError.activeSelf);
		Assert.True(loading.loadingCircle.activeSelf);
	}

	/// <summary>A tap on the canvas's button at the path.</summary>
	static void Press(GameObject canvas, string path)
	{
		canvas.transform.Find(path).GetComponent<Button>().onClick.Invoke();
	}

	[Fact]
	public void BookCodeIsTypedInCapitalsSentWithTheLoginTokenAndTheRefusalIsShown()
	{
		var root = AppCanvas("{\"book_code_login_needed\":\"Log in to use a book code.\",\"book_code_error_invalid_code\":\"This book code is not valid.\"}", "Main", "Login", "BookCode");
		var panel = BookCodePanel(root, out var boxes);
		root.GetComponent<GalvoDexAppServer>().baseUrl = RedemptionServer("{\"status\":\"invalid_code\"}");
		var downloads = Downloads();
		root.SetActive(true);
		app.panels.PanelTransitionByName("Main", false);

		// Still logging in: the login panel comes instead, with the reason as a toast, and nothing is sent.
		panel.BookCodePanel();
		Assert.Equal("Login", app.panels.currentPanel);
		Assert.True(root.transform.Find("Login").gameObject.activeSelf);
		Assert.Equal("Log in to use a book code.", app.utilities.toastText.text);
		Assert.True(app.qr.callbackAfterLogin);
		panel.CallConnectCode();
		Engine.Frame(3);
		Assert.Empty(downloads.urls);

		app.manager.galvodexLoginInfo.subscriptionType = SubscriptionType.free;
		app.manager.galvodexLoginInfo.loginToken = "tok42";
		panel.BookCodePanel();
		Assert.Equal("BookCode", app.panels.currentPanel);

		Type(boxes[0], "ab1");
		Assert.Equal("AB1", boxes[0].text);
		Assert.True(Focused(boxes[1]));
		Type(boxes[1], "xyzq");
		Assert.Equal("XYZ", boxes[1].text);
		Assert.Equal("XYZ", boxes[1].GetComponent<NativeEdit.NativeEditBox>().nativeText);
		Assert.True(Focused(boxes[2]));
		Type(boxes[2], "k9m");

		panel.CallConnectCode();
		Engine.Frame(3);
		string url = Assert.Single(downloads.urls);
		Assert.EndsWith("/Mobile/api/redeem_book_code?login_token=tok42&licence_key=AB1-XYZ-K9M", url);
		Assert.True(panel.errorText.gameObject.activeSelf);
		Assert.Equal("This book code is not valid.", panel.errorText.text);
		Assert.Equal("BookCode", app.panels.currentPanel);
	}

	[Fact]
	public void BookCodeBoxesAreCheckedBeforeSendingAndUnlistedRefusalsShowTheGeneralError()
	{
		var root = AppCanvas("{\"book_code_error_empty\":\"Fill in every box.\",\"book_code_error_general\":\"The code could not be checked.\"}", "BookCode");
		var panel = BookCodePanel(root, out var boxes);
		panel.forceInputFieldOrder = true;
		var downloads = Downloads();
		root.SetActive(true);
		app.manager.galvodexLoginInfo.subscriptionType = SubscriptionType.free;
		panel.BookCodePanel();

		// With the order forced, typing into a later box is wiped and the focus goes back.
		Type(boxes[1], "q");
		Assert.Equal("", boxes[1].text);
		Assert.True(Focused(boxes[0]));

		// A box not filled to its length: the empty-box error, no request.
		Type(boxes[0], "abc");
		Type(boxes[1], "def");
		Type(boxes[2], "gh");
		panel.CallConnectCode();
		Engine.Frame(3);
		Assert.Empty(downloads.urls);
		Assert.Equal("Fill in every box.", panel.errorText.text);

		// A refusal of the general kind, and a reply without a status, show the general error.
		Type(boxes[2], "i");
		foreach (var reply in new[] { "{\"status\":\"wrong\"}", "{\"message\":\"no\"}" })
		{
			panel.errorText.text = "";
			app.server.baseUrl = RedemptionServer(reply);
			panel.CallConnectCode();
			Engine.Frame(3);
			Assert.Equal("The code could not be checked.", panel.errorText.text);
		}
		Assert.Equal(2, downloads.urls.Count);

		// Closing clears the boxes and the error, and drops the QR link that waited for a code.
		app.qr.waitingUrl = "http://example.invalid/book";
		panel.CloseBookCode();
		Assert.All(boxes, b => Assert.Equal("", b.text));
		Assert.False(panel.errorText.gameObject.activeSelf);
		Assert.Equal("", app.qr.waitingUrl);
	}

	[Fact]
	public void LoadingOverlayFadesWithTheLoadingAndGoesToTheOfflinePageAfterTheCheckTime()
	{
		var root = AppCanvas("{}", "Main", "OfflineMain");
		var loading = LoadingOverlay(root);
		var panel = loading.loadingPanel;
		var group = panel.GetComponent<CanvasGroup>();
		var offline = root.GetComponent<GalvoDexAppOffline>();
		offline.offlineFolder = "Offline-" + Guid.NewGuid().ToString("N");
		Downloads();
		root.SetActive(true);

		// The splash shown at start fades out, as nothing is loading.
		Assert.Equal(1f, group.alpha);
		Engine.Frame(10);
		Assert.False(panel.activeSelf);
		Assert.Equal(0f, group.alpha);

		var server = SilentServer(out string url);
		try
		{
			Tiles(new[] { url + "1", url + "2" });
			Engine.Frame(2);
			Assert.True(panel.activeSelf);
			Assert.InRange(group.alpha, 0.01f, 0.99f);
			Engine.Frame(8);
			Assert.Equal(1f, group.alpha);
			Assert.True(loading.loadingCircle.activeSelf);
			Assert.False(loading.loadingError.activeSelf);

			// The connection drops; with offline content and the offline mode on, the offline main page comes after the check time.
			string folder = Path.Combine(Application.persistentDataPath, offline.offlineFolder);
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "book1.json"), "{}");
			offline.offlineModeEnabled = true;
			Engine.InternetReachability = NetworkReachability.NotReachable;
			Engine.Frame(15);
			Assert.False(offline.IsOfflineModeActivated());
			Engine.Frame(15);
			Assert.True(offline.IsOfflineModeActivated());
			Assert.Equal("OfflineMain", app.panels.currentPanel);
			Assert.True(root.transform.Find("OfflineMain").gameObject.activeSelf);
		}
		finally { server.Stop(); }

		// The downloads end: the overlay fades out.
		FramesUntil(() => !app.manager.IsLoading());
		Engine.Frame(10);
		Assert.False(panel.activeSelf);
	}

	[Fact]
	public void LoadingOverlayShowsTheTimeoutWithFewTilesAndAfterARetryAgainAndTheErrorWhenOfflineWithoutContent()
	{
		var root = AppCanvas();
		var loading = LoadingOverlay(root);
		root.GetComponent<GalvoDexAppManager>().numberOfTilesPerPage = 4;
		Downloads();
		string tile = Path.Combine(Application.temporaryCachePath, "tile-" + Guid.NewGuid().ToString("N") + ".png");
		File.WriteAllBytes(tile, new byte[] { 1, 2, 3 });
		root.SetActive(true);
		Engine.Frame(90);

		var server = SilentServer(out string url);
		try
		{
			// One tile of four arrives; the rest wait.
			Tiles(new[] { "file://" + tile, url + "1", url + "2", url + "3" });
			Engine.Frame(45);
			Assert.Equal(1, app.manager.imageLoadedCount);
			Assert.True(loading.loadingCircle.activeSelf);
			Assert.False(loading.loadingError.activeSelf);
			Engine.Frame(30);
			Assert.False(loading.loadingCircle.activeSelf);
			Assert.True(loading.loadingError.activeSelf);

			// A retry shows the spinner again, and the timeout error once the time has passed again.
			loading.OnRestartLoading();
			Engine.Frame(2);
			Assert.True(loading.loadingCircle.activeSelf);
			Assert.False(loading.loadingError.activeSelf);
			Engine.Frame(75);
			Assert.True(loading.loadingError.activeSelf);
		}
		finally { server.Stop(); }
		FramesUntil(() => !app.manager.IsLoading());
		Engine.Frame(10);
		Assert.False(loading.loadingPanel.activeSelf);

		// Offline without offline content: the error after the check time, not the offline page.
		Engine.InternetReachability = NetworkReachability.NotReachable;
		server = SilentServer(out url);
		try
		{
			Tiles(new[] { url + "4" });
			Engine.Frame(20);
			Assert.True(loading.loadingCircle.activeSelf);
			Engine.Frame(15);
			Assert.True(loading.loadingError.activeSelf);
			Assert.False(app.offline.IsOfflineModeActivated());
		}
		finally { server.Stop(); }
	}

	/// <summary>The header (100 tall, a button that taps it) over a list of 500 whose content is 2000 tall.</summary>
	static GalvoDexAppHeader Header(GameObject root, out ScrollRect scroll)
	{
		var go = Child(root, "Header");
		var header = go.AddComponent<GalvoDexAppHeader>();
		header.header = Rect(go, 400, 100);
		go.AddComponent<CanvasGroup>();
		go.AddComponent<Button>().onClick.AddListener(header.OnHeaderPress);
		header.scroll = scroll = List(root, 500, 20);
		return header;
	}

	/// <summary>The finger goes down, then moves while the list follows it to the position.</summary>
	static void Drag(ScrollRect scroll, float position)
	{
		Engine.MouseDown(200, 400);
		Engine.Frame();
		Engine.MouseMove(200, 300);
		scroll.verticalNormalizedPosition = position;
		Engine.Frame();
	}

	static void Release()
	{
		Engine.MouseUp(200, 300);
		Engine.Frame();
	}

	[Fact]
	public void HeaderScrollsAwayWithTheListEasesToTheNearerEndAfterADragAndATapScrollsToTheTop()
	{
		var root = AppCanvas();
		var header = Header(root, out var scroll);
		root.SetActive(true);
		Engine.Frame(2);

		Drag(scroll, 0.9f);
		Assert.Equal(100f, header.header.anchoredPosition.y);
		Engine.MouseMove(200, 350);
		scroll.verticalNormalizedPosition = 0.93f;
		Engine.Frame(5);
		Assert.Equal(40f, header.header.anchoredPosition.y, 2);

		// Let go partway: nearer the shown end, it eases there.
		Release();
		Engine.Frame(2);
		Assert.InRange(header.header.anchoredPosition.y, 30f, 39f);
		Engine.Frame(25);
		Assert.Equal(0f, header.header.anchoredPosition.y);

		// Past its middle it eases away.
		Drag(scroll, 0.9f);
		Assert.Equal(60f, header.header.anchoredPosition.y, 2);
		Release();
		Engine.Frame(25);
		Assert.Equal(100f, header.header.anchoredPosition.y);

		header.GetComponent<Button>().onClick.Invoke();
		Engine.Frame(3);
		Assert.Equal(1f, scroll.verticalNormalizedPosition);
		Assert.Equal(0f, header.header.anchoredPosition.y);
	}

	[Fact]
	public void HeaderTapAtTheTopResetsTheAppOnlyOnlineAndAShortListKeepsTheHeaderShown()
	{
		var root = AppCanvas("{}", "Main", "Settings", "OfflineMain");
		var header = Header(root, out var scroll);
		root.SetActive(true);
		Engine.Frame(2);

		// At the top a tap takes the app back to its start.
		app.panels.PanelTransitionByName("Main", false);
		app.panels.PanelTransitionByName("Settings", true);
		app.controller.searchActive = true;
		header.OnHeaderPress();
		Assert.Equal("Main", app.panels.currentPanel);
		Assert.Empty(app.panels.history);
		Assert.False(app.controller.searchActive);

		// In offline mode it stays on the offline page.
		app.offline.LoadOfflineMainPage();
		header.OnHeaderPress();
		Engine.Frame(3);
		Assert.Equal("OfflineMain", app.panels.currentPanel);

		// The header scrolled away comes back when the list shrinks to fit its view.
		Drag(scroll, 0.8f);
		Release();
		Assert.Equal(100f, header.header.anchoredPosition.y);
		var content = scroll.content;
		for (int i = content.childCount - 1; i >= 3; i--) UnityEngine.Object.DestroyImmediate(content.transform.GetChild(i).gameObject);
		content.sizeDelta = new Vector2(400, 300);
		Engine.Frame(2);
		Assert.Equal(0f, header.header.anchoredPosition.y);
	}

	/// <summary>A panel that slides in from the left, from x -600 to 0, in 0.3 s.</summary>
	static GalvoDexAndroidFloat Float(GameObject parent, string name)
	{
		var slide = Child(parent, name).AddComponent<GalvoDexAndroidFloat>();
		slide.timeToFade = 0.3f;
		slide.startPosition = -600;
		return slide;
	}

	[Fact]
	public void FooterAlphaFollowsTheScrollAndItsFloatsSlideOutBelowTheThreshold()
	{
		var root = AppCanvas();
		var scroll = List(root, 500, 20);
		root.GetComponent<GalvoDexAppViews>().views = new[] { new GalvoDexAppView { name = "list", scroll = scroll, holder = scroll.content.gameObject } };
		var footer = Child(root, "Footer");
		var group = footer.AddComponent<CanvasGroup>();
		var fader = footer.AddComponent<GalvoDexUIHeaderFooterFader>();
		fader.targetUIElement = scroll.gameObject;
		fader.alphaTreshold = 0.3f;
		var floats = new[] { Float(footer, "FooterBackground"), Float(footer, "UpButton") };
		fader.backGround = floats[0].gameObject;
		fader.button = floats[1].gameObject;
		root.SetActive(true);
		// At the list's first position, the top, the footer shows and its floats slide in.
		Engine.Frame(2);
		Assert.Equal(1f, group.alpha);
		Assert.All(floats, f => Assert.True(f.isVisible));

		scroll.verticalNormalizedPosition = 0.25f;
		Engine.Frame(15);
		Assert.Equal(0.75f, group.alpha, 3);
		Assert.All(floats, f => Assert.Equal(0f, f.transform.localPosition.x));
		Assert.All(floats, f => Assert.True(f.isVisible));

		// Back near the top the footer is faint, and the floats slide out and are put away.
		scroll.verticalNormalizedPosition = 0.9f;
		Engine.Frame(15);
		Assert.Equal(0.1f, group.alpha, 3);
		Assert.All(floats, f => Assert.False(f.gameObject.activeSelf));
		Assert.All(floats, f => Assert.Equal(-600f, f.transform.localPosition.x));
		// Scrolled up from near the top to the top itself, it is hidden.
		scroll.verticalNormalizedPosition = 1f;
		Engine.Frame();
		Assert.Equal(0f, group.alpha);

		// A list of three tiles or fewer never shows the footer.
		scroll.verticalNormalizedPosition = 0.25f;
		for (int i = scroll.content.childCount - 1; i >= 3; i--) UnityEngine.Object.DestroyImmediate(scroll.content.transform.GetChild(i).gameObject);
		Engine.Frame();
		Assert.Equal(0f, group.alpha);
		Assert.False(group.blocksRaycasts);
	}

	[Fact]
	public void PanelFadesAndSlidesClearTheTransitionFlagWhenDone()
	{
		var root = AppCanvas("{}", "Main", "Settings");
		foreach (var name in new[] { "Main", "Settings" })
		{
			var panel = root.transform.Find(name).gameObject;
			panel.AddComponent<CanvasGroup>();
			panel.AddComponent<GalvoDexAndroidFade>().timeToFade = 0.2f;
		}
		var drawer = Float(root, "Drawer");
		root.SetActive(true);
		Engine.Frame();
		var main = root.transform.Find("Main").GetComponent<CanvasGroup>();
		var settings = root.transform.Find("Settings").GetComponent<CanvasGroup>();

		app.panels.PanelTransitionByName("Main", false);
		Assert.True(app.panels.isTransitioning);
		Engine.Frame(3);
		Assert.True(app.panels.isTransitioning);
		Assert.InRange(main.alpha, 0.01f, 0.99f);
		Engine.Frame(7);
		Assert.False(app.panels.isTransitioning);
		Assert.Equal(1f, main.alpha);

		app.panels.PanelTransitionByName("Settings", true);
		Assert.True(app.panels.isTransitioning);
		Engine.Frame(10);
		Assert.False(app.panels.isTransitioning);
		Assert.False(main.gameObject.activeSelf);
		Assert.Equal(1f, settings.alpha);
		Assert.True(settings.blocksRaycasts);

		app.panels.isTransitioning = true;
		drawer.panelFloatHandler();
		Engine.Frame(3);
		Assert.True(app.panels.isTransitioning);
		Engine.Frame(12);
		Assert.Equal(0f, drawer.transform.localPosition.x);
		Assert.False(app.panels.isTransitioning);
	}

	[Fact]
	public void HideDialogDismissesTheNoConnectionDialogOnceWifiOrAllowedMobileDataIsBack()
	{
		var root = AppCanvas();
		var dialog = Child(root, "NoConnection");
		dialog.AddComponent<GalvoDexAppDialog>();
		dialog.AddComponent<GalvoDexAppHideDialog>();
		Engine.InternetReachability = NetworkReachability.NotReachable;
		root.SetActive(true);
		Engine.Frame(3);
		Assert.True(dialog.activeSelf);

		// Mobile data counts only when the user allowed playing on it.
		Engine.InternetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Engine.Frame(3);
		Assert.True(dialog.activeSelf);
		app.server.internet.playOnMobileData = true;
		Engine.Frame();
		Assert.False(dialog.activeSelf);
	}
}
