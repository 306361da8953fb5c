/*
 * A serializable kAsset subclass with an empty body and no own members.
 */
using UnityEngine;

[System.Serializable]
public class kThumbnail : kAsset
{
}
