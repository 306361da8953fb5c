/// <summary>
/// Holds a 2D text label placed by a relative position inside a view. UpdateRect computes the
/// label's on-screen rect and a padded background rect, keeps the background inside the view, and
/// recentres the text on it.
/// </summary>
[System.Serializable()]
public class WindowText2DLabelData
{
	public UnityEngine.Vector2 position;
	public kText2D text;
	public bool selected = false;
	
	[UnityEngine.HideInInspector()] public UnityEngine.Rect rect;
	[UnityEngine.HideInInspector()] public UnityEngine.Rect backgroundRect;
	
	public virtual void UpdateRect(UnityEngine.GUIStyle labelStyle, int maxWidth, int maxHeight, float backgroundSize)
	{
		UnityEngine.Vector2 size = labelStyle.CalcSize(new UnityEngine.GUIContent(text.GetText()));
		// position holds fractions of the view size. For example, (0.5, 0.25) in an 800x600 view
		// gives the centre point (400, 150).
		UnityEngine.Vector2 pos = new UnityEngine.Vector2(maxWidth * position.x, maxHeight * position.y);

		rect = new UnityEngine.Rect(pos.x - size.x * 0.5f, pos.y - size.y * 0.5f, size.x, size.y);
	
		// The padding grows with font size. For example, fontSize 20 and backgroundSize 0.5 add 10
		// px in total, 5 on each side.
		float backgroundSizeOffset = labelStyle.fontSize * backgroundSize;
		
		backgroundRect = new UnityEngine.Rect(rect.center.x - (size.x + backgroundSizeOffset) * 0.5f, rect.center.y - (size.y + backgroundSizeOffset) * 0.5f, size.x + backgroundSizeOffset, size.y + backgroundSizeOffset);

		// Clamp the rect into the view rect
		backgroundRect.x = UnityEngine.Mathf.Clamp(backgroundRect.x, 0, maxWidth - backgroundRect.width);
		backgroundRect.y = UnityEngine.Mathf.Clamp(backgroundRect.y, 0, maxHeight - backgroundRect.height);

		// After the background is clamped, the text is recentred on it so both stay together
		// inside the view.
		rect.center = backgroundRect.center;
	}
}
