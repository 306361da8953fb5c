using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The app's content lists: the logged-in user, and the tiles of the list shown, whose images are
/// downloaded page by page (numberOfTilesPerPage a page). The app is loading while any tile image is
/// still downloading; imageLoadedCount counts the images that arrived since the last (re)start.
/// </summary>
[System.Serializable]
public class GalvoDexAppManager : MonoBehaviour
{
	public GalvoDexAppLoginInfo galvodexLoginInfo = new GalvoDexAppLoginInfo();
	public int numberOfTilesPerPage = 20;
	public int imageLoadedCount;
	public bool isLastPage;
	public List<string> tileImageUrls = new List<string>();

	private int downloadsRunning;

	public virtual bool IsLoading()
	{
		return downloadsRunning > 0;
	}

	public virtual int GetNumberOfTiles()
	{
		return tileImageUrls.Count;
	}

	/// <summary>Drops the downloads running and loads the images of every listed tile again.</summary>
	public virtual void RestartLoading()
	{
		StopAllCoroutines();
		downloadsRunning = 0;
		imageLoadedCount = 0;
		foreach (string url in tileImageUrls)
			StartCoroutine(LoadImage(url));
	}

	private IEnumerator LoadImage(string url)
	{
		downloadsRunning++;
		DownloadStruct download = RenderPlayer.downloadManager.CreateDownload(url);
		yield return StartCoroutine(download.WaitForDownload());
		downloadsRunning--;
		if (string.IsNullOrEmpty(download.error)) imageLoadedCount++;
	}
}
