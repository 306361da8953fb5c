using System;
using UnityEngine;

/// <summary>
/// The development loader: in the development mode group, while the player's GUI server loader is on and no scene runs, it lists the
/// projects of the project filter (first their categories) and opens the chosen one from the
/// development server (RenderPlayer.LoadFromTestServer). The development server is a setting: the base
/// URL of a folder or server of this machine (by default the working folder's Assets/Bundles).
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/RenderPlayer/Dev GUI")]
public class RenderPlayerDevGUI : MonoBehaviour
{
	public string developmentBundleBaseUrlReleaseMode = string.Empty;

	/// <summary>The local web server that serves the bundles flat (category/project), the last fallback of a development load.</summary>
	public string localServerBundleBaseUrl = string.Empty;

	[NonSerialized] public string developmentBundleBaseUrl = string.Empty;
	[NonSerialized] public bool levelUpdated = false;
	[NonSerialized] public string selectedCategory = string.Empty;

	private string[] projects = new string[0];

	public virtual void Awake()
	{
		if (string.IsNullOrEmpty(developmentBundleBaseUrlReleaseMode))
			developmentBundleBaseUrlReleaseMode = kConstants.PROTOCOL_FILE + System.IO.Directory.GetCurrentDirectory().Replace('\\', '/') + "/Assets/Bundles";
		developmentBundleBaseUrl = developmentBundleBaseUrlReleaseMode;
	}

	/// <summary>A scene was opened: the console log stays with the player (the dev GUI shows none).</summary>
	public virtual void GiveConsoleLogHandlingToPlayer()
	{
	}

	/// <summary>The menu goes back to its first level, the categories.</summary>
	public virtual void SetDevelopmentMenuToMain()
	{
		selectedCategory = string.Empty;
		levelUpdated = false;
	}

	public virtual string[] GetMenuItems()
	{
		if (!levelUpdated)
		{
			projects = RenderPlayer.projectFilter ? RenderPlayer.projectFilter.GetFilteredProjects() : new string[0];
			levelUpdated = true;
		}
		System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>();
		foreach (string entry in projects)
		{
			string category = entry.Substring(0, entry.LastIndexOf('/'));
			string item = string.IsNullOrEmpty(selectedCategory) ? category : (category == selectedCategory ? entry.Substring(category.Length + 1) : null);
			if (item != null && !items.Contains(item)) items.Add(item);
		}
		return items.ToArray();
	}

	/// <summary>Opens a category, or in a category the project, from the development server.</summary>
	public virtual void Select(string item)
	{
		RenderPlayer player = RenderPlayer.renderPlayer;
		if (string.IsNullOrEmpty(selectedCategory))
		{
			selectedCategory = item;
			return;
		}
		player.directory = selectedCategory + "/";
		player.StartCoroutine(player.LoadFromTestServer(item));
	}

	public virtual void OnGUI()
	{
		RenderPlayer player = RenderPlayer.renderPlayer;
		if (!player || !player.IsInModeGroup(RenderPlayerModeGroups.Development) || !player.useGUIServerLoader || player.bundleRun || player.loadingInProgress) return;
		float top = 10;
		if (!string.IsNullOrEmpty(selectedCategory))
		{
			if (GUI.Button(new Rect(10, top, 300, 30), "< " + selectedCategory)) SetDevelopmentMenuToMain();
			top += 40;
		}
		foreach (string item in GetMenuItems())
		{
			if (GUI.Button(new Rect(10, top, 300, 30), item)) Select(item);
			top += 35;
		}
	}
}
