using UnityEngine;

/// <summary>The help page: a side page opened with k.control.SetPage("help", true).</summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Pages/Help Page")]
public class kHelpPage : kPage
{
	public kHelpPage()
	{
		pageId = "help";
	}
}
