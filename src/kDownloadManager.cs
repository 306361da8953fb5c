using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using UnityEngine;

/// <summary>
/// Starts the downloads (DownloadStruct) and keeps them until ClearDownloads. With secure protocol forcing
/// an http:// URL is fetched as https://; a proxy set here serves every later download. Versioned
/// downloads go through Unity's bundle cache, which is kept within its size when maintenance is due.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Data/Download Manager")]
public class kDownloadManager : kAsset
{
	public bool secureProtocolForcing = false;

	private List<DownloadStruct> downloads = new List<DownloadStruct>();
	private bool cacheMaintanceNeeded = false;

	public virtual DownloadStruct CreateDownload(string url)
	{
		return CreateDownload(url, true);
	}

	/// <summary>With useSecureProtocolForcing false the URL is fetched as given, whatever the forcing.</summary>
	public virtual DownloadStruct CreateDownload(string url, bool useSecureProtocolForcing)
	{
		string finalUrl = useSecureProtocolForcing ? ForceProtocol(url) : url;
		return Add(new DownloadStruct(finalUrl, new WWW(finalUrl)));
	}

	/// <summary>A bundle of that version from the cache, or downloaded into it; the CRC (0: none) must match.</summary>
	public virtual DownloadStruct CreateDownload(string url, int version, int crc)
	{
		if (cacheMaintanceNeeded) DoCacheMaintance();
		string finalUrl = ForceProtocol(url);
		return Add(new DownloadStruct(finalUrl, WWW.LoadFromCacheOrDownload(finalUrl, version, unchecked((uint)crc))));
	}

	public virtual void SetSecureProtocolForcing(bool forcing)
	{
		secureProtocolForcing = forcing;
	}

	/// <summary>Every later download goes through this proxy ("host:port" or a URL) with these credentials; an empty server removes it.</summary>
	public virtual void SetProxySettings(string server, string username, string password)
	{
		if (string.IsNullOrEmpty(server))
		{
			HttpClient.DefaultProxy = new WebProxy();
			return;
		}
		WebProxy proxy = new WebProxy(kUtils.HasProtocol(server) ? server : kConstants.PROTOCOL_HTTP + server);
		if (!string.IsNullOrEmpty(username)) proxy.Credentials = new NetworkCredential(username, password);
		HttpClient.DefaultProxy = proxy;
	}

	/// <summary>Stops and forgets every download started so far.</summary>
	public virtual void ClearDownloads()
	{
		foreach (DownloadStruct download in downloads) download.Dispose();
		downloads.Clear();
	}

	/// <summary>Deletes the bundles that the downloads left in the cache.</summary>
	public virtual void DeleteDownloadedFiles()
	{
		ClearDownloads();
		Caching.CleanCache();
	}

	public virtual void SetCacheMaintanceNeeded(bool needed)
	{
		cacheMaintanceNeeded = needed;
	}

	/// <summary>A cache grown over Caching.maximumAvailableDiskSpace is emptied.</summary>
	protected virtual void DoCacheMaintance()
	{
		cacheMaintanceNeeded = false;
		if (Caching.spaceOccupied > Caching.maximumAvailableDiskSpace) Caching.CleanCache();
	}

	private string ForceProtocol(string url)
	{
		if (secureProtocolForcing && url != null && url.StartsWith(kConstants.PROTOCOL_HTTP)) return kConstants.PROTOCOL_HTTPS + url.Substring(kConstants.PROTOCOL_HTTP.Length);
		return url;
	}

	private DownloadStruct Add(DownloadStruct download)
	{
		downloads.RemoveAll(d => d.www == null);
		downloads.Add(download);
		return download;
	}
}
