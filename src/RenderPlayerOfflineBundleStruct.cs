/// <summary>A bundle kept for offline use: where it belongs in the menu, its id and its version data.</summary>
[System.Serializable]
public class RenderPlayerOfflineBundleStruct
{
	public string mainCategory = string.Empty;
	public string subCategory = string.Empty;
	public string bundleID = string.Empty;
	public bool mainBundle;
	public RenderPlayerBundleVersionData bundleInfo;
}
