/*
 * The flag images of a language (LanguageStruct.flags), here only its icon texture.
 */
using UnityEngine;

[System.Serializable]
public class LanguageFlagsStruct
{
	public Texture2D icon;
}
