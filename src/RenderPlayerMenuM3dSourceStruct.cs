/*
 * Holds one TextAsset source plus separate lists of icon and language entries. Each Add method
 * appends only when its Has method finds no entry with a matching id under kUtils.StringsEqual.
 * Icon and language ids are checked independently, so the same id may appear in both lists.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class RenderPlayerMenuM3dSourceStruct
{
	public TextAsset sourceCsv;

	public RenderPlayerMenuDataIconStruct[] iconIds;

	public RenderPlayerMenuDataLanguageStruct[] languageIds;

	public virtual void AddIconId(RenderPlayerMenuDataIconStruct iconId)
	{
		if (!this.HasIconId(iconId.id))
		{
			// The array is rebuilt with the new entry at the end, so entries stay in insertion
			// order.
			this.iconIds = (RenderPlayerMenuDataIconStruct[])RuntimeServices.AddArrays(typeof(RenderPlayerMenuDataIconStruct), this.iconIds, new RenderPlayerMenuDataIconStruct[] { iconId });
		}
	}

	public virtual bool HasIconId(string _id)
	{
		int i = 0;
		// iconIds must already exist, since its Length is read.
		while (i < this.iconIds.Length)
		{
			if (kUtils.StringsEqual(this.iconIds[i].id, _id))
			{
				return true;
			}
			i++;
		}
		return false;
	}

	public virtual void AddLanguageId(RenderPlayerMenuDataLanguageStruct languageId)
	{
		if (!this.HasLanguageId(languageId.id))
		{
			this.languageIds = (RenderPlayerMenuDataLanguageStruct[])RuntimeServices.AddArrays(typeof(RenderPlayerMenuDataLanguageStruct), this.languageIds, new RenderPlayerMenuDataLanguageStruct[] { languageId });
		}
	}

	public virtual bool HasLanguageId(string _id)
	{
		int i = 0;
		while (i < this.languageIds.Length)
		{
			if (kUtils.StringsEqual(this.languageIds[i].id, _id))
			{
				return true;
			}
			i++;
		}
		return false;
	}
}
