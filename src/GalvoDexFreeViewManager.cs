using System.Collections;
using UnityEngine;

/// <summary>
/// The GalvoDex app's own screens (the canvas shown when no 3D scene runs on a phone): InitLang loads the
/// app's texts of a language (Resources textResourcePath + language, JSON), hands them to the app's
/// language (GalvoDexAppLanguage) and tells the screens under the canvas (OnAppLanguageChanged);
/// OnExit3D brings the app back after a scene (OnAppShown). An action handed over when a scene is left
/// is a scene URL to open next (params: URL [, start button]).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/RenderPlayer/GalvoDex Free View Manager")]
public class GalvoDexFreeViewManager : MonoBehaviour
{
	public string textResourcePath = "GalvoDexApp/Lang/";

	[System.NonSerialized] public bool initialized = false;
	[System.NonSerialized] public string language = string.Empty;

	public virtual IEnumerator InitLang(string _language)
	{
		language = _language;
		TextAsset file = Resources.Load(textResourcePath + _language, typeof(TextAsset)) as TextAsset;
		if (!file) RenderSharp.Debug.Log("GalvoDex app texts missing: " + textResourcePath + _language);
		GalvoDexAppLanguage appLanguage = GetComponentInChildren<GalvoDexAppLanguage>(true);
		if (appLanguage && file) appLanguage.languageFile = file;
		yield return null;
		initialized = true;
		BroadcastMessage("OnAppLanguageChanged", _language, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Sets the language, then (unless languageOnly) does what leaving the scene asked for.</summary>
	public virtual IEnumerator InitLangAndDoAction(string _language, object[] _params, bool languageOnly)
	{
		yield return StartCoroutine(InitLang(_language));
		if (!languageOnly) yield return StartCoroutine(OnQuitFromScene(_params));
	}

	/// <summary>The scene was left for the app: the app shows, then a scene URL among the params is opened.</summary>
	public virtual IEnumerator OnQuitFromScene(object[] _params)
	{
		OnExit3D();
		yield return null;
		string url = _params != null && _params.Length > 0 ? _params[0] as string : null;
		if (!string.IsNullOrEmpty(url) && url.Contains("://") && RenderPlayer.renderPlayer)
		{
			string[] parts = url.TrimEnd('/').Split('/');
			string startButton = _params.Length > 1 ? _params[1] as string : string.Empty;
			RenderPlayer.renderPlayer.CheckAccessAndLoadBundle(new object[] { url, parts[parts.Length - 1], startButton });
		}
	}

	public virtual void OnExit3D()
	{
		gameObject.SetActive(true);
		BroadcastMessage("OnAppShown", SendMessageOptions.DontRequireReceiver);
	}
}
