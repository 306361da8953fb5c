/*
 * A serializable kAsset subclass that adds nothing beyond what kAsset provides.
 */
using UnityEngine;

[System.Serializable]
public class kSubmenu : kAsset
{
}
