/*
 * An empty serializable kAsset type that adds no members of its own.
 */
using UnityEngine;

[System.Serializable]
public class ServiceData : kAsset
{
}
