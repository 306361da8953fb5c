using UnityEngine;

/// <summary>
/// The contrast slider: while shown (visible) it sits at the right edge under the tool bar and sets
/// the contrast through kContrast.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Control/Contrast Bar")]
public class kContrastBar : kSliderBar
{
	protected override float GetTop(float h)
	{
		return k.toolBar ? k.toolBar.GetVisibleHeight() : 0;
	}

	protected override float GetValue()
	{
		return kGlobals.contrast;
	}

	protected override void SetValue(float value)
	{
		if (k.contrast) k.contrast.SetContrast(value);
	}
}
