using UnityEngine;

/// <summary>
/// A slider at the right edge of the screen (contrast, zoom): while shown (visible) it sets its value,
/// 0 to 1, through its manager.
/// </summary>
[System.Serializable]
public class kSliderBar : kGUIBase
{
	public bool visible;
	public float width = 200f;
	public float height = 24f;

	public kSliderBar()
	{
		depth = -200;
	}

	/// <summary>The top of the slider of that height.</summary>
	protected virtual float GetTop(float h)
	{
		return 0;
	}

	protected virtual float GetValue()
	{
		return 0;
	}

	/// <summary>Hands a value the user set on to the manager.</summary>
	protected virtual void SetValue(float value)
	{
	}

	public override Rect GetRect()
	{
		if (!visible) return new Rect(0, 0, 0, 0);
		float w = Mathf.Floor(width * kGlobals.skinSize);
		float h = Mathf.Floor(height * kGlobals.skinSize);
		return new Rect(Screen.width - w, GetTop(h), w, h);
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
		float value = GUI.HorizontalSlider(rect, GetValue(), 0f, 1f);
		if (value != GetValue()) SetValue(value);
	}
}
