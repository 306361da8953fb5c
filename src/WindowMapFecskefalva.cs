using UnityEngine;

/// <summary>
/// The map window beside the village quiz: the map picture at its scale and the skin size, with the
/// title of the language XML child xmlChildIndex (@cim).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Windows/Map Window Fecskefalva")]
public class WindowMapFecskefalva : kWindow
{
	public Texture map;
	public float scale = 1f;
	public int xmlChildIndex;

	public override void Content(Rect rect, bool isRTL, Event @event)
	{
		XMLNode root = kData.language != null ? kData.language.dataXML : null;
		if (root != null && root.children.Length > xmlChildIndex && root.children[xmlChildIndex].HasAttribute("cim"))
		{
			rawTitle = root.children[xmlChildIndex].attributes["cim"];
			title = isRTL ? kConverter.TextToRTL(rawTitle, GetType().Name + rawTitle) : rawTitle;
		}
		if (!map) return;
		Vector2 size = new Vector2(map.width, map.height) * scale * kGlobals.skinSize;
		GUI.DrawTexture(new Rect(0, 0, size.x, size.y), map, ScaleMode.ScaleToFit);
		ResizeToContentSize(Mathf.FloorToInt(Mathf.Max(size.x, minimumHeaderWidth - GetContentSizeOffset().x)), Mathf.FloorToInt(size.y));
	}
}
