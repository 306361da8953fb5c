using UnityEngine;

/// <summary>Holds the baked depth data of the cameras, read by the anaglyph auto-focus.</summary>
[System.Serializable]
public class CameraDepthMaskManager : MonoBehaviour
{
	public CameraDepthMaskData[] cameraData = new CameraDepthMaskData[0];
}
