using System;
using LitJson;
using UnityEngine;

/// <summary>
/// The error screen shown when a scene cannot be opened: the text of the error id in the player's
/// language (from texts: {"en":{"errorNotFound":"..."}}, else the English defaults), the technical
/// message under it, and a button that tries the load again. ShowError activates its object; nothing is drawn before it.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/RenderPlayer/Bundle Load Failed")]
public class RenderPlayerBundleLoadFailed : MonoBehaviour
{
	public TextAsset texts;
	public string defaultLanguage = "en";

	[NonSerialized] public string errorId = string.Empty;
	[NonSerialized] public string languageId = string.Empty;
	[NonSerialized] public string errorText = string.Empty;
	[NonSerialized] public string errorMessage = string.Empty;
	[NonSerialized] public bool shown = false;

	private static readonly string[][] defaultTexts = new string[][] {
		new string[] { "errorUnknown", "The scene could not be opened." },
		new string[] { "errorNotFound", "The scene was not found." },
		new string[] { "errorForbidden", "You have no access to this scene." },
		new string[] { "errorProxyAuthenticationRequired", "The proxy server asks for authentication." },
		new string[] { "errorTimeout", "The server did not answer in time." },
		new string[] { "errorHostNotFound", "The server was not found. Please check the internet connection." },
		new string[] { "errorAccessTimedOut", "The development server cannot be reached." },
		new string[] { "buttonRetry", "Retry" },
	};

	public virtual void ShowError(string _errorId, string _languageId)
	{
		errorId = string.IsNullOrEmpty(_errorId) ? "errorUnknown" : _errorId;
		languageId = _languageId;
		errorText = GetText(errorId);
		shown = true;
		gameObject.SetActive(true);
		enabled = true;
	}

	/// <summary>The technical message of the failure (the download's error), shown small under the text.</summary>
	public virtual void SetErrorMessage(string message)
	{
		errorMessage = message ?? string.Empty;
	}

	/// <summary>The text of the id in the language, else in the default language, else the English default, else the id.</summary>
	public virtual string GetText(string id)
	{
		if (texts)
		{
			JsonData json = JsonMapper.ToObject(kJson.CleanJsonDataString(texts.text));
			foreach (string lang in new string[] { languageId, defaultLanguage })
				if (!string.IsNullOrEmpty(lang) && kJson.JsonContainsKey(json, lang + "/" + id)) return kJson.JsonToString(json[lang][id]);
		}
		foreach (string[] pair in defaultTexts)
			if (pair[0] == id) return pair[1];
		return id;
	}

	public virtual void OnGUI()
	{
		if (!shown) return;
		GUI.depth = -200;
		float width = Screen.width * 0.6f;
		float left = (Screen.width - width) * 0.5f;
		float top = Screen.height * 0.4f;
		GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
		GUI.Label(new Rect(left, top, width, 40), errorText);
		if (!string.IsNullOrEmpty(errorMessage)) GUI.Label(new Rect(left, top + 50, width, 30), errorMessage);
		if (GUI.Button(new Rect((Screen.width - 160) * 0.5f, top + 100, 160, 40), GetText("buttonRetry")) && RenderPlayer.renderPlayer)
			RenderPlayer.renderPlayer.ReloadScene();
	}
}
