/*
 * An empty serializable kAsset subclass that adds no fields or behaviour.
 */
using UnityEngine;

[System.Serializable]
public class kControlIcons : kAsset
{
}
