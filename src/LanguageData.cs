/*
 * A kAsset subclass that adds no members of its own.
 */
using UnityEngine;

[System.Serializable]
public class LanguageData : kAsset
{
}
