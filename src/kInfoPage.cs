using UnityEngine;

/// <summary>The info page: a side page opened with k.control.SetPage("info", true).</summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Pages/Info Page")]
public class kInfoPage : kPage
{
	public kInfoPage()
	{
		pageId = "info";
	}
}
