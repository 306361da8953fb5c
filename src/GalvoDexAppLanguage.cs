using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The texts of the app in the user's language: languageFile is a JSON object of id/text pairs. An id
/// without a text gives the id itself, so a missing entry shows up on screen.
/// </summary>
[System.Serializable]
public class GalvoDexAppLanguage : MonoBehaviour
{
	public TextAsset languageFile;
	/// <summary>The language's font, put on each label that receives a text; none keeps the label's own.</summary>
	public Font font;

	private Dictionary<string, string> items;
	private TextAsset itemsSource;

	public virtual string GetLanguageItem(string id, Text target)
	{
		if (items == null || itemsSource != languageFile) LoadItems();
		if (target && font) target.font = font;
		string text;
		return items.TryGetValue(id, out text) ? text : id;
	}

	private void LoadItems()
	{
		items = new Dictionary<string, string>();
		itemsSource = languageFile;
		if (!languageFile) return;
		JsonData json = JsonMapper.ToObject(kJson.CleanJsonDataString(languageFile.text));
		foreach (string key in json.Keys)
			items[key] = json[key].ToString();
	}
}
