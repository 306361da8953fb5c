/*
 * Declares an empty serializable kAsset subclass that adds no members.
 */
using UnityEngine;

[System.Serializable]
public class kVR : kAsset
{
}
