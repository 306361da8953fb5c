using UnityEngine;

/// <summary>
/// A side page of the player (help, info, settings, export, related scenes): it slides in from the
/// right edge (the left one in right-to-left languages) between the tool bar and the control bar, and
/// takes its visible width from the scene's screen rect (kScreen). The page manager opens and closes
/// it; its title and text are the language's UI texts pages/&lt;pageId&gt;/title and text.
/// </summary>
[System.Serializable]
public class kPage : kGUIBase
{
	public string pageId = string.Empty;
	public float width = 320f;
	/// <summary>Share of the width slid in or out per second.</summary>
	public float slideSpeed = 4f;

	[System.NonSerialized]
	public PageState state = PageState.None;
	[System.NonSerialized]
	public float visibleAmount;

	public virtual void Open()
	{
		if (state == PageState.None || state == PageState.Closing) state = PageState.Opening;
	}

	public virtual void Close()
	{
		if (state == PageState.Opened || state == PageState.Opening) state = PageState.Closing;
	}

	public virtual void Update()
	{
		if (state == PageState.Opening)
		{
			visibleAmount = Mathf.Min(1f, visibleAmount + slideSpeed * Time.deltaTime);
			if (visibleAmount >= 1f) state = PageState.Opened;
		}
		else if (state == PageState.Closing)
		{
			visibleAmount = Mathf.Max(0f, visibleAmount - slideSpeed * Time.deltaTime);
			if (visibleAmount <= 0f) state = PageState.None;
		}
	}

	public virtual PageState GetPageState()
	{
		return state;
	}

	public virtual int GetWidth()
	{
		return Mathf.FloorToInt(width * kGlobals.skinSize);
	}

	public virtual float GetVisibleWidth()
	{
		return Mathf.Floor(GetWidth() * visibleAmount);
	}

	/// <summary>The width left for the page's content inside the page style's padding.</summary>
	public virtual int GetContentMaxWidth()
	{
		GUIStyle style = GetStyle(GetSkin(), "Page", GUI.skin.box);
		return Mathf.Max(0, GetWidth() - style.padding.left - style.padding.right);
	}

	public override Rect GetRect()
	{
		float top = k.toolBar && k.toolBar.enabled ? k.toolBar.GetVisibleHeight() : 0;
		float bottom = k.controlBar && k.controlBar.enabled ? k.controlBar.GetVisibleHeight() : 0;
		bool rtl = k.data && k.data.IsRightToLeft();
		float x = rtl ? GetVisibleWidth() - GetWidth() : Screen.width - GetVisibleWidth();
		return new Rect(x, top, GetWidth(), Mathf.Max(0, Screen.height - top - bottom));
	}

	public override bool IsVisible()
	{
		return enabled && gameObject.activeInHierarchy && state != PageState.None && GetVisibleWidth() > 0;
	}

	public virtual string GetText(string key)
	{
		string path = "pages/" + pageId + "/" + key;
		if (kData.language != null && kData.language.service != null && kJson.JsonContainsKey(kData.language.service, path))
			return kJson.JsonToString(kJson.JsonGetData(kData.language.service, path));
		return string.Empty;
	}

	public virtual void OnGUI()
	{
		if (state == PageState.None) return;
		GUI.depth = depth;
		GUISkin skin = GetSkin();
		GUIStyle style = GetStyle(skin, "Page", skin.box);
		rect = GetRect();
		GUI.Box(rect, GetText("title"), style);
		float close = 24f * kGlobals.skinSize;
		if (GUI.Button(new Rect(rect.xMax - close - style.padding.right, rect.y + style.padding.top, close, close), "X", GetStyle(skin, "Page Close Button", skin.button)) && k.control)
			k.control.SetPage(pageId, false);
		Rect content = new Rect(rect.x + style.padding.left, rect.y + style.padding.top + close, GetContentMaxWidth(), Mathf.Max(0, rect.height - style.padding.top - style.padding.bottom - close));
		DrawContent(content, skin);
	}

	protected virtual void DrawContent(Rect content, GUISkin skin)
	{
		string text = GetText("text");
		if (!kUtils.StringEmpty(text)) GUI.Label(content, text, GetStyle(skin, "Page Label", skin.label));
	}
}
