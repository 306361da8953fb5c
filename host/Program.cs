// The start: does the engine's part for the first scene (the RenderPlayer object), sends the player the
// start-up JSON of a scene folder as an embedding page would, runs frames until the scene's service is
// ready, and prints the log and what GUI drew. The base URL (first argument) is the folder or server of
// this machine that holds the scenes; by default the folder shipped beside the program.
// With "--app" it is the phone app's first scene instead: the player in the app's mode, no start-up JSON;
// frames run until the app's canvas is shown, then the log, what GUI drew and the canvas's shown objects print.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using StandIn;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		bool appMode = args.Length > 0 && args[0] == "--app";
		if (appMode) args = args.Skip(1).ToArray();
		string baseUrl = args.Length > 0 ? args[0].TrimEnd('/') : "file://" + Path.Combine(AppContext.BaseDirectory, "scene").Replace('\\', '/');
		Engine.EchoLog = false;
		Engine.Reset();

		var errorScreen = new GameObject("BundleLoadFailed");
		errorScreen.SetActive(false);
		var error = errorScreen.AddComponent<RenderPlayerBundleLoadFailed>();

		var go = new GameObject("RenderPlayer");
		go.SetActive(false);
		go.AddComponent<Camera>();
		go.AddComponent<kDownloadManager>();
		var devGUI = go.AddComponent<RenderPlayerDevGUI>();
		devGUI.developmentBundleBaseUrlReleaseMode = baseUrl;
		devGUI.localServerBundleBaseUrl = baseUrl + "/";
		go.AddComponent<RenderPlayerOfflineBundleManager>();
		go.AddComponent<RenderPlayerLoadingProgress>();
		go.AddComponent<RenderPlayerProjectFilter>();
		var player = go.AddComponent<RenderPlayer>();
		player.externalCommunication = go.AddComponent<RenderPlayerExternalCommunication>();
		player.internalDataService = go.AddComponent<InternalData>();
		player.internalDataService.internalFiles.service = new TextAsset("{\"settings\":{\"skin\":\"Default\",\"baseUrl\":\"" + baseUrl + "\"}}") { name = "service" };
		player.serviceJson = player.internalDataService.internalFiles.service;
		player.bundleLoadFailedDisplay = error;
		player.keepTheseObjects = new[] { go, errorScreen };
		player.debugMessages = true;
		if (appMode) player.playerMode = RenderPlayerMode.GalvoDex_Android;
		go.SetActive(true);
		Engine.Frame();
		if (appMode)
		{
			for (int i = 0; i < 300 && !(player.galvoDexFreeViewCanvas && player.galvoDexFreeViewCanvas.initialized); i++) Engine.Frame();
			Engine.Frame(10);
			var canvas = player.galvoDexFreeViewCanvas;
			Console.WriteLine(canvas && canvas.gameObject.activeInHierarchy ? "The app's canvas is shown (language '" + canvas.language + "')." : "The app's canvas was not shown.");
			Print();
			Console.WriteLine("App canvas shows:");
			if (canvas) Shown(canvas.transform, "  ");
			return;
		}

		player.RunAsValdatroApp("{\"bundleUrl\":\"" + baseUrl + "/demo/castle\",\"ns\":true,\"globals\":{\"language\":\"en\",\"baseUrl\":\"" + baseUrl + "\"}}");
		for (int i = 0; i < 300 && !kGlobals.sceneStarted && !error.shown; i++)
		{
			Engine.Frame();
			Thread.Sleep(10);
		}
		Engine.Frame();

		Console.WriteLine(kGlobals.sceneStarted ? "Scene '" + k.data.GetSceneId() + "' is ready." : "The scene did not start.");
		Print();
	}

	static void Print()
	{
		Console.WriteLine("Log:");
		foreach (var entry in Engine.Log) Console.WriteLine("  " + entry);
		Console.WriteLine("GUI drew:");
		foreach (var item in Engine.Drawn) Console.WriteLine("  " + item);
	}

	/// <summary>The canvas's objects that are switched on, with their alpha and texts.</summary>
	static void Shown(Transform t, string indent)
	{
		if (!t.gameObject.activeSelf) return;
		var text = t.GetComponent<UnityEngine.UI.Text>();
		var group = t.GetComponent<CanvasGroup>();
		Console.WriteLine(indent + t.name + (group ? " alpha " + group.alpha : "") + (text && text.text != "" ? " '" + text.text + "'" : ""));
		foreach (Transform child in t) Shown(child, indent + "  ");
	}
}
