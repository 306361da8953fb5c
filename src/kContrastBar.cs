using UnityEngine;

/// <summary>
/// The contrast slider: while shown (visible) it sits at the right edge under the tool bar and sets
/// the contrast through kContrast.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Control/Contrast Bar")]
public class kContrastBar : kGUIBase
{
	public bool visible;
	public float width = 200f;
	public float height = 24f;

	public kContrastBar()
	{
		depth = -200;
	}

	public override Rect GetRect()
	{
		if (!visible) return new Rect(0, 0, 0, 0);
		float top = k.toolBar ? k.toolBar.GetVisibleHeight() : 0;
		float w = Mathf.Floor(width * kGlobals.skinSize);
		return new Rect(Screen.width - w, top, w, Mathf.Floor(height * kGlobals.skinSize));
	}

	public override bool IsVisible()
	{
		return visible && enabled && gameObject.activeInHierarchy;
	}

	public virtual void OnGUI()
	{
		if (!visible) return;
		GUI.depth = depth;
		rect = GetRect();
		float value = GUI.HorizontalSlider(rect, kGlobals.contrast, 0f, 1f);
		if (value != kGlobals.contrast && k.contrast) k.contrast.SetContrast(value);
	}
}
