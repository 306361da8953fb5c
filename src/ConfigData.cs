/*
 * Adds no fields or methods to kAsset; it is an empty subclass.
 */
using UnityEngine;

[System.Serializable]
public class ConfigData : kAsset
{
}
