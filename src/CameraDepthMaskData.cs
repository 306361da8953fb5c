using UnityEngine;

/// <summary>
/// The baked depth of one camera's surroundings: equirectangular depth images (alpha = depth as a
/// share of the maximum pixel depth) seen from the target, and the alpha values baked for the view
/// scan, in scan order. GetAlpha returns -1 for a value that was not baked.
/// </summary>
[System.Serializable]
public class CameraDepthMaskData
{
	public kCameraControl camera;
	public bool cameraFreeview;
	public Texture2D depthImage;
	public float maximumPixelDepth = 100f;
	public bool insideOutScan;
	public Texture2D insideOutDepthImage;
	public float maximumInsideOutPixelDepth = 100f;
	public float[] bakedAlphas = new float[0];
	public float[] bakedInsideOutAlphas = new float[0];

	public virtual float GetAlpha(int index, bool insideOut)
	{
		float[] alphas = insideOut ? bakedInsideOutAlphas : bakedAlphas;
		if (alphas == null || index < 0 || index >= alphas.Length) return -1f;
		return alphas[index];
	}
}
