using System;
using UnityEngine;

/// <summary>
/// Receives the lists of the 3D menu's visible entries that the menu access manager fetched for the main
/// categories, the sub-categories of a main category and the projects of a sub-category.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/RenderPlayer/Menu Data Manager")]
public class RenderPlayerMenuDataManager : MonoBehaviour
{
	public virtual void UpdateMainCategoryVisibility(string[] mainCategoryIds)
	{
	}

	public virtual void UpdateSubCategoryVisibility(string mainCategoryId, string[] subCategoryIds)
	{
	}

	public virtual void UpdateProjectVisibility(string mainCategoryId, string subCategoryId, string[] projectIds)
	{
	}
}
