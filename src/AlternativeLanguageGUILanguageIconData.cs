using UnityEngine;

/// <summary>
/// One language flag of AlternativeLanguageGUI: the language id, its flag (icon), the highlighted
/// flag drawn while it is the current language (iconEnabled), and whether it is current.
/// </summary>
[System.Serializable]
public class AlternativeLanguageGUILanguageIconData
{
	public string id = string.Empty;
	public Texture2D icon;
	public Texture2D iconEnabled;
	public bool enabled;

	public AlternativeLanguageGUILanguageIconData()
	{
	}

	public AlternativeLanguageGUILanguageIconData(string _id)
	{
		id = _id;
	}
}
