/*
 * Declares an empty serializable kAsset subclass; all its behaviour is inherited.
 */
using UnityEngine;

[System.Serializable]
public class kScreenshotTool : kAsset
{
}
