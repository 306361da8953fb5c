using UnityEngine;

/// <summary>The export page: a side page opened with k.control.SetPage("export", true).</summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Pages/Export Page")]
public class kExportPage : kPage
{
	public kExportPage()
	{
		pageId = "export";
	}
}
