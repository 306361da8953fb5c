using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// The projects that the development loader offers: a JSON list {"category":["project",...]} kept in
/// PlayerPrefs, filled by the projects opened from the development server and by the bundles found in
/// the offline folder; SetProjectFilter narrows what GetFilteredProjects gives.
/// Registers itself as RenderPlayer.projectFilter.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/RenderPlayer/Project Filter")]
public class RenderPlayerProjectFilter : MonoBehaviour
{
	public string playerPrefsKey = "RenderPlayerProjectList";
	public string offlineBundleFolder = "Assets/Bundles";

	[NonSerialized] public string projectFilter = string.Empty;

	public virtual void Awake()
	{
		RenderPlayer.projectFilter = this;
	}

	public virtual void SetProjectFilter(string filter)
	{
		projectFilter = filter ?? string.Empty;
	}

	public virtual JsonData GetProjectListJson()
	{
		JsonData json = null;
		try { json = JsonMapper.ToObject(PlayerPrefs.GetString(playerPrefsKey, "{}")); } catch (Exception) { }
		if (json == null || !json.IsObject)
		{
			json = new JsonData();
			json.SetJsonType(JsonType.Object);
		}
		return json;
	}

	/// <summary>Adds the project under its category (once) and saves the list.</summary>
	public virtual void AddProjectToProjectListJson(string project, string category)
	{
		if (string.IsNullOrEmpty(project)) return;
		JsonData json = GetProjectListJson();
		if (!((IDictionary)json).Contains(category))
		{
			json[category] = new JsonData();
			json[category].SetJsonType(JsonType.Array);
		}
		for (int i = 0; i < json[category].Count; i++)
			if ((string)json[category][i] == project) return;
		json[category].Add(project);
		PlayerPrefs.SetString(playerPrefsKey, json.ToJson());
	}

	/// <summary>"category/project" of each listed project whose text contains the filter (any case).</summary>
	public virtual string[] GetFilteredProjects()
	{
		List<string> result = new List<string>();
		JsonData json = GetProjectListJson();
		foreach (string category in json.Keys)
			for (int i = 0; i < json[category].Count; i++)
			{
				string entry = category + "/" + (string)json[category][i];
				if (entry.IndexOf(projectFilter, StringComparison.OrdinalIgnoreCase) > -1) result.Add(entry);
			}
		return result.ToArray();
	}

	/// <summary>Lists the bundles of the offline folder (under the working folder), shared asset bundles included, one category folder a frame.</summary>
	public virtual IEnumerator RefreshOfflineBundleListWithSharedAssets()
	{
		string root = Path.Combine(Directory.GetCurrentDirectory(), offlineBundleFolder);
		if (!Directory.Exists(root)) yield break;
		string extension = RenderPlayer.renderPlayer.GetPlatformExt();
		foreach (string categoryDir in Directory.GetDirectories(root))
		{
			string category = Path.GetFileName(categoryDir);
			foreach (string file in Directory.GetFileSystemEntries(categoryDir, "*" + extension, SearchOption.AllDirectories))
			{
				string project = Path.GetFileName(file);
				project = project.Substring(0, project.Length - extension.Length);
				if (project.EndsWith(kConstants.BUNDLE_MAINBUNDE)) project = project.Substring(0, project.Length - kConstants.BUNDLE_MAINBUNDE.Length);
				AddProjectToProjectListJson(project, category);
			}
			yield return null;
		}
	}
}
