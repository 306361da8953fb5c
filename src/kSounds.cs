/*
 * A serializable kAsset subclass that declares no members of its own.
 */
using UnityEngine;

[System.Serializable]
public class kSounds : kAsset
{
}
