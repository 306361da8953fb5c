using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// The GalvoDex access check of a scene: before a scene is opened from another one, the server is asked
/// (GET authBaseUrl + accessUrlPath + "?" + Base64 JSON of the session and the scene) whether the user may
/// open it; only an answer {"access":true} opens it, anything else shows the access error. Local URLs and
/// the development server are not checked (IsUrlExcluded).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/GalvoDex Scene Access Manager")]
public class GalvoDexSceneAccessManager : kAsset
{
	public string accessUrlPath = "/m3d/app/access";

	[System.NonSerialized] public string sessionId = string.Empty;

	private static readonly string[] localUrlPrefixes = new string[] { "file://", "jar:", "streamingassets://", "appdatapath://", "iosappgroup://" };

	public static bool IsUrlExcluded(string url)
	{
		if (string.IsNullOrEmpty(url)) return true;
		foreach (string prefix in localUrlPrefixes)
			if (url.StartsWith(prefix, System.StringComparison.OrdinalIgnoreCase)) return true;
		return RenderPlayer.devGUI && !string.IsNullOrEmpty(RenderPlayer.devGUI.developmentBundleBaseUrl) && url.StartsWith(RenderPlayer.devGUI.developmentBundleBaseUrl);
	}

	public virtual void SetSessionId(string _sessionId)
	{
		sessionId = _sessionId ?? string.Empty;
	}

	public virtual bool GetUsingGalvodexApi()
	{
		return RenderPlayer.renderPlayer && RenderPlayer.renderPlayer.GetUsingGalvodexApi();
	}

	/// <summary>params: bundle URL, scene id, Base64 bundle parameters (as LoadBundle takes them).</summary>
	public virtual IEnumerator RequestOpenBundle(object[] _params)
	{
		string bundleUrl = _params[0] as string;
		string sceneId = _params[1] as string;
		if (IsUrlExcluded(bundleUrl))
		{
			RenderPlayer.renderPlayer.LoadBundle(_params);
			yield break;
		}
		string baseUrl = k.dataSource.GetAuthBaseUrl();
		if (string.IsNullOrEmpty(baseUrl)) baseUrl = k.dataSource.GetBaseUrl();
		string loginToken = RenderPlayer.renderPlayer.GetLoginToken();
		string query = "{" + (!string.IsNullOrEmpty(loginToken) ? "\"login_token\":\"" + loginToken + "\"" : "\"session_id\":\"" + sessionId + "\"")
			+ ",\"scene_id\":\"" + sceneId + "\",\"bundle_url\":\"" + bundleUrl + "\"}";
		DownloadStruct download = k.downloadManager.CreateDownload(baseUrl.TrimEnd('/') + accessUrlPath + "?" + kConverter.EncodeBase64(query));
		yield return StartCoroutine(download.WaitForDownload());
		string refusal = download.error;
		if (string.IsNullOrEmpty(refusal))
		{
			JsonData answer = null;
			try { answer = JsonMapper.ToObject(kJson.CleanJsonDataString(download.text)); } catch (System.Exception) { }
			if (answer != null && kJson.JsonContainsKey(answer, "access") && kJson.JsonToBoolean(answer["access"]))
			{
				download.Dispose();
				RenderPlayer.renderPlayer.LoadBundle(_params);
				yield break;
			}
			refusal = "Access refused: " + download.text;
		}
		download.Dispose();
		RenderPlayer.renderPlayer.SetBundleLoadFailedErrorId(refusal, "errorForbidden");
		RenderPlayer.renderPlayer.BundleLoadFailedDisplay(false, "errorForbidden");
	}
}
