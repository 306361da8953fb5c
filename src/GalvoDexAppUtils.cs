using System;

public static class GalvoDexAppUtils
{
	/// <summary>
	/// Appends the parameters to the url as an escaped query string: ("http://a/b", {x=1, y="A B"}) gives
	/// "http://a/b?x=1&amp;y=A%20B"; a url that already has a query gets them after an ampersand.
	/// </summary>
	public static string EscapeURL(string url, ParameterObject[] parameters)
	{
		string query = "";
		foreach (ParameterObject p in parameters)
		{
			if (query != "") query += "&";
			query += Uri.EscapeDataString(p.name ?? "") + "=" + Uri.EscapeDataString(p.value ?? "");
		}
		if (query == "") return url;
		return url + (url.IndexOf('?') < 0 ? "?" : "&") + query;
	}
}
