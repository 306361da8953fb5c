using System.Collections;
using UnityEngine;

/// <summary>
/// One download of the download manager: a WWW of the URL. WaitForDownload is the coroutine that ends
/// when it is done; error is null on success and Unity's text otherwise ("404 Not Found").
/// </summary>
[System.Serializable]
public class DownloadStruct
{
	public string url;
	public WWW www;

	public DownloadStruct(string url, WWW www)
	{
		this.url = url;
		this.www = www;
	}

	public virtual IEnumerator WaitForDownload()
	{
		while (www != null && !www.isDone) yield return null;
	}

	public bool isDone { get { return www == null || www.isDone; } }

	public float progress { get { return www != null ? www.progress : 1f; } }

	public string error { get { return www != null ? www.error : "WWW was disposed"; } }

	public string text { get { return www != null ? www.text : string.Empty; } }

	public Texture2D texture { get { return www != null ? www.texture : null; } }

	public AssetBundle assetBundle { get { return www != null ? www.assetBundle : null; } }

	/// <summary>A new texture of the downloaded image.</summary>
	public virtual Texture2D GetTexture()
	{
		return texture;
	}

	/// <summary>Stops the download and frees it; error then tells that it was disposed.</summary>
	public virtual void Dispose()
	{
		if (www != null) www.Dispose();
		www = null;
	}
}
