using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The render player: it opens scene bundles from the start-up JSON, moves between scenes, loads narration, shows errors and quits.</summary>
public class RenderPlayerTests : SceneTest, IDisposable
{
	const string ServicePrefab = "kService\nkEvents\nkDataSource\nDbInitData\nkData\nJsonDataConverter\nTelriLiaJsonInspector\nkSiteLock\n";

	readonly string root = Path.Combine(Path.GetTempPath(), "rp-test-" + Guid.NewGuid().ToString("N"));
	readonly List<IDisposable> cleanup = new List<IDisposable>();
	RenderPlayerBundleLoadFailed errorScreen;

	public RenderPlayerTests()
	{
		File.Delete(Path.Combine(Application.persistentDataPath, "offlineBundles.json"));
		Caching.CleanCache();
	}

	public void Dispose()
	{
		foreach (var item in cleanup) item.Dispose();
		new GameObject("proxy reset").AddComponent<kDownloadManager>().SetProxySettings("", "", "");
		if (Directory.Exists(root)) Directory.Delete(root, true);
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
		string folder = scene + "/Bundles/Android/" + kind + "/" + name + ".unity3d/";
		Write(folder + name + ".prefab", prefab);
		for (int i = 0; i + 1 < files.Length; i += 2) Write(folder + files[i], files[i + 1]);
	}

	/// <summary>A scene served as files: dbinit, the service and the language files, and its main bundle of that prefab.</summary>
	void ExternalScene(string scene, string id, string prefab = ServicePrefab, string languages = "en")
	{
		Write(scene + "/dbinit", "{\"id\":\"" + id + "\"}");
		Write(scene + "/service", "{\"languages\":[" + string.Join(",", languages.Split(',').Select(l => "{\"id\":\"" + l + "\"}")) + "]}");
		foreach (string language in languages.Split(','))
		{
			Write(scene + "/lang/" + language + ".xml", "<data><intro cim=\"" + id + " " + language + "\"/></data>");
			Write(scene + "/lang/" + language + ".json", "{}");
		}
		Bundle(scene, "Main", id, prefab);
	}

	/// <summary>The first scene: the RenderPlayer object with its helpers, and the error screen.</summary>
	RenderPlayer Player(RenderPlayerMode mode = RenderPlayerMode.Unset, Action<RenderPlayer> setup = null)
	{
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
		player.internalDataService.internalFiles.service = new TextAsset("{\"settings\":{\"skin\":\"Default\",\"fontSizes\":[100,125]}}");
		player.serviceJson = player.internalDataService.internalFiles.service;
		player.bundleLoadFailedDisplay = errorScreen;
		player.keepTheseObjects = new[] { go, screen };
		setup?.Invoke(player);
		go.SetActive(true);
		Engine.Frame();
		return player;
	}

	static string StartJson(string bundleUrl, string extra = "") { return "{\"bundleUrl\":\"" + bundleUrl + "\"" + extra + "}"; }

	/// <summary>Runs frames (waiting for the network between them) until the condition holds.</summary>
	static void RunUntil(Func<bool> done, int frames = 400)
	{
		for (int i = 0; i < frames && !done(); i++)
		{
			Engine.Frame();
			Thread.Sleep(2);
		}
	}

	void Open(RenderPlayer player, string json)
	{
		kGlobals.sceneStarted = false;
		player.gameObject.SendMessage("RunAsValdatroApp", json);
		RunUntil(() => (kGlobals.sceneStarted && !player.loadingInProgress) || errorScreen.shown);
		Engine.Frame(2);
	}

	[Fact]
	public void OpensTheSceneOfTheStartUpJsonAndStartsItsService()
	{
		ExternalScene("demo/plain/castle", "castle", languages: "en,de");
		var player = Player();
		Open(player, StartJson(Url("demo/plain/castle/index.html"), ",\"sceneState\":\"\",\"globals\":{\"language\":\"de\",\"baseUrl\":\"" + Url() + "\"}"));

		Assert.True(kGlobals.sceneStarted);
		Assert.True(player.IsProjectRun());
		Assert.NotNull(GameObject.Find("castle(Clone)"));
		Assert.Equal("castle", k.data.GetSceneId());
		Assert.Equal(DataAccessMode.External, k.dataSource.accessMode);
		Assert.Equal(Url(), k.dataSource.GetBaseUrl());
		Assert.Equal("castle de", kData.language.dataXML.children[0].attributes["cim"]);
		Assert.Equal("plain", player.GetCurrent3DSubCategory());
		Assert.Equal(new[] { Url("demo/plain/castle") }, player.bundleUrlHistory);
		// The site lock was consulted: a scene from no host of the product marks the player hijacked.
		Assert.True(k.siteLock.hijacked);
		Assert.Contains("OnUnityMessage({\"OnBundleRun\":{\"run\":\"true\"}})", Engine.ExternalCalls);
		Assert.DoesNotContain(Engine.ExternalCalls, c => c.Contains("GetSavedState"));
		Assert.False(RenderPlayer.loadingProgress.visible);
		Assert.DoesNotContain(Engine.Log, l => l.type == LogType.Error || l.type == LogType.Exception);
	}
}
