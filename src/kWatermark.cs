/*
 * Declares a serializable kAsset subclass whose body adds nothing of its own.
 */
using UnityEngine;

[System.Serializable]
public class kWatermark : kAsset
{
}
