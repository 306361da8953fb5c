using System;
using System.Globalization;

/// <summary>
/// The version file of a bundle (the bundle's URL + ".txt"): lines "key: value" (or "key=value") giving
/// version (int), crc (uint), mainAssetVersion and timeStamp (yyyy-MM-dd HH:mm:ss). Without a readable
/// version line there is no version data.
/// </summary>
[Serializable]
public class RenderPlayerBundleVersionData
{
	public int version;
	public uint crc;
	public string mainAssetVersion = string.Empty;
	public DateTime timeStamp;

	public static RenderPlayerBundleVersionData ParseRenderPlayerBundleVersionData(string text)
	{
		if (string.IsNullOrEmpty(text)) return null;
		RenderPlayerBundleVersionData data = new RenderPlayerBundleVersionData();
		bool hasVersion = false;
		foreach (string raw in text.Split('\n'))
		{
			int separator = raw.IndexOfAny(new char[] { ':', '=' });
			if (separator < 1) continue;
			string key = raw.Substring(0, separator).Trim().ToLowerInvariant();
			string value = raw.Substring(separator + 1).Trim();
			if (key == "version") hasVersion = int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out data.version);
			else if (key == "crc") uint.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out data.crc);
			else if (key == "mainassetversion") data.mainAssetVersion = value;
			else if (key == "timestamp") DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out data.timeStamp);
		}
		return hasVersion ? data : null;
	}

	/// <summary>
	/// The stored data cannot be trusted against the server's: the server's version is older, or the
	/// version is the same but the bundle was rebuilt (another CRC).
	/// </summary>
	public static bool IsBadBundleVersion(RenderPlayerBundleVersionData stored, RenderPlayerBundleVersionData server)
	{
		if (stored == null || server == null) return true;
		return server.version < stored.version || (server.version == stored.version && stored.crc != 0 && server.crc != 0 && stored.crc != server.crc);
	}
}
