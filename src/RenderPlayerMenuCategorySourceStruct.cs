/*
 * Holds two TextAsset sources, a title-wrap flag and a list of language entries. AddLanguageId
 * appends an entry only when HasLanguageId finds none with the same id under kUtils.StringsEqual,
 * which keeps ids unique.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class RenderPlayerMenuCategorySourceStruct
{
	public TextAsset sourceCsv;

	public TextAsset titleCsv;

	public bool wrapTitle = true;

	public RenderPlayerMenuDataLanguageStruct[] languageIds;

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
		// languageIds must already exist, since its Length is read.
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
