/*
 * Declares an empty serializable kAsset subclass; it adds no fields or methods.
 */
using UnityEngine;

[System.Serializable]
public class kRender : kAsset
{
}
