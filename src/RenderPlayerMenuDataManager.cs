using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which entries of the 3D menu may be shown: the lists that the menu access manager fetched for the
/// main categories, the sub-categories of a main category and the projects of a sub-category. An entry
/// is visible while no list was fetched for its level, or when its list names it.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/RenderPlayer/Menu Data Manager")]
public class RenderPlayerMenuDataManager : MonoBehaviour
{
	private Dictionary<string, string[]> visibilityLists = new Dictionary<string, string[]>();

	public virtual void UpdateMainCategoryVisibility(string[] mainCategoryIds)
	{
		SetList(string.Empty, mainCategoryIds);
	}

	public virtual void UpdateSubCategoryVisibility(string mainCategoryId, string[] subCategoryIds)
	{
		SetList(mainCategoryId, subCategoryIds);
	}

	public virtual void UpdateProjectVisibility(string mainCategoryId, string subCategoryId, string[] projectIds)
	{
		SetList(mainCategoryId + "/" + subCategoryId, projectIds);
	}

	public virtual bool IsMainCategoryVisible(string mainCategoryId)
	{
		return IsListed(string.Empty, mainCategoryId);
	}

	public virtual bool IsSubCategoryVisible(string mainCategoryId, string subCategoryId)
	{
		return IsListed(mainCategoryId, subCategoryId);
	}

	public virtual bool IsProjectVisible(string mainCategoryId, string subCategoryId, string projectId)
	{
		return IsListed(mainCategoryId + "/" + subCategoryId, projectId);
	}

	private void SetList(string level, string[] ids)
	{
		List<string> list = new List<string>();
		foreach (string id in ids) if (!string.IsNullOrEmpty(id)) list.Add(id);
		visibilityLists[level] = list.ToArray();
	}

	private bool IsListed(string level, string id)
	{
		string[] list;
		if (!visibilityLists.TryGetValue(level, out list)) return true;
		return kUtils.IsStringInArray(id, list, false);
	}
}
