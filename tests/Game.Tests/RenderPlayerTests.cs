/*
 * Tests of the render player that write scenes as folders of files under a per-test temporary
 * root, serve them either as file URLs or through a small HTTP server on this machine, and drive
 * the player with the start-up JSON sent as a message. Player builds the first scene object with
 * its helper components and the error screen; Open sends the JSON and runs frames until the scene
 * has started with no load pending, or the error screen shows. ExternalScene, InternalScene and
 * Bundle write the dbinit, service, language and bundle files that the player then requests. The
 * constructor clears the offline bundle list and the cache before each test; Dispose stops every
 * server, puts back the default HTTP proxy and deletes the root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The render player: it opens scene bundles from the start-up JSON, moves between scenes, loads narration, shows errors and quits.</summary>
public class RenderPlayerTests : SceneTest, IDisposable
{
	/// <summary>A scene's service object as its prefab lists it: every manager named in k, the service last.</summary>
	static readonly string ServicePrefab = string.Join("\n", typeof(k).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => f.FieldType).Distinct()
		.Where(t => typeof(Component).IsAssignableFrom(t) && t != typeof(kGlobals)).OrderBy(t => t == typeof(kService)).Select(t => t.Name)) + "\n";

	/// <summary>A scene that opens others: its cameras with the loader camera, the loader, and the managers that the move between scenes reads.</summary>
	static readonly string NavigationPrefab = ServicePrefab + "[Main Camera]\nCamera\nkCameraFixed\n[LoaderCamera]\nCamera\nkCameraFixed\n[Loader]\nLoaderObjectManager\n";

	/// <summary>
	/// A fresh GUID per test instance keeps each test's files apart; Dispose deletes the whole
	/// tree.
	/// </summary>
	readonly string root = Path.Combine(Path.GetTempPath(), "rp-test-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Holds the servers that Serve starts, so Dispose can stop them all.
	/// </summary>
	readonly List<IDisposable> cleanup = new List<IDisposable>();
	/// <summary>
	/// Captured when the test is built and put back in Dispose, so whatever default proxy a test
	/// leaves behind is undone before the next test.
	/// </summary>
	readonly System.Net.IWebProxy proxy = System.Net.Http.HttpClient.DefaultProxy;
	/// <summary>
	/// Set by Player; Open's wait condition and the error assertions read its shown, errorId and
	/// active state.
	/// </summary>
	RenderPlayerBundleLoadFailed errorScreen;

	/// <summary>
	/// Deleting offlineBundles.json and cleaning the cache stops a bundle kept by an earlier test
	/// from answering this one, since the offline and version assertions expect a first download.
	/// </summary>
	public RenderPlayerTests()
	{
		File.Delete(Path.Combine(Application.persistentDataPath, "offlineBundles.json"));
		Caching.CleanCache();
	}

	public void Dispose()
	{
		// Stopping each listener makes its blocked accept throw, which ends the server's accept
		// loop.
		foreach (var item in cleanup) item.Dispose();
		System.Net.Http.HttpClient.DefaultProxy = proxy;
		// The check covers a test that never wrote a file, so the root was never created.
		if (Directory.Exists(root)) Directory.Delete(root, true);
	}

	/// <summary>
	/// An HTTP server of this machine (http://localhost:port) serving the test's folder (a folder as the zip
	/// of a bundle), unless answer(target) gives a status or a text to answer with: the target is the path,
	/// or the whole URL of a request sent to the server as a proxy.
	/// </summary>
	sealed class Server : IDisposable
	{
		/// <summary>
		/// Port 0 lets the system pick a free port; Port reads the chosen one back after Start.
		/// </summary>
		readonly TcpListener listener = TcpListener.Create(0);
		readonly string folder;
		/// <summary>
		/// The default null means "serve from the folder"; an int answer is used as the status, a
		/// string answer as the body.
		/// </summary>
		public Func<string, object> answer = target => null;
		/// <summary>
		/// Every request target is recorded here under a lock, because each connection is served on
		/// its own thread.
		/// </summary>
		public readonly List<string> targets = new List<string>();

		public Server(string folder)
		{
			this.folder = folder;
			listener.Start();
			// A background thread, so a test that ends while the loop still waits for a client
			// does not keep the process alive.
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public int Port { get { return ((System.Net.IPEndPoint)listener.LocalEndpoint).Port; } }
		public string Url(string path = "") { return ("http://localhost:" + Port + "/" + path).TrimEnd('/'); }
		/// <summary>
		/// Stop only ends the listening socket; connections already accepted finish on their own
		/// threads.
		/// </summary>
		public void Dispose() { listener.Stop(); }

		void Accept()
		{
			// One thread per connection; an IOException from a client that drops mid-request ends
			// only that thread, and the SocketException raised by Stop ends the loop.
			try { while (true) { var client = listener.AcceptTcpClient(); new Thread(() => { try { Serve(client); } catch (IOException) { } }) { IsBackground = true }.Start(); } }
			catch (SocketException) { }
		}

		/// <summary>
		/// Answers one request and closes the connection: no keep-alive, and any request body is
		/// never read.
		/// </summary>
		void Serve(TcpClient client)
		{
			using (client)
			using (var stream = client.GetStream())
			{
				var head = new StringBuilder();
				// Reads byte by byte until the blank line that ends the headers; a stream that
				// closes first gets no answer at all.
				while (!head.ToString().EndsWith("\r\n\r\n")) { int b = stream.ReadByte(); if (b < 0) return; head.Append((char)b); }
				string target = head.ToString().Split(' ')[1];
				lock (targets) targets.Add(target);
				object answered = answer(target);
				// An int answer gives that status; anything else leaves 0, meaning "not chosen
				// yet".
				int status = answered as int? ?? 0;
				string path = Path.Combine(folder, Uri.UnescapeDataString(new Uri(new Uri("http://localhost/"), target).AbsolutePath.TrimStart('/')));
				byte[] body = new byte[0];
				// Order of choice: a text answer wins, then a file, then a folder sent as a zip
				// (how bundle folders are served), then 404; an int answer skips them all and
				// sends an empty body.
				if (answered is string text) body = Encoding.UTF8.GetBytes(text);
				else if (status == 0 && File.Exists(path)) body = File.ReadAllBytes(path);
				else if (status == 0 && Directory.Exists(path))
					using (var zip = new MemoryStream()) { System.IO.Compression.ZipFile.CreateFromDirectory(path, zip); body = zip.ToArray(); }
				else if (status == 0) status = 404;
				// Still 0 here means a text, file or folder was found.
				if (status == 0) status = 200;
				// Only these four statuses have a reason phrase, so answer must return one of
				// them.
				string reason = new Dictionary<int, string> { { 200, "OK" }, { 403, "Forbidden" }, { 404, "Not Found" }, { 407, "Proxy Authentication Required" } }[status];
				// Content-Length together with Connection: close lets the client read exactly the
				// body and then see the connection end when the using block closes it.
				byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " " + reason + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write(header, 0, header.Length);
				stream.Write(body, 0, body.Length);
			}
		}
	}

	Server Serve()
	{
		var server = new Server(root);
		cleanup.Add(server);
		return server;
	}

	string Url(string path = "") { return "file://" + Path.Combine(root, path).Replace('\\', '/').TrimEnd('/'); }

	void Write(string path, string text)
	{
		string file = Path.Combine(root, path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, text);
	}

	/// <summary>A bundle of the stand-in format (a folder) under the scene: kind is Main, LangText, LangNarr or Assets.</summary>
	void Bundle(string scene, string kind, string name, string prefab, params string[] files)
	{
		// The bundle is a folder with the bundle's file name: Bundle("demo/plain/castle", "Main",
		// "castle", p) writes demo/plain/castle/Bundles/Android/Main/castle.unity3d/castle.prefab;
		// the server sends such a folder zipped.
		string folder = scene + "/Bundles/Android/" + kind + "/" + name + ".unity3d/";
		Write(folder + name + ".prefab", prefab);
		// files alternate name and content; the bound i + 1 < Length drops an unpaired last name.
		for (int i = 0; i + 1 < files.Length; i += 2) Write(folder + files[i], files[i + 1]);
	}

	/// <summary>A scene served as files: dbinit, the service and the language files, and its main bundle of that prefab.</summary>
	void ExternalScene(string scene, string id, string prefab = null, string languages = "en")
	{
		Write(scene + "/dbinit", "{\"id\":\"" + id + "\"}");
		// languages "en,de" gives "languages":[{"id":"en"},{"id":"de"}].
		Write(scene + "/service", "{\"settings\":{},\"languages\":[" + string.Join(",", languages.Split(',').Select(l => "{\"id\":\"" + l + "\"}")) + "]}");
		foreach (string language in languages.Split(','))
		{
			// The intro title "id language", e.g. "castle de", lets a test see which language file
			// was read.
			Write(scene + "/lang/" + language + ".xml", "<data><intro cim=\"" + id + " " + language + "\"/></data>");
			Write(scene + "/lang/" + language + ".json", "{}");
		}
		Bundle(scene, "Main", id, prefab ?? ServicePrefab);
	}

	/// <summary>A scene without dbinit on the server: its language texts and its data come in bundles (LangText, Main).</summary>
	void InternalScene(string scene, string id, string service)
	{
		// The prefab text names the InternalData component and the files it receives; the en and
		// hu XML differ only in the intro title (Hello, Szia), so a test can tell which one was
		// loaded.
		Bundle(scene, "LangText", id + "_langtext", "InternalData\ninternalFiles.languageData = en.xml, hu.xml\ninternalFiles.languageTexts = en.json, hu.json",
			"en.xml", "<data><intro cim=\"Hello\"/></data>", "en.json", "{}", "hu.xml", "<data><intro cim=\"Szia\"/></data>", "hu.json", "{}");
		// The Main bundle carries dbinit and service as files of its own, so the scene needs
		// nothing outside its bundles.
		Bundle(scene, "Main", id, ServicePrefab + "InternalData\ninternalFiles.dbinit = dbinit\ninternalFiles.service = service",
			"dbinit.json", "{\"id\":\"" + id + "\"}", "service.json", service);
	}

	/// <summary>The first scene: the RenderPlayer object with its helpers, and the error screen.</summary>
	RenderPlayer Player(RenderPlayerMode mode = RenderPlayerMode.Unset, Action<RenderPlayer> setup = null)
	{
		// Created inactive; the player reaches it through bundleLoadFailedDisplay, and errorScreen
		// keeps it for the assertions.
		var screen = Scene.Inactive("BundleLoadFailed");
		errorScreen = screen.AddComponent<RenderPlayerBundleLoadFailed>();
		var go = Scene.Inactive("RenderPlayer");
		go.AddComponent<Camera>();
		go.AddComponent<kDownloadManager>();
		go.AddComponent<RenderPlayerDevGUI>();
		go.AddComponent<RenderPlayerOfflineBundleManager>();
		go.AddComponent<RenderPlayerLoadingProgress>();
		go.AddComponent<RenderPlayerProjectFilter>();
		go.AddComponent<RenderPlayerAssetBundleLoader>();
		var player = go.AddComponent<RenderPlayer>();
		player.playerMode = mode;
		player.externalCommunication = go.AddComponent<RenderPlayerExternalCommunication>();
		player.internalDataService = go.AddComponent<InternalData>();
		// The built-in service JSON names the Default skin and the font sizes 100 and 125, and
		// defines a Flat skin that the settings test switches to.
		player.internalDataService.internalFiles.service = new TextAsset("{\"settings\":{\"skin\":\"Default\",\"fontSizes\":[100,125]},\"skins\":{\"Default\":{},\"Flat\":{}}}");
		player.serviceJson = player.internalDataService.internalFiles.service;
		player.bundleLoadFailedDisplay = errorScreen;
		// The phone app test appends its canvas to this list through setup.
		player.keepTheseObjects = new[] { go, screen };
		// setup runs while the object is still inactive, so its changes are in place before the
		// components wake on SetActive(true).
		setup?.Invoke(player);
		go.SetActive(true);
		// One frame lets the player's start-up run before the test sends it anything.
		Engine.Frame();
		return player;
	}

	/// <summary>
	/// extra must begin with a comma: StartJson("u", ",\"ns\":true") gives
	/// {"bundleUrl":"u","ns":true}.
	/// </summary>
	static string StartJson(string bundleUrl, string extra = "") { return "{\"bundleUrl\":\"" + bundleUrl + "\"" + extra + "}"; }

	/// <summary>Runs frames (waiting for the network between them) until the condition holds.</summary>
	static void RunUntil(Func<bool> done, int frames = 400)
	{
		// Gives up after frames frames even if done never holds, leaving the test's assertions to
		// fail; the 2 ms sleep gives the server threads time to answer between frames.
		for (int i = 0; i < frames && !done(); i++)
		{
			Engine.Frame();
			Thread.Sleep(2);
		}
	}

	void Open(RenderPlayer player, string json)
	{
		// Cleared first, so the wait sees this scene's start and not the flag left by the previous
		// scene.
		kGlobals.sceneStarted = false;
		player.gameObject.SendMessage("RunAsValdatroApp", json);
		// Ends once the scene has started with no load left, or the error screen is up; the two
		// extra frames let the result be drawn.
		RunUntil(() => (kGlobals.sceneStarted && !player.loadingInProgress) || errorScreen.shown);
		Engine.Frame(2);
	}

	[Fact]
	public void AHijackedPlayerShowsNoQuizButtonAndRunsNoQuizAtTheStart()
	{
		// A scene with a quiz logic under a control, so the test can check that the quiz does not
		// start.
		ExternalScene("demo/plain/castle", "castle", ServicePrefab + "[Quiz]\nLogicQuiz\nLogicControl\n");
		// dbinit turns exercises on and adds a visible quiz control button, which the hijacked
		// player must still hide.
		Write("demo/plain/castle/dbinit", "{\"id\":\"castle\",\"settings\":{\"exercise\":true},\"controlButtons\":{\"quiz\":{\"type\":\"button\",\"style\":\"quizgame\",\"order\":1,\"visible\":true,\"toggle\":false}}}");
		Write("demo/plain/castle/lang/en.json", "{\"controlButtons\":{\"quiz\":\"Quiz\"}}");
		// The scene comes from a file URL, which the site lock treats as no host of the product;
		// the player is marked hijacked.
		Open(Player(RenderPlayerMode.TelriLia_Windows), StartJson(Url("demo/plain/castle")));
		Engine.Frame(30);

		Assert.True(k.siteLock.hijacked);
		Assert.False(k.controlButtons.GetButton("quiz").visible);
		Assert.DoesNotContain(Engine.Drawn, d => d.text == "Quiz");
		Assert.False(UnityEngine.Object.FindObjectOfType<LogicQuiz>().isActive);
	}

	[Theory]
	[InlineData(RenderPlayerMode.Unset, true)]
	[InlineData(RenderPlayerMode.TelriLia_Windows, false)]
	public void TheDevelopmentMenuIsDrawnOnlyInTheDevelopmentMode(RenderPlayerMode mode, bool drawn)
	{
		// The project list read by the development menu; its "demo" category is the button the
		// test looks for.
		PlayerPrefs.SetString("RenderPlayerProjectList", "{\"demo\":[\"castle\"]}");
		Player(mode, p => p.useGUIServerLoader = true);
		Engine.Frame();
		Assert.Equal(drawn, Engine.Drawn.Any(d => d.kind == "Button" && d.text == "demo"));
	}

	[Fact]
	public void OpensTheSceneOfTheStartUpJsonAndStartsItsService()
	{
		ExternalScene("demo/plain/castle", "castle", languages: "en,de");
		// A version file beside the bundle folder; its version and mainAssetVersion are read back
		// below as 3 and "1.2".
		Write("demo/plain/castle/Bundles/Android/Main/castle.unity3d.txt", "version: 3\ncrc: 0\nmainAssetVersion: 1.2");
		var server = Serve();
		// Neither the start-up JSON nor the player's service JSON names a skin: the default one is taken.
		var player = Player(RenderPlayerMode.GalvoDex_Windows, p => p.serviceJson = new TextAsset("{\"settings\":{\"fontSizes\":[100,125]}}"));
		// The URL names index.html, yet the history at the end holds the scene folder's URL; the
		// globals choose German, giving the intro title "castle de".
		Open(player, StartJson(server.Url("demo/plain/castle/index.html"), ",\"ns\":true,\"sceneState\":\"\",\"globals\":{\"language\":\"de\",\"baseUrl\":\"" + server.Url() + "\"}"));

		Assert.True(kGlobals.sceneStarted);
		Assert.True(player.IsProjectRun());
		Assert.NotNull(GameObject.Find("castle(Clone)"));
		Assert.Equal("castle", k.data.GetSceneId());
		Assert.Equal(DataAccessMode.External, k.dataSource.accessMode);
		Assert.Equal(server.Url(), k.dataSource.GetBaseUrl());
		// The API's init request found nothing on this server.
		Assert.False(player.HasGalvodex());
		Assert.Equal("castle de", kData.language.dataXML.children[0].attributes["cim"]);
		// The second segment of demo/plain/castle.
		Assert.Equal("plain", player.GetCurrent3DSubCategory());
		Assert.Equal(new[] { server.Url("demo/plain/castle") }, player.bundleUrlHistory);
		// The main bundle came with its version file, and is kept for offline use under that version.
		Assert.Equal("1.2", player.GetBundleMainAssetVersion("castle"));
		Assert.Equal(3, RenderPlayer.offlineBundleManager.GetOfflineBundleStruct("castle").bundleInfo.version);
		// The site lock was consulted: a scene from no host of the product marks the player hijacked.
		Assert.True(k.siteLock.hijacked);
		// The page is told through an external call that the bundle runs.
		Assert.Contains("OnUnityMessage({\"OnBundleRun\":{\"run\":\"true\"}})", Engine.ExternalCalls);
		Assert.DoesNotContain(Engine.ExternalCalls, c => c.Contains("GetSavedState"));
		Assert.False(RenderPlayer.loadingProgress.visible);
		Assert.DoesNotContain(Engine.Log, l => l.type == LogType.Error || l.type == LogType.Exception);
	}

	[Fact]
	public void RelatedScenesOpenAfterTheLoaderFadesAndTheHistoryMoves()
	{
		// NavigationPrefab gives each scene the loader camera and loader that a move between
		// scenes goes through.
		ExternalScene("demo/plain/castle", "castle", NavigationPrefab);
		ExternalScene("demo/plain/tower", "tower", NavigationPrefab);
		ExternalScene("demo/plain/hall", "hall", NavigationPrefab);
		var player = Player(RenderPlayerMode.TelriLia_Windows);
		Open(player, StartJson(Url("demo/plain/castle"), ",\"globals\":{\"baseUrl\":\"" + Url() + "\"}"));
		Assert.Equal("castle", k.data.GetSceneId());

		// A related entry: the loader of the scene fades out first, then the other scene opens.
		kGlobals.sceneStarted = false;
		// Only a category and an id are sent; the player builds the tower's URL from the baseUrl
		// given in the start-up JSON.
		k.events.SendEvent("OnExecuteRelated", new object[] { new RelatedStruct { category = "demo/plain", id = "tower" } });
		// The transition to the loader camera starts at once, before any of the tower scene loads.
		Assert.Equal("LoaderCamera", k.cameraManager.GetCurrentTransition().toCamera.name);
		RunUntil(() => kGlobals.sceneStarted && !player.loadingInProgress);
		Assert.Equal("tower", k.data.GetSceneId());
		Assert.Null(GameObject.Find("castle(Clone)"));
		Assert.Equal(new[] { Url("demo/plain/castle"), Url("demo/plain/tower") }, player.bundleUrlHistory);

		// The tool bar shows Back and Forward once the scene is ready: Back goes back.
		Engine.Frame(6);
		// Clicking the centre of Back's rect is how a user would press it.
		var back = k.toolButtons.GetButton("Back");
		Assert.Contains(Engine.Drawn, d => d.rect == back.rect);
		kGlobals.sceneStarted = false;
		Engine.Click(back.rect.center.x, back.rect.center.y);
		RunUntil(() => kGlobals.sceneStarted && !player.loadingInProgress);
		Assert.Equal("castle", k.data.GetSceneId());
		// Going back moves the position in the history without shortening it: both entries stay.
		Assert.Equal(2, player.bundleUrlHistory.Length);

		kGlobals.sceneStarted = false;
		player.LoadNextBundle();
		RunUntil(() => kGlobals.sceneStarted && !player.loadingInProgress);
		Assert.Equal("tower", k.data.GetSceneId());

		// Another scene opened after going back replaces the scenes ahead in the history.
		kGlobals.sceneStarted = false;
		player.LoadPreviousBundle();
		RunUntil(() => kGlobals.sceneStarted && !player.loadingInProgress);
		kGlobals.sceneStarted = false;
		// The URL, the scene id and an empty third entry.
		player.LoadBundle(new object[] { Url("demo/plain/hall"), "hall", "" });
		RunUntil(() => kGlobals.sceneStarted && !player.loadingInProgress);
		Assert.Equal("hall", k.data.GetSceneId());
		// Opening hall from castle dropped tower, which was ahead of castle in the history.
		Assert.Equal(new[] { Url("demo/plain/castle"), Url("demo/plain/hall") }, player.bundleUrlHistory);
		Assert.DoesNotContain(Engine.Log, l => l.type == LogType.Error || l.type == LogType.Exception);
	}

	[Fact]
	public void WithoutDbinitTheBundlesCarryTheDataAndALanguageChangeLoadsItsNarration()
	{
		// Hungarian lists German as its alternate narration language.
		InternalScene("demo/plain/castle", "castle", "{\"languages\":[{\"id\":\"en\"},{\"id\":\"hu\"}],\"alternateNarrationLanguages\":{\"hu\":[\"de\"]}}");
		foreach (string language in new[] { "en", "de" })
			Bundle("demo/plain/castle", "LangNarr", "castle_langnarr_" + language, "InternalData\ninternalFiles.languageTexts = narration_" + language, "narration_" + language + ".json", "{}");
		var player = Player();
		Open(player, StartJson(Url("demo/plain/castle")));

		// The internal data mode: dbinit, the service and the language texts come from the bundles.
		Assert.Equal(DataAccessMode.Internal, k.dataSource.accessMode);
		Assert.Equal("castle", k.data.GetSceneId());
		Assert.Equal("Hello", kData.language.dataXML.children[0].attributes["cim"]);
		// Only the loaded texts whose names start with "narration" count, so the scene's own
		// language texts do not.
		Func<string[]> narrations = () => k.dataSource.internalFiles.languageTexts.Select(t => t.name).Where(n => n.StartsWith("narration")).ToArray();
		RunUntil(() => narrations().Length == 1);
		Assert.Equal(new[] { "narration_en" }, narrations());

		// Hungarian has no narration of its own: the alternate language's is loaded.
		kGlobals.languageId = "hu";
		RunUntil(() => narrations().Length == 2);
		Assert.Equal(new[] { "narration_en", "narration_de" }, narrations());
		Assert.DoesNotContain(Engine.Log, l => l.type == LogType.Error || l.type == LogType.Exception);
	}

	[Fact]
	public void RefusedAndMissingScenesShowTheirErrorAndAProxyFromThePreferencesReloads()
	{
		ExternalScene("demo/plain/castle", "castle");
		var server = Serve();
		// Read by the answer closure at each request, so every retry can get a different status.
		int status = 404;
		// Direct requests (path targets) get the current status; a request through the server as a
		// proxy carries a full URL, gets null and is served from the folder.
		server.answer = target => target.StartsWith("/") ? status : (object)null;
		var player = Player(RenderPlayerMode.TelriLia_Windows);
		Open(player, StartJson(server.Url("demo/plain/castle"), ",\"ns\":true"));
		Assert.Equal("errorNotFound", errorScreen.errorId);
		Assert.Contains(Engine.Drawn, d => d.text == "The scene was not found.");
		Assert.False(player.IsProjectRun());

		// The Retry button of the error screen loads the scene again.
		Func<string, bool> retry = expected =>
		{
			// The error screen's Retry button sits at this screen point.
			Engine.Click(512, 427);
			// Waits for the error screen to hide as the reload starts, then to come back with the
			// new error.
			RunUntil(() => errorScreen.gameObject.activeSelf == false);
			RunUntil(() => errorScreen.gameObject.activeSelf);
			Engine.Frame();
			return errorScreen.errorId == expected && Engine.Drawn.Any(d => d.text == errorScreen.GetText(expected));
		};
		status = 403;
		Assert.True(retry("errorForbidden"));
		Assert.Contains(Engine.Drawn, d => d.text == "You have no access to this scene.");
		status = 407;
		Assert.True(retry("errorProxyAuthenticationRequired"));

		// With a proxy in the preferences, a proxy demand loads the scene again through that proxy.
		PlayerPrefs.SetString(kConstants.PLAYERPREFS_PROXY_SERVER, kConverter.EncodeBase64("localhost:" + server.Port));
		PlayerPrefs.SetString(kConstants.PLAYERPREFS_PROXY_USERNAME, kConverter.EncodeBase64("reader"));
		PlayerPrefs.SetString(kConstants.PLAYERPREFS_PROXY_PASSWORD, kConverter.EncodeBase64("secret"));
		// This Retry answers the proxy demand with the stored proxy, so requests now come as full
		// URLs and are served.
		Engine.Click(512, 427);
		RunUntil(() => kGlobals.sceneStarted);
		Assert.True(player.IsProjectRun());
		Assert.Equal("castle", k.data.GetSceneId());
		// A target that is a whole URL shows the dbinit request went through the proxy.
		Assert.Contains(server.targets, t => t == server.Url("demo/plain/castle/dbinit"));
	}

	[Fact]
	public void EscapeCancelsTheLoadingAndQuittingTellsThePage()
	{
		ExternalScene("demo/plain/castle", "castle");
		var server = Serve();
		var slowBundle = new ManualResetEventSlim();
		// Main bundle requests are held on the server thread for up to 5 s, so the load is still
		// running when Escape arrives.
		server.answer = target => { if (target.Contains("/Main/")) slowBundle.Wait(5000); return null; };
		var player = Player();
		player.gameObject.SendMessage("RunAsValdatroApp", StartJson(server.Url("demo/plain/castle"), ",\"ns\":true"));
		// Once the Main bundle is requested, the load is under way.
		RunUntil(() => server.targets.Any(t => t.Contains("/Main/")));
		Assert.True(player.loadingInProgress);

		Engine.Key(KeyCode.Escape);
		Engine.Frame(2);
		// Frees the held server thread after the cancel, so it does not hold the test for the
		// whole timeout.
		slowBundle.Set();
		Assert.False(player.loadingInProgress);
		// The last external call tells the page that loading stopped.
		Assert.Equal("OnUnityMessage({\"OnBundleLoading\":{\"loading\":\"false\"}})", Engine.ExternalCalls.Last());
		Assert.True(Engine.QuitRequested);

		// The engine's quit: the page is told that the player exits.
		player.gameObject.SendMessage("OnApplicationQuit");
		Assert.Contains("OnUnityMessage({\"OnUnityExit\":{}})", Engine.ExternalCalls);
	}

	[Fact]
	public void OnThePhoneAppQuittingAScenePageOpenedQuitsAndOneOpenedFromTheAppGoesBackToIt()
	{
		ExternalScene("demo/plain/castle", "castle");
		var canvas = Scene.Inactive("galvoDexFreeViewCanvas");
		var app = canvas.AddComponent<GalvoDexFreeViewManager>();
		// The app canvas is added to the kept objects so it lives on through the scene changes of
		// this test.
		var player = Player(RenderPlayerMode.GalvoDex_Android, p => { p.galvoDexFreeViewCanvas = app; p.keepTheseObjects = p.keepTheseObjects.Concat(new[] { canvas }).ToArray(); });
		canvas.SetActive(true);
		string json = StartJson(Url("demo/plain/castle"));
		// Sends the quit event and reports whether the scene instance is gone.
		Func<ApplicationQuitEvent, bool> quit = @event =>
		{
			k.events.SendEvent("OnExternalApplicationQuit", new object[] { @event });
			Engine.Frame(2);
			return GameObject.Find("castle(Clone)") == null;
		};

		// Opened from the app: the exit button leaves the scene for the app.
		player.RunAsValdatroApp(json);
		RunUntil(() => kGlobals.sceneStarted);
		// The app's canvas hides while the scene plays.
		Assert.False(canvas.activeSelf);
		Assert.True(quit(ApplicationQuitEvent.ToolBarExitButton));
		Assert.True(canvas.activeSelf);
		// Back in the app, the screen turns to portrait and the process keeps running.
		Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
		Assert.False(Engine.QuitRequested);

		// Opened by the page: the page hears when the player loses focus; the exit button leaves it to the
		// quit dialog, Escape quits.
		Open(player, json);
		Assert.NotNull(GameObject.Find("castle(Clone)"));
		// Marks the player as opened by the page; the focus loss below is then reported to the
		// page.
		kGlobals.telrilia = true;
		player.gameObject.SendMessage("OnApplicationFocus", false);
		Assert.Equal("OnUnityMessage({\"OnActivate\":{\"activate\":\"false\"}})", Engine.ExternalCalls.Last());
		// From the page, the exit button leaves the scene in place; Escape keeps it too, but asks
		// the engine to quit.
		Assert.False(quit(ApplicationQuitEvent.ToolBarExitButton));
		Assert.False(quit(ApplicationQuitEvent.EscapeKeyCode));
		Assert.True(Engine.QuitRequested);

		// Back to the app from the scene: the app's language is set up first.
		player.StartCoroutine(player.OnQuitToApp(new object[0]));
		Engine.Frame(3);
		Assert.Null(GameObject.Find("castle(Clone)"));
		// The app's canvas comes back and is set up again.
		Assert.True(canvas.activeSelf && app.initialized);
	}

	[Fact]
	public void AContainerBundleOfTheSceneIsLoadedAndInstantiated()
	{
		InternalScene("demo/plain/castle", "castle", "{\"languages\":[{\"id\":\"en\"}]}");
		// An Assets bundle whose prefab has a child Flag with a BoxCollider, checked after
		// instantiation.
		Bundle("demo/plain/castle", "Assets", "castle_asset", "Flag/BoxCollider\n");
		// An English narration bundle, the scene's language, for the narration container below.
		Bundle("demo/plain/castle", "LangNarr", "castle_langnarr_en", "InternalData\n");
		var player = Player();
		Open(player, StartJson(Url("demo/plain/castle")));
		Func<AssetBundleType, AssetBundleContainer> load = type =>
		{
			var container = new AssetBundleContainer("castle", type, true, true, false);
			RenderPlayer.assetBundleLoader.StartCoroutine(RenderPlayer.assetBundleLoader.LoadRenderPlayerBundle(container));
			RunUntil(() => container.isDone);
			return container;
		};

		var asset = load(AssetBundleType.ProjectAsset);
		Assert.False(asset.loadFailed);
		// The container's URL is derived from the scene's folder, the bundle kind's directory and
		// the name castle_asset.
		Assert.Equal(Url("demo/plain/castle/Bundles/Android/Assets/castle_asset.unity3d"), asset.bundleUrl);
		Assert.Equal("castle_asset(Clone)", asset.bundleInstance.name);
		Assert.NotNull(asset.bundleInstance.transform.Find("Flag").GetComponent<BoxCollider>());
		// A narration container takes the bundle of the scene's language.
		var narration = load(AssetBundleType.ProjectBundleNarr);
		Assert.False(narration.loadFailed);
		Assert.Equal("castle_langnarr_en(Clone)", narration.bundleInstance.name);
	}

	class VisibilityListener : MonoBehaviour
	{
		public int updates;
		public void OnVisibilityUpdate() { updates++; }
	}

	[Fact]
	public void MenuVisibilityListsReachTheMenuDataAndAreAnnounced()
	{
		Scene.Service();
		var server = Serve();
		// Keyed by the request's query: the main categories, MOZ's subcategories, and MOZ/tool's
		// projects.
		var lists = new Dictionary<string, string> { { "main=&sub=", "MOZ\nBIO\n" }, { "main=MOZ&sub=", "tool\r\n" }, { "main=MOZ&sub=tool", "castle\n" } };
		// Only proxy requests for the lists host with a known query get a list; every other
		// request gets 404.
		server.answer = target => target.StartsWith("http://menu-lists.example/list.php?") && lists.ContainsKey(target.Split('?')[1]) ? lists[target.Split('?')[1]] : (object)404;
		// The lists' server is reached through a proxy of this machine, which answers for it.
		k.downloadManager.SetProxySettings("localhost:" + server.Port, "", "");

		var menu = Scene.Inactive("menu");
		var data = menu.AddComponent<RenderPlayerMenuDataManager>();
		var access = menu.AddComponent<RenderPlayerMenuAccessManager>();
		var listener = menu.AddComponent<VisibilityListener>();
		menu.SetActive(true);
		// Two updates in a row; the listener below sees a single announcement for both.
		access.UpdateVisibility("MOZ");
		access.UpdateVisibility("MOZ", "tool");
		RunUntil(() => listener.updates > 0);
		Assert.Equal(1, listener.updates);
		// Each list ends with an empty entry from the text's trailing newline; "tool\r\n" still
		// gives "tool", without the carriage return.
		Assert.Equal(new[] { "MOZ", "BIO", "" }, data.mainCategories);
		Assert.Equal(new[] { "tool", "" }, data.subCategories["MOZ"]);
		Assert.Equal(new[] { "castle", "" }, data.projects["MOZ/tool"]);
	}

	[Fact]
	public void SceneSettingsAreWrittenToJsonAndAppliedInTheNextScene()
	{
		ExternalScene("demo/plain/castle", "castle");
		// The tower's prefab has a Door and a state container that names the state "opened".
		ExternalScene("demo/plain/tower", "tower", ServicePrefab + "[Door]\n[States]\nSceneStateContainer\nserializedData.states = opened\n");
		// The "opened" state places the Door at (0, 2, 0) inside the tower instance.
		Write("demo/plain/tower/Bundles/Android/Main/tower.unity3d/opened.json", "{\"objects\":{\"tower(Clone)/Door\":{\"position\":[0,2,0]}}}");
		var player = Player();
		// The page sends volume in tenths (4 gives 0.4), navigatorAlign 0 for the left side,
		// guiscale as a percentage (150 gives 1.5), and button_titles false, which turns the texts
		// off.
		Open(player, StartJson(Url("demo/plain/castle"), ",\"globals\":{\"volume\":4,\"fontSize\":125,\"navigatorAlign\":0,\"skin\":\"Flat\",\"guiscale\":150},\"locals\":{\"button_titles\":false,\"contrast\":0.4}"));
		Assert.Equal(0.4f, kGlobals.volume, 3);
		Assert.Equal(125f, kGlobals.fontSize);
		Assert.Equal(JoystickHorizontalAlign.Left, kGlobals.joystickAlign);
		// The page's button titles off turn the labels off; its contrast and GUI scale are taken.
		Assert.False(kGlobals.texts);
		Assert.False(k.toolButtons.GetButton("Texts").state);
		Assert.Equal(0.4f, kGlobals.contrast, 3);
		Assert.Equal(1.5f, kGlobals.skinSize);

		// Volume 0.8 goes into the JSON as 8, the same tenths the page sends.
		k.control.SetVolume(0.8f);
		var json = k.jsonDataConverter.ParseServiceStateIntoTelriLiaJson(kData.service, kData.dbinit, false, false);
		Assert.Equal(8, (int)json["globals"]["volume"]);
		Assert.Equal(125, (int)json["globals"]["fontSize"]);
		Assert.Equal(0, (int)json["globals"]["navigatorAlign"]);
		Assert.Equal("Flat", (string)json["globals"]["skin"]);
		Assert.Equal("en", (string)json["globals"]["language"]);

		// The next scene starts with these settings, and its start button's named state is applied.
		kGlobals.volume = 1f;
		kGlobals.fontSize = 100f;
		kGlobals.joystickAlign = JoystickHorizontalAlign.Right;
		// "start button;state": the tower's dbinit gets startButton "intro", and its "opened"
		// state is applied.
		json["locals"]["initButton"] = "intro;opened";
		string text = json.ToJson();
		// The JSON's outer braces are cut off so its members follow bundleUrl in the start-up
		// JSON.
		Open(player, StartJson(Url("demo/plain/tower"), "," + text.Substring(1, text.Length - 2)));
		Assert.Equal("tower", k.data.GetSceneId());
		Assert.Equal(0.8f, kGlobals.volume, 3);
		Assert.Equal(125f, kGlobals.fontSize);
		Assert.Equal(JoystickHorizontalAlign.Left, kGlobals.joystickAlign);
		Assert.Equal("intro", (string)kData.dbinit["settings"]["startButton"]);
		Assert.Equal(new Vector3(0, 2, 0), GameObject.Find("tower(Clone)/Door").transform.localPosition);
	}

	[Fact]
	public void AContainerBundleLoadsOnlyWhenItsVersionFileNamesItsCrc()
	{
		ExternalScene("demo/plain/castle", "castle");
		string bundle = "demo/plain/castle/Bundles/Android/Assets/castle_asset.unity3d";
		// A CRC above 2^31 must pass as well: the prefab gets comment lines until the bundle's CRC is one.
		uint crc = 0;
		for (int i = 0; crc < 0x80000000u; i++)
		{
			Bundle("demo/plain/castle", "Assets", "castle_asset", "# " + i + "\nBoxCollider\n");
			crc = Caching.Crc32(new WWW(Url(bundle)).bytes);
		}
		var player = Player();
		Open(player, StartJson(Url("demo/plain/castle")));
		Func<uint, AssetBundleContainer> load = versionCrc =>
		{
			// Rewritten before every load, so each container reads the CRC given for it.
			Write(bundle + ".txt", "version: 2\ncrc: " + versionCrc);
			var container = new AssetBundleContainer("castle", AssetBundleType.ProjectAsset, false, true, false);
			RenderPlayer.assetBundleLoader.StartCoroutine(RenderPlayer.assetBundleLoader.LoadRenderPlayerBundle(container));
			RunUntil(() => container.isDone);
			return container;
		};

		// Flipping the lowest bit gives a CRC that differs from the bundle's, so the load must be
		// refused.
		var refused = load(crc ^ 1);
		Assert.True(refused.loadFailed);
		Assert.Null(refused.bundleInstance);
		var loaded = load(crc);
		Assert.False(loaded.loadFailed);
		Assert.Equal(2, loaded.bundleInfo.version);
		Assert.NotNull(loaded.bundleInstance.GetComponent<BoxCollider>());
	}

	[Fact]
	public void AStartUpJsonThatCannotBeReadShowsTheUnknownErrorAndASecondOneWaitsForNoLoad()
	{
		ExternalScene("demo/plain/castle", "castle");
		var player = Player(RenderPlayerMode.TelriLia_Windows);
		// A cut-off JSON that cannot be parsed; it gives the unknown error.
		Open(player, "{\"bundleUrl\":");
		Assert.Equal("errorUnknown", errorScreen.errorId);
		Assert.Contains(Engine.Drawn, d => d.text == "The scene could not be opened.");

		// While a scene loads, another start-up JSON is ignored.
		var server = Serve();
		var slowDbinit = new ManualResetEventSlim();
		// The dbinit request is held on the server for up to 5 s, keeping the first load in
		// progress.
		server.answer = target => { if (target.EndsWith("/dbinit")) slowDbinit.Wait(5000); return null; };
		player.RunAsValdatroApp(StartJson(server.Url("demo/plain/castle"), ",\"ns\":true"));
		RunUntil(() => server.targets.Count > 0);
		// Sent while the first load waits for dbinit; it is ignored, so only the first URL reaches
		// the history.
		player.RunAsValdatroApp(StartJson(Url("demo/plain/castle")));
		Engine.Frame(5);
		Assert.Null(GameObject.Find("castle(Clone)"));
		// Freed only after the check that nothing loaded, so the first load finishes alone.
		slowDbinit.Set();
		RunUntil(() => kGlobals.sceneStarted);
		Assert.Equal(new[] { server.Url("demo/plain/castle") }, player.bundleUrlHistory);
	}

	[Fact]
	public void EmbeddedInThePageWebLinksStayClosedAndTheFocusIsTold()
	{
		ExternalScene("demo/plain/castle", "castle");
		// A scene with one web link; embedded in the page, opening it opens no URL.
		Write("demo/plain/castle/dbinit", "{\"id\":\"castle\",\"links\":{\"wiki\":[{\"type\":\"WebPage\",\"url\":\"https://encyclopedia.example.org\"}]}}");
		var player = Player(RenderPlayerMode.TelriLia_Windows);
		Open(player, StartJson(Url("demo/plain/castle")));
		k.links.OpenLink("wiki");
		Assert.Empty(Engine.OpenedUrls);
		player.gameObject.SendMessage("OnApplicationFocus", false);
		Assert.Equal("OnUnityMessage({\"OnActivate\":{\"activate\":\"false\"}})", Engine.ExternalCalls.Last());
	}

	[Fact]
	public void ASceneWhoseLanguageFileIsMissingShowsTheErrorScreen()
	{
		ExternalScene("demo/plain/castle", "castle");
		// With en.xml gone, its request gets 404 and the load ends on the not-found error.
		File.Delete(Path.Combine(root, "demo/plain/castle/lang/en.xml"));
		var server = Serve();
		var player = Player(RenderPlayerMode.TelriLia_Windows);
		Open(player, StartJson(server.Url("demo/plain/castle"), ",\"ns\":true"));
		Assert.Equal("errorNotFound", errorScreen.errorId);
		Assert.Contains(Engine.Drawn, d => d.text == "The scene was not found.");
		Assert.Null(GameObject.Find("castle(Clone)"));
		QuizScene.NoErrors();
	}

	[Fact]
	public void ASceneStateSavedForThePageIsRestoredWhenThePageSendsItBack()
	{
		ExternalScene("demo/plain/tower", "tower", ServicePrefab + "[Door]\n");
		Write("demo/plain/tower/dbinit", "{\"id\":\"tower\",\"settings\":{}}");
		var player = Player();
		Open(player, StartJson(Url("demo/plain/tower")));
		GameObject.Find("tower(Clone)/Door").transform.localPosition = new Vector3(3, 0, 0);
		// The state goes into the JSON for the page.
		string saved = (string)k.jsonDataConverter.ParseServiceStateIntoTelriLiaJson(kData.service, kData.dbinit, false, true)["locals"]["sceneState"];

		// The saved state is sent back with the same scene; the Door's moved position must come
		// back with it.
		Open(player, StartJson(Url("demo/plain/tower"), ",\"locals\":{\"sceneState\":\"" + saved + "\"}"));
		Assert.Equal(new Vector3(3, 0, 0), GameObject.Find("tower(Clone)/Door").transform.localPosition);
	}
}
