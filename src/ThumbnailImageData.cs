using UnityEngine;

/// <summary>
/// Sits in a bundle scene and holds the thumbnails of its control buttons: the texture named
/// "thumbnail &lt;id&gt;" (as in Resources) or just "&lt;id&gt;" belongs to the button of that id.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Data/Thumbnail Image Data")]
public class ThumbnailImageData : MonoBehaviour
{
	public Texture2D[] thumbnails = new Texture2D[0];

	public virtual Texture2D GetThumbnailById(string id)
	{
		string prefixed = kConstants.THUMBNAIL_PREFIX + " " + id;
		foreach (Texture2D thumbnail in thumbnails)
			if (thumbnail && (thumbnail.name == prefixed || thumbnail.name == id)) return thumbnail;
		return null;
	}
}
