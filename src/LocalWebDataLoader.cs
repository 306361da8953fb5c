using System.IO;
using UnityEngine;

/// <summary>
/// Lists the scenes of a local web root (settings.menuContentDirectories of a development dbinit; a
/// relative path is under the working folder) for the development loader: every folder holding a
/// dbinit is a project, the folders above it (main/sub) its category.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/RenderPlayer/Local Web Data Loader")]
public class LocalWebDataLoader : MonoBehaviour
{
	public string localWebRootPath = string.Empty;

	public virtual void Start()
	{
		LoadProjects();
	}

	/// <summary>Returns how many projects were listed.</summary>
	public virtual int LoadProjects()
	{
		if (string.IsNullOrEmpty(localWebRootPath) || !RenderPlayer.projectFilter) return 0;
		string root = Path.GetFullPath(Path.Combine(Directory.GetCurrentDirectory(), localWebRootPath));
		if (!Directory.Exists(root)) return 0;
		int count = 0;
		foreach (string dbinit in Directory.GetFiles(root, kConstants.FILENAME_DBINIT, SearchOption.AllDirectories))
		{
			string projectDir = Path.GetDirectoryName(dbinit);
			string category = Path.GetRelativePath(root, Path.GetDirectoryName(projectDir)).Replace('\\', '/');
			if (category == ".") continue;
			RenderPlayer.projectFilter.AddProjectToProjectListJson(Path.GetFileName(projectDir), category);
			count++;
		}
		if (RenderPlayer.devGUI) RenderPlayer.devGUI.levelUpdated = false;
		return count;
	}
}
