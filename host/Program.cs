// The start: does the engine's part for the first scene (the RenderPlayer object), sends the player the
// start-up JSON of a scene folder as an embedding page would, runs frames until the scene's service is
// ready, and prints the log and what GUI drew. The base URL (first argument) is the folder or server of
// this machine that holds the scenes; by default the folder shipped beside the program.
using System;
using System.IO;
using System.Threading;
using StandIn;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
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
		go.SetActive(true);
		Engine.Frame();

		player.RunAsValdatroApp("{\"bundleUrl\":\"" + baseUrl + "/demo/castle\",\"ns\":true,\"globals\":{\"language\":\"en\",\"baseUrl\":\"" + baseUrl + "\"}}");
		for (int i = 0; i < 300 && !kGlobals.sceneStarted && !error.shown; i++)
		{
			Engine.Frame();
			Thread.Sleep(10);
		}
		Engine.Frame();

		Console.WriteLine(kGlobals.sceneStarted ? "Scene '" + k.data.GetSceneId() + "' is ready." : "The scene did not start.");
		Console.WriteLine("Log:");
		foreach (var entry in Engine.Log) Console.WriteLine("  " + entry);
		Console.WriteLine("GUI drew:");
		foreach (var item in Engine.Drawn) Console.WriteLine("  " + item);
	}
}
