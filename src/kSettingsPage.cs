using UnityEngine;

/// <summary>The settings page: a side page opened with k.control.SetPage("settings", true).</summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Pages/Settings Page")]
public class kSettingsPage : kPage
{
	public kSettingsPage()
	{
		pageId = "settings";
	}
}
