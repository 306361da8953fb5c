using UnityEngine;

/// <summary>
/// Turns an iosappgroup:// URL into a file:// URL of the shared app-group folder, where the TelriLia app
/// puts the scenes it hands over. The folder is a setting (by default AppGroup under the persistent data path).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/RenderPlayer/TelriLia iOS Group Manager")]
public class TelriLiaIosGroupManager : MonoBehaviour
{
	public const string PROTOCOL_IOS_APP_GROUP = "iosappgroup://";

	public string appGroupPath = string.Empty;

	public virtual string GetAppGroupPath()
	{
		return string.IsNullOrEmpty(appGroupPath) ? Application.persistentDataPath + "/AppGroup" : appGroupPath;
	}

	public virtual string GetURL(string url)
	{
		int start = url.IndexOf(PROTOCOL_IOS_APP_GROUP);
		if (start < 0) return url;
		return kConstants.PROTOCOL_FILE + GetAppGroupPath().TrimEnd('/') + "/" + url.Substring(start + PROTOCOL_IOS_APP_GROUP.Length).TrimStart('/');
	}
}
