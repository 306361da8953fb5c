using UnityEngine;

/// <summary>
/// The bar along the top of the screen holding the tool buttons: history buttons from the left edge,
/// the others from the right edge, each a square as high as the bar.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Control/Tool Bar")]
public class kToolBar : kBar
{
	public float buttonSpacing = 4f;

	[System.NonSerialized]
	public bool exitIconVisible = true;
	[System.NonSerialized]
	public int historyLength;
	[System.NonSerialized]
	public int historyId;

	public virtual void SetExitIconVisible(bool _visible)
	{
		exitIconVisible = _visible;
		if (k.toolButtons) k.toolButtons.UpdateButtons();
	}

	/// <summary>The player's scene history: its length and the position of the current scene in it.</summary>
	public virtual void SetBundleHistory(int length, int id)
	{
		historyLength = length;
		historyId = id;
		if (k.toolButtons) k.toolButtons.UpdateButtons();
	}

	/// <summary>Once the scene is ready, the player is asked for its scene history (SetBundleHistory).</summary>
	public virtual void OnReady(object[] _params)
	{
		if (RenderPlayer.renderPlayer) RenderPlayer.renderPlayer.StartCoroutine(RenderPlayer.renderPlayer.RequestForBundleHistory());
	}

	public override Rect GetRect()
	{
		return new Rect(0, 0, Screen.width, GetVisibleHeight());
	}

	/// <summary>Places the shown buttons: those aligned left from the left edge, the others from the right edge.</summary>
	public virtual void LayoutButtons()
	{
		if (!k.toolButtons) return;
		k.toolButtons.UpdateButtons();
		ToolButtonStruct[] buttons = k.toolButtons.GetVisibleButtons();
		float full = Mathf.Floor(height * kGlobals.skinSize);
		float y = GetVisibleHeight() - full;
		float spacing = buttonSpacing * kGlobals.skinSize;
		float left = spacing;
		float right = Screen.width - spacing;
		for (int i = 0; i < buttons.Length; i++)
			if (buttons[i].alignLeft)
			{
				buttons[i].rect = new Rect(left, y, full, full);
				left += full + spacing;
			}
		for (int i = buttons.Length - 1; i >= 0; i--)
			if (!buttons[i].alignLeft)
			{
				right -= full;
				buttons[i].rect = new Rect(right, y, full, full);
				right -= spacing;
			}
	}

	public virtual void LateUpdate()
	{
		LayoutButtons();
	}

	public virtual void OnGUI()
	{
		rect = GetRect();
		if (rect.height <= 0) return;
		GUI.depth = depth;
		GUISkin skin = GetSkin();
		float full = Mathf.Floor(height * kGlobals.skinSize);
		GUI.Box(new Rect(0, rect.height - full, Screen.width, full), GUIContent.none, GetStyle(skin, "Tool Bar", skin.box));
		if (!k.toolButtons) return;
		LayoutButtons();
		GUIStyle style = GetStyle(skin, "Tool Button", skin.button);
		foreach (ToolButtonStruct button in k.toolButtons.GetVisibleButtons())
		{
			Texture2D icon = button.state && button.iconEnabled ? button.iconEnabled : button.icon;
			GUIContent content = icon ? new GUIContent(icon) : new GUIContent(button.id);
			bool wasEnabled = GUI.enabled;
			GUI.enabled = wasEnabled && button.interactable;
			if (GUI.Button(button.rect, content, style)) k.toolButtons.ButtonClick(button);
			GUI.enabled = wasEnabled;
		}
	}
}
