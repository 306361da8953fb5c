using UnityEngine;

/// <summary>
/// An image of a layout window: its path (for the ImageLoader), scale and language flag, the loaded
/// texture, and its drawing at its size (scale times skin size).
/// </summary>
[System.Serializable]
public class ImageRenderData
{
	public string path = string.Empty;
	public float scale = 1f;
	public bool multiLanguage;
	public Texture image;

	public ImageRenderData(string _path, float _scale, bool _multiLanguage)
	{
		path = _path ?? string.Empty;
		scale = _scale;
		multiLanguage = _multiLanguage;
	}

	/// <summary>The drawn size of the loaded image; zero while it is not loaded.</summary>
	public Vector2 imageSize
	{
		get { return image ? new Vector2(image.width, image.height) * scale * kGlobals.skinSize : Vector2.zero; }
	}

	/// <summary>Draws the image (an empty label until it is loaded); returns the rect it took.</summary>
	public virtual Rect Render(GUIStyle style, GUILayoutOption[] options, bool isRTL)
	{
		if (image)
		{
			Vector2 size = imageSize;
			GUIStyle imageStyle = new GUIStyle(style);
			imageStyle.padding = new RectOffset(0, 0, 0, 0);
			imageStyle.imagePosition = ImagePosition.ImageOnly;
			GUILayoutOption[] sized = ArrayExtensions.AddArrays(new GUILayoutOption[] { GUILayout.Width(size.x), GUILayout.Height(size.y) }, options);
			GUILayout.Label(image, imageStyle, sized);
			return GUILayoutUtility.GetLastRect();
		}
		GUILayout.Label(string.Empty, style, options);
		return GUILayoutUtility.GetLastRect();
	}
}
