/*
 * Serializable holder pairing a language id with its array of related entries.
 */
using UnityEngine;

[System.Serializable]
public class LanguageRelatedStruct
{
	public string langId;
	public RelatedStruct[] related;
	
	public LanguageRelatedStruct ()
	{
		langId = string.Empty;
		related = new RelatedStruct[0];
	}
}
