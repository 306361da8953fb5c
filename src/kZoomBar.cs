using UnityEngine;

/// <summary>
/// The zoom slider: while shown (visible) it sits at the right edge above the control bar and sets
/// the zoom through kZoom.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Control/Zoom Bar")]
public class kZoomBar : kGUIBase
{
	public bool visible;
	public float width = 200f;
	public float height = 24f;

	public kZoomBar()
	{
		depth = -200;
	}

	public override Rect GetRect()
	{
		if (!visible) return new Rect(0, 0, 0, 0);
		float bottom = k.controlBar ? k.controlBar.GetVisibleHeight() : 0;
		float w = Mathf.Floor(width * kGlobals.skinSize);
		float h = Mathf.Floor(height * kGlobals.skinSize);
		return new Rect(Screen.width - w, Screen.height - bottom - h, w, h);
	}

	public override bool IsVisible()
	{
		return visible && enabled && gameObject.activeInHierarchy;
	}

	public virtual void OnGUI()
	{
		if (!visible || !k.zoom) return;
		GUI.depth = depth;
		rect = GetRect();
		float value = GUI.HorizontalSlider(rect, k.zoom.zoom, 0f, 1f);
		if (value != k.zoom.zoom) k.zoom.SetZoom(value);
	}
}
