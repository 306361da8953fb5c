/*
 * Declares a serializable kAsset subtype that adds no members of its own.
 */
using UnityEngine;

[System.Serializable]
public class kAudioListener : kAsset
{
}
