using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The loading screen of a scene: the project's name, the phase and a progress bar. The bundle's download
/// fills the first 70%, the bundle's asset request up to 90%, the service's start the rest; then the
/// service may start (RenderPlayer.EndServiceInitDelay) and the screen goes once the scene is ready.
/// Registers itself as RenderPlayer.loadingProgress.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/RenderPlayer/Loading Progress")]
public class RenderPlayerLoadingProgress : MonoBehaviour
{
	public enum Phase { None, BundleLoading, Initialising3D, ServiceStarting }

	public string loadingText = "Loading";
	public string initialisingText = "Initialising 3D";
	public string startingText = "Starting";
	public string skinResourcePath = "RenderPlayer/Skins/";
	public float finishTime = 0.5f;
	public float readyTimeout = 30f;

	[NonSerialized] public bool visible = false;
	[NonSerialized] public Phase phase = Phase.None;
	[NonSerialized] public string title = string.Empty;
	[NonSerialized] public bool fullScreen = true;

	private GUISkin skin;
	private DownloadStruct download;
	private AssetBundleRequest request;
	private float serviceProgress = 0f;

	public virtual void Awake()
	{
		RenderPlayer.loadingProgress = this;
	}

	/// <summary>Shows the loader for the project; the first load of the player covers the whole screen.</summary>
	public virtual void CreateLoader(string skinName, string mainCategory, string subCategory, string projectId, bool firstLoad)
	{
		skin = Resources.Load(skinResourcePath + skinName, typeof(GUISkin)) as GUISkin;
		title = string.IsNullOrEmpty(mainCategory) ? projectId : mainCategory + " / " + subCategory + " / " + projectId;
		fullScreen = firstLoad;
		download = null;
		request = null;
		serviceProgress = 0f;
		phase = Phase.BundleLoading;
		visible = true;
	}

	public virtual void StartBundleLoadingPhase(DownloadStruct _download)
	{
		download = _download;
		phase = Phase.BundleLoading;
	}

	public virtual void Start3DInitialisingPhase(AssetBundleRequest _request)
	{
		request = _request;
		phase = Phase.Initialising3D;
	}

	/// <summary>The load failed: the loader goes (hideLoader) and its state is reset.</summary>
	public virtual void FailedToLoadCleanup(string bundleID, bool hideLoader)
	{
		RenderSharp.Debug.Log("Loading failed: " + bundleID);
		download = null;
		request = null;
		phase = Phase.None;
		if (hideLoader) visible = false;
	}

	/// <summary>Fills the bar, lets the service start, and hides the loader when the scene is ready (or the wait times out).</summary>
	public virtual IEnumerator FinishServiceDelayedCurrentProgress()
	{
		phase = Phase.ServiceStarting;
		for (float t = 0f; t < finishTime; t += Time.deltaTime)
		{
			serviceProgress = finishTime > 0f ? t / finishTime : 1f;
			yield return null;
		}
		serviceProgress = 1f;
		RenderPlayer.renderPlayer.EndServiceInitDelay();
		float waited = 0f;
		while (!kGlobals.sceneStarted && !kGlobals.sceneStartedWithErrors && waited < readyTimeout)
		{
			waited += Time.deltaTime;
			yield return null;
		}
		phase = Phase.None;
		visible = false;
	}

	public virtual float GetProgress()
	{
		switch (phase)
		{
			case Phase.BundleLoading: return download != null ? download.progress * 0.7f : 0f;
			case Phase.Initialising3D: return 0.7f + (request != null ? request.progress : 1f) * 0.2f;
			case Phase.ServiceStarting: return 0.9f + serviceProgress * 0.1f;
			default: return 0f;
		}
	}

	public virtual string GetPhaseText()
	{
		if (phase == Phase.Initialising3D) return initialisingText;
		if (phase == Phase.ServiceStarting) return startingText;
		return loadingText;
	}

	public virtual void OnGUI()
	{
		if (!visible) return;
		if (skin) GUI.skin = skin;
		GUI.depth = -100;
		float width = Screen.width * 0.5f;
		float left = (Screen.width - width) * 0.5f;
		float top = Screen.height * 0.5f;
		if (fullScreen) GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
		GUI.Label(new Rect(left, top - 60, width, 30), title);
		GUI.Box(new Rect(left, top, width, 20), string.Empty);
		GUI.Box(new Rect(left, top, width * GetProgress(), 20), string.Empty);
		GUI.Label(new Rect(left, top + 30, width, 30), GetPhaseText() + " " + Mathf.FloorToInt(GetProgress() * 100f) + "%");
	}
}
