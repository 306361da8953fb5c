using UnityEngine;
using System.IO;

/// <summary>
/// The offline mode: content downloaded earlier is kept in offlineFolder under the app's data folder.
/// With the user's setting offlineModeEnabled, the app falls back to the offline main page when it has
/// no connection.
/// </summary>
[System.Serializable]
public class GalvoDexAppOffline : MonoBehaviour
{
	public bool offlineModeEnabled;
	public string offlineFolder = "Offline";
	public string offlineMainPanel = "OfflineMain";

	private bool offlineModeActivated;

	public virtual bool GetHasOfflineDownloads()
	{
		string path = Path.Combine(Application.persistentDataPath, offlineFolder);
		return Directory.Exists(path) && Directory.GetFileSystemEntries(path).Length > 0;
	}

	public virtual bool IsOfflineModeActivated()
	{
		return offlineModeActivated;
	}

	public virtual void LoadOfflineMainPage()
	{
		offlineModeActivated = true;
		app.panels.PanelTransitionByName(offlineMainPanel, false);
	}
}
