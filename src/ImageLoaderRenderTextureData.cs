/*
 * Keeps a camera's render texture at its original size times the GUI skin scale.
 */
using System;
using UnityEngine;

[Serializable]
public class ImageLoaderRenderTextureData
{
	public RenderTexture renderTexture;
	public Vector2 baseSize;
	public Camera renderCamera;
	public int index;
	
	public ImageLoaderRenderTextureData(Texture _renderTexture, Camera _renderCamera, int _index)
	{
		// A texture that is not a RenderTexture leaves renderTexture null and baseSize zero.
		renderTexture = (_renderTexture as RenderTexture);
		renderCamera = _renderCamera;
		index = _index;
		
		if (renderTexture) {
			baseSize = new Vector2(renderTexture.width, renderTexture.height);
		}
	}
	
	public virtual void UpdateSize(float skinSize)
	{
		// The texture is rebuilt only when the floored size changes: a base of 512×256 at skin
		// size 1.5 needs 768×384. The camera then renders into the new texture.
		if (renderTexture.width != Mathf.FloorToInt(baseSize.x * skinSize) || renderTexture.height != Mathf.FloorToInt(baseSize.y * skinSize)) {
		    renderTexture.Release();
		    renderTexture = new RenderTexture(Mathf.FloorToInt(baseSize.x * skinSize), Mathf.FloorToInt(baseSize.y * skinSize), 24);
		    renderCamera.targetTexture = renderTexture;
		    renderTexture.name = renderCamera.name + "_renderTexture";
		}
	}
}
