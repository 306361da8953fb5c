using UnityEngine;

/// <summary>
/// The bar along the bottom of the screen holding the control buttons in their order (from the right
/// edge in right-to-left languages): fixed buttons as wide as their style, others as their caption and
/// icon, stretched ones sharing the width left, separators as a gap (with a line for the Line style).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Control/Control Bar")]
public class kControlBar : kBar
{
	public float separatorWidth = 12f;
	public float padding = 6f;

	public kControlBar()
	{
		height = 56f;
	}

	public override Rect GetRect()
	{
		float visibleHeight = GetVisibleHeight();
		return new Rect(0, Screen.height - visibleHeight, Screen.width, visibleHeight);
	}

	public virtual GUIStyle GetButtonStyle(GUISkin skin, ControlButtonStruct button)
	{
		string name = "Control Button" + (button.isFixed ? " Fixed" : "") + (button.state ? " Enabled" : " Disabled");
		return GetStyle(skin, name, skin.button);
	}

	/// <summary>The width of a button on the bar; 0 for a stretched one, which takes its share of what is left.</summary>
	public virtual float GetButtonWidth(GUISkin skin, ControlButtonStruct button, float buttonHeight)
	{
		if (button.IsSeparator()) return Mathf.Floor(separatorWidth * kGlobals.skinSize);
		if (button.type == ControlButtonType.ButtonStretched) return 0;
		if (button.type == ControlButtonType.Image)
		{
			Texture2D image = button.state ? button.iconEnabled : button.iconDisabled;
			return image ? Mathf.Floor(image.width * buttonHeight / Mathf.Max(1, image.height)) : buttonHeight;
		}
		GUIStyle style = GetButtonStyle(skin, button);
		if (button.isFixed && style.fixedWidth > 0) return style.fixedWidth;
		float width = style.padding.left + style.padding.right + style.CalcSize(new GUIContent(button.text)).x;
		if (button.hasIcon) width += (button.state ? button.iconEnabled : button.iconDisabled).width;
		return Mathf.Ceil(width);
	}

	public virtual void OnGUI()
	{
		rect = GetRect();
		if (rect.height <= 0) return;
		GUI.depth = depth;
		GUISkin skin = GetSkin();
		float full = Mathf.Floor(height * kGlobals.skinSize);
		Rect bar = new Rect(0, rect.y, Screen.width, full);
		GUI.Box(bar, GUIContent.none, GetStyle(skin, "Control Bar", skin.box));
		if (!k.controlButtons || !k.controlButtons.IsInitialized()) return;
		ControlButtonStruct[] buttons = k.controlButtons.GetVisibleButtons();
		float gap = Mathf.Floor(padding * kGlobals.skinSize);
		float buttonHeight = full - 2 * gap;
		float[] widths = new float[buttons.Length];
		float used = gap;
		int stretched = 0;
		for (int i = 0; i < buttons.Length; i++)
		{
			widths[i] = GetButtonWidth(skin, buttons[i], buttonHeight);
			if (widths[i] == 0) stretched++;
			used += widths[i] + gap;
		}
		float share = stretched > 0 ? Mathf.Max(buttonHeight, Mathf.Floor((Screen.width - used) / stretched)) : 0;
		bool rtl = k.data && k.data.IsRightToLeft();
		float x = gap;
		for (int i = 0; i < buttons.Length; i++)
		{
			ControlButtonStruct button = buttons[i];
			float width = widths[i] == 0 ? share : widths[i];
			button.rect = new Rect(rtl ? Screen.width - x - width : x, bar.y + gap, width, buttonHeight);
			x += width + gap;
			if (button.IsSeparator())
			{
				if (button.separatorStyle == ControlSeparatorStyle.Line)
					GUI.Box(new Rect(button.rect.center.x - 1, button.rect.y, 2, button.rect.height), GUIContent.none, GetStyle(skin, "Control Separator", skin.box));
				continue;
			}
			GUIContent content;
			if (button.type == ControlButtonType.Image) content = new GUIContent(button.state ? button.iconEnabled : button.iconDisabled);
			else content = new GUIContent(button.text, button.hasIcon ? (button.state ? button.iconEnabled : button.iconDisabled) : null);
			if (GUI.Button(button.rect, content, GetButtonStyle(skin, button))) k.controlButtons.ButtonClick(button);
		}
	}
}
