using UnityEngine;

/// <summary>
/// The licence check of the player: a scene may only run from the product's own hosts. URLCheck marks
/// the player hijacked when a URL's host is none of them (or has no host at all); once set, the mark
/// stays for the rest of the session. While hijacked, the quiz and game buttons stay hidden.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Site Lock")]
public class kSiteLock : kAsset
{
	/// <summary>The hosts the product allows, and their subdomains (www., dev. ...).</summary>
	private static readonly string[] allowedHosts = { "eduportal.example", "eduportal-hu.example", "eduportal-cn.example" };

	private bool isHijacked;

	public bool hijacked
	{
		get { return isHijacked; }
	}

	public virtual void URLCheck(string url)
	{
		if (!IsHostAllowed(GetHost(url)))
		{
			isHijacked = true;
			Debug.LogWarning("Site lock: " + url);
		}
	}

	/// <summary>The host part of a URL, lower case, without protocol, user, port, path or query.</summary>
	public static string GetHost(string url)
	{
		if (string.IsNullOrEmpty(url)) return string.Empty;
		string host = url.Trim();
		int protocol = host.IndexOf("://");
		if (protocol < 0) return string.Empty;
		host = host.Substring(protocol + 3);
		int end = host.IndexOfAny(new char[] { '/', '?', '#', '\\' });
		if (end > -1) host = host.Substring(0, end);
		int user = host.LastIndexOf('@');
		if (user > -1) host = host.Substring(user + 1);
		int port = host.IndexOf(':');
		if (port > -1) host = host.Substring(0, port);
		return host.TrimEnd('.').ToLowerInvariant();
	}

	public static bool IsHostAllowed(string host)
	{
		if (string.IsNullOrEmpty(host)) return false;
		foreach (string allowed in allowedHosts)
			if (host == allowed || host.EndsWith("." + allowed)) return true;
		return false;
	}
}
