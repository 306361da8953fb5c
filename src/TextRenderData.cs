using UnityEngine;

/// <summary>
/// A text of a layout window read from the language XML: the raw text (for speech), the text shown
/// (converted for right-to-left languages when it is a language text), and its drawing as a label
/// whose click asks the window for speech.
/// </summary>
[System.Serializable]
public class TextRenderData
{
	public string text = string.Empty;
	public string rawText = string.Empty;
	/// <summary>False for the data attributes (nolang_*): they are never converted.</summary>
	public bool languageText = true;

	private float wrappedWidth = -1f;
	private GUIStyle wrappedStyle;
	private string wrappedText = string.Empty;

	public TextRenderData(string _rawText, bool _languageText)
	{
		languageText = _languageText;
		SetText(_rawText);
	}

	public virtual void SetText(string _rawText)
	{
		rawText = _rawText ?? string.Empty;
		text = (languageText && IsRightToLeft()) ? kConverter.TextToRTL(rawText) : rawText;
		wrappedWidth = -1f;
	}

	public virtual string GetRawText()
	{
		return rawText;
	}

	/// <summary>The text shown; a right-to-left text given a width and a style is wrapped to that width.</summary>
	public virtual string GetText(float width, GUIStyle style)
	{
		if (width <= 0 || style == null || !languageText || !IsRightToLeft()) return text;
		if (width != wrappedWidth || style != wrappedStyle)
		{
			wrappedText = kConverter.TextToRTL(rawText, width, style);
			wrappedWidth = width;
			wrappedStyle = style;
		}
		return wrappedText;
	}

	/// <summary>Draws the text as a label of the width; returns the rect it took (the layout's dummy rect while laying out).</summary>
	public virtual Rect Render(float width, GUIStyle style, GUILayoutOption[] options, bool isRTL, WindowBase window)
	{
		GUILayout.Label(GetText(width - style.padding.horizontal, style), style, options);
		Rect rect = GUILayoutUtility.GetLastRect();
		Event current = Event.current;
		if (window && current != null && current.type == EventType.MouseUp && rect.Contains(current.mousePosition)) window.GetSpeech(this);
		return rect;
	}

	protected static bool IsRightToLeft()
	{
		return k.data && k.data.IsRightToLeft();
	}
}
