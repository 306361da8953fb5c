using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// The list of the bundles that were loaded online through their version file, and so can be loaded
/// from the cache in offline mode. The list is kept in a JSON file under Application.persistentDataPath.
/// Registers itself as RenderPlayer.offlineBundleManager.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/RenderPlayer/Offline Bundle Manager")]
public class RenderPlayerOfflineBundleManager : MonoBehaviour
{
	public string listFileName = "offlineBundles.json";

	public RenderPlayerOfflineBundleStruct[] offlineBundles = new RenderPlayerOfflineBundleStruct[0];

	private bool reloadOnNextAction = false;

	public virtual void Awake()
	{
		RenderPlayer.offlineBundleManager = this;
	}

	public virtual string GetListPath()
	{
		return Path.Combine(Application.persistentDataPath, listFileName);
	}

	/// <summary>Reads the saved list; a missing or broken file gives an empty one.</summary>
	public virtual void LoadOfflineBundleList()
	{
		reloadOnNextAction = false;
		List<RenderPlayerOfflineBundleStruct> list = new List<RenderPlayerOfflineBundleStruct>();
		try
		{
			if (File.Exists(GetListPath()))
			{
				JsonData json = JsonMapper.ToObject(File.ReadAllText(GetListPath()));
				for (int i = 0; i < json.Count; i++)
				{
					RenderPlayerOfflineBundleStruct entry = new RenderPlayerOfflineBundleStruct();
					entry.mainCategory = (string)json[i]["mainCategory"];
					entry.subCategory = (string)json[i]["subCategory"];
					entry.bundleID = (string)json[i]["bundleID"];
					entry.mainBundle = (bool)json[i]["mainBundle"];
					entry.bundleInfo = new RenderPlayerBundleVersionData();
					entry.bundleInfo.version = (int)json[i]["version"];
					entry.bundleInfo.crc = (uint)Convert.ToInt64(json[i]["crc"].ToString());
					entry.bundleInfo.mainAssetVersion = (string)json[i]["mainAssetVersion"];
					entry.bundleInfo.timeStamp = DateTime.Parse((string)json[i]["timeStamp"], CultureInfo.InvariantCulture);
					list.Add(entry);
				}
			}
		}
		catch (Exception e)
		{
			RenderSharp.Debug.Log("Offline bundle list unreadable: " + e.Message);
			list.Clear();
		}
		offlineBundles = list.ToArray();
	}

	public virtual void SaveOfflineBundleList()
	{
		JsonData json = new JsonData();
		json.SetJsonType(JsonType.Array);
		foreach (RenderPlayerOfflineBundleStruct entry in offlineBundles)
		{
			JsonData item = new JsonData();
			item["mainCategory"] = entry.mainCategory;
			item["subCategory"] = entry.subCategory;
			item["bundleID"] = entry.bundleID;
			item["mainBundle"] = entry.mainBundle;
			item["version"] = entry.bundleInfo.version;
			item["crc"] = (long)entry.bundleInfo.crc;
			item["mainAssetVersion"] = entry.bundleInfo.mainAssetVersion ?? string.Empty;
			item["timeStamp"] = entry.bundleInfo.timeStamp.ToString("s", CultureInfo.InvariantCulture);
			json.Add(item);
		}
		File.WriteAllText(GetListPath(), json.ToJson());
	}

	public virtual RenderPlayerOfflineBundleStruct GetOfflineBundleStruct(string bundleID)
	{
		PrepareAction();
		foreach (RenderPlayerOfflineBundleStruct entry in offlineBundles)
			if (entry.bundleID == bundleID) return entry;
		return null;
	}

	/// <summary>Records the bundle (replacing an older record of it) and saves the list.</summary>
	public virtual void AddToOfflineSet(string mainCategory, string subCategory, string bundleID, RenderPlayerBundleVersionData bundleInfo, bool mainBundle)
	{
		PrepareAction();
		RenderPlayerOfflineBundleStruct entry = new RenderPlayerOfflineBundleStruct();
		entry.mainCategory = mainCategory;
		entry.subCategory = subCategory;
		entry.bundleID = bundleID;
		entry.bundleInfo = bundleInfo;
		entry.mainBundle = mainBundle;
		List<RenderPlayerOfflineBundleStruct> list = new List<RenderPlayerOfflineBundleStruct>(offlineBundles);
		list.RemoveAll(e => e.bundleID == bundleID);
		list.Add(entry);
		offlineBundles = list.ToArray();
		SaveOfflineBundleList();
	}

	/// <summary>Drops the bundle's record; with withSceneBundles the records of its scene (same categories) go too.</summary>
	public virtual void RemoveFromOfflineSet(string bundleID, bool withSceneBundles)
	{
		PrepareAction();
		RenderPlayerOfflineBundleStruct removed = GetOfflineBundleStruct(bundleID);
		if (removed == null) return;
		List<RenderPlayerOfflineBundleStruct> list = new List<RenderPlayerOfflineBundleStruct>(offlineBundles);
		list.RemoveAll(e => e == removed || (withSceneBundles && e.mainCategory == removed.mainCategory && e.subCategory == removed.subCategory));
		offlineBundles = list.ToArray();
		SaveOfflineBundleList();
	}

	/// <summary>The list in memory is dropped at the next action and read again from its file.</summary>
	public virtual void DoClearOfflineBundlesOnNextAction()
	{
		reloadOnNextAction = true;
	}

	private void PrepareAction()
	{
		if (reloadOnNextAction) LoadOfflineBundleList();
	}
}
