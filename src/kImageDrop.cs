/*
 * Declares an empty serializable kAsset subclass with no members of its own.
 */
using UnityEngine;

[System.Serializable]
public class kImageDrop : kAsset
{
}
