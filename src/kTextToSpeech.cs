using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Reads texts aloud: the windows ask for the speech of a text with the kind of text it is
/// ("WindowTitle", "WindowQuiz", "HeartGUI"...). When speech is on (inspector, or dbinit
/// settings/textToSpeech) and the kind is not switched off, the text, stripped of markup, goes to
/// the device's speech engine in the current language. The last request is kept either way.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Text To Speech")]
public class kTextToSpeech : kAsset
{
	public bool speechEnabled;
	/// <summary>Kinds of text that are never read aloud.</summary>
	public string[] disabledTypes = new string[0];

	[System.NonSerialized]
	public string lastText = string.Empty;
	[System.NonSerialized]
	public string lastType = string.Empty;

	private static readonly Regex markup = new Regex(@"<[^>]*>|\[/?[a-z]+\]", RegexOptions.IgnoreCase);

	public override void Initialize()
	{
		base.Initialize();
		if (kData.dbinit != null && kJson.JsonContainsKey(kData.dbinit, "settings/textToSpeech"))
			speechEnabled = kJson.JsonToBoolean(kData.dbinit["settings"]["textToSpeech"]);
		EndInitialization();
	}

	public virtual bool IsSpeechOn(string type)
	{
		return speechEnabled && !kUtils.IsStringInArray(type, disabledTypes, true);
	}

	/// <summary>Asks for the speech of a text of a kind; true when the speech engine took it.</summary>
	public virtual bool GetSpeechByType(string text, string type)
	{
		lastText = text ?? string.Empty;
		lastType = type ?? string.Empty;
		if (!IsSpeechOn(lastType)) return false;
		string plain = markup.Replace(lastText, string.Empty).Replace("\n", " ").Trim();
		if (plain.Length == 0) return false;
		return SpeechEngine.Speak(plain, kData.language != null ? kData.language.id : string.Empty);
	}
}
