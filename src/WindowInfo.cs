using UnityEngine;

/// <summary>
/// An information window of XML layout content (title, rows of labels and images), shown by itself
/// or drawn inside another window (a quiz window shows it as its body and sizes itself to it).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Windows/Info Window")]
public class WindowInfo : WindowLayout
{
	/// <summary>
	/// Draws the current content in the rect and returns the rect it took (empty until every item is
	/// measured). Embedded in another window, this window's own title is left alone.
	/// </summary>
	public virtual Rect Content(Rect rect, bool isRTL, Event @event, bool embedded)
	{
		if (contentIndex < 0 || contentIndex >= data.Length) return new Rect(0, 0, 0, 0);
		if (embedded) UpdateContentImage(data[contentIndex]);
		else
		{
			title = data[contentIndex].titleData.GetText(0, null);
			rawTitle = data[contentIndex].titleData.GetRawText();
		}
		return data[contentIndex].Render(rect, isRTL, @event, this);
	}
}
