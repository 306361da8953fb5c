/*
 * Stores the contrast setting and reports whether the pointer is over its bar; both queries give
 * false while no bar exists.
 */
using UnityEngine;

/// <summary>The contrast setting (kGlobals.contrast, 0..1) and its bar.</summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Control/Contrast")]
public class kContrast : kAsset
{
	public virtual void SetContrast(float value)
	{
		// Clamp01 turns 1.4 into 1 and -0.2 into 0, and the event carries the clamped value.
		kGlobals.contrast = Mathf.Clamp01(value);
		if (k.events) k.events.SendEvent("OnContrastChanged", new object[] { kGlobals.contrast });
	}

	public virtual bool IsMouseOverBar()
	{
		return k.contrastBar && k.contrastBar.IsMouseOver();
	}

	public virtual bool IsTouchOverBar()
	{
		return k.contrastBar && k.contrastBar.IsTouchOver();
	}
}
