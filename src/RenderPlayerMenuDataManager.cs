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
	/// <summary>The visible main categories.</summary>
	public string[] mainCategories = new string[0];
	/// <summary>The visible sub-categories, by the id of their main category.</summary>
	public Dictionary<string, string[]> subCategories = new Dictionary<string, string[]>();
	/// <summary>The visible projects, by "mainId/subId" of their sub-category.</summary>
	public Dictionary<string, string[]> projects = new Dictionary<string, string[]>();

	public virtual void UpdateMainCategoryVisibility(string[] mainCategoryIds)
	{
		mainCategories = mainCategoryIds;
	}

	public virtual void UpdateSubCategoryVisibility(string mainCategoryId, string[] subCategoryIds)
	{
		subCategories[mainCategoryId] = subCategoryIds;
	}

	public virtual void UpdateProjectVisibility(string mainCategoryId, string subCategoryId, string[] projectIds)
	{
		projects[mainCategoryId + "/" + subCategoryId] = projectIds;
	}
}
