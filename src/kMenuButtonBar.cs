/*
 * Declares an empty serializable kAsset subclass with no fields or methods.
 */
using UnityEngine;

[System.Serializable]
public class kMenuButtonBar : kAsset
{
}
