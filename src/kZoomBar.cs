using UnityEngine;

/// <summary>
/// The zoom slider: while shown (visible) it sits at the right edge above the control bar and sets
/// the zoom through kZoom.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Control/Zoom Bar")]
public class kZoomBar : kSliderBar
{
	protected override float GetTop(float h)
	{
		return Screen.height - (k.controlBar ? k.controlBar.GetVisibleHeight() : 0) - h;
	}

	protected override float GetValue()
	{
		return k.zoom.zoom;
	}

	protected override void SetValue(float value)
	{
		k.zoom.SetZoom(value);
	}

	public override void OnGUI()
	{
		if (k.zoom) base.OnGUI();
	}
}
