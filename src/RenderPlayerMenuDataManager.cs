using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the lists of the 3D menu's visible entries that the menu access manager fetched for the main
/// categories, the sub-categories of a main category and the projects of a sub-category.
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

	private void SetList(string level, string[] ids)
	{
		List<string> list = new List<string>();
		foreach (string id in ids) if (!string.IsNullOrEmpty(id)) list.Add(id);
		visibilityLists[level] = list.ToArray();
	}
}
