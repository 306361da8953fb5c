using System;
using UnityEngine;

/// <summary>
/// The player's side of the talk with the embedding page: JSON messages go to the page's function
/// (Application.ExternalCall) while the component is enabled, among them the changes of the bundle's
/// loading and running state. It also notes whether the player was opened from outside (the page's
/// RunAsValdatroApp / LoadBundleFromTelriLia message).
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/RenderPlayer/External Communication")]
public class RenderPlayerExternalCommunication : MonoBehaviour
{
	public string externalFunctionName = "OnUnityMessage";

	[NonSerialized] public bool bundleRun = false;
	[NonSerialized] public bool bundleIsLoading = false;
	[NonSerialized] public bool externalOpening = false;
	[NonSerialized] public string developmentBundleBaseUrl = string.Empty;

	/// <summary>Message of k.events (and of the player): params[0] is the JSON text for the page.</summary>
	public virtual void OnSendJsonMsgToTelriLia(object[] _params)
	{
		if (_params != null && _params.Length > 0 && _params[0] is string) SendJsonMsg((string)_params[0]);
	}

	public virtual void SendJsonMsg(string json)
	{
		if (enabled) Application.ExternalCall(externalFunctionName, json);
	}

	public virtual void SetBundleRun(bool run)
	{
		if (run != bundleRun) SendJsonMsg("{\"OnBundleRun\":{\"run\":\"" + run.ToString().ToLower() + "\"}}");
		bundleRun = run;
	}

	public virtual void SetBundleIsLoading(bool loading)
	{
		if (loading != bundleIsLoading) SendJsonMsg("{\"OnBundleLoading\":{\"loading\":\"" + loading.ToString().ToLower() + "\"}}");
		bundleIsLoading = loading;
	}

	public virtual void SetDevelopmentBundleBaseUrl(string url)
	{
		developmentBundleBaseUrl = url;
	}

	/// <summary>The page sent the start-up JSON (the same message reaches the RenderPlayer on this object).</summary>
	public virtual void RunAsValdatroApp(string json)
	{
		externalOpening = true;
	}

	public virtual void LoadBundleFromTelriLia(string json)
	{
		externalOpening = true;
	}

	public virtual bool WasExternalOpening()
	{
		return externalOpening;
	}
}
