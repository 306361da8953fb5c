/*
 * Keeps the open popup as the parentButton reference. Show and Hide set it along with that
 * button's expanded flag, and IsOpen tests it. OnGUI rebuilds rect on each GUI pass, so the
 * inherited mouse and touch tests read the latest layout. Hide also zeroes rect.
 */
using UnityEngine;

/// <summary>
/// The popup of a control button with popup buttons: its shown children in a column above the
/// button (below it when there is no room). A click on a child goes to kControlButtons; a click
/// outside closes the popup.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Control/Popup Menu")]
public class kPopupMenu : kGUIBase
{
	public float itemHeight = 32f;

	[System.NonSerialized]
	public ControlButtonStruct parentButton;

	public kPopupMenu()
	{
		depth = -300;
	}

	public virtual void Show(ControlButtonStruct button)
	{
		parentButton = button;
		if (button != null) button.expanded = true;
	}

	public virtual void Hide()
	{
		if (parentButton != null) parentButton.expanded = false;
		parentButton = null;
		rect = new Rect(0, 0, 0, 0);
	}

	public virtual void Toggle(ControlButtonStruct button)
	{
		// Toggling the button that is already shown closes the popup; any other button replaces
		// it.
		if (parentButton == button) Hide();
		else Show(button);
	}

	public virtual bool IsOpen()
	{
		return parentButton != null;
	}

	public override bool IsVisible()
	{
		return IsOpen() && base.IsVisible();
	}

	public virtual bool IsMouseOverMenu()
	{
		return IsMouseOver();
	}

	public virtual void OnGUI()
	{
		if (!IsOpen()) return;
		GUI.depth = depth;
		GUISkin skin = GetSkin();
		GUIStyle style = GetStyle(skin, "Control Popup Button", skin.button);
		System.Collections.Generic.List<ControlButtonStruct> items = new System.Collections.Generic.List<ControlButtonStruct>();
		foreach (ControlButtonStruct child in parentButton.popupButtons)
			if (child.visible && !child.forceHidden && child.IsButton()) items.Add(child);
		float height = Mathf.Floor(itemHeight * kGlobals.skinSize);
		float width = parentButton.rect.width;
		foreach (ControlButtonStruct child in items) width = Mathf.Max(width, style.CalcSize(new GUIContent(child.text)).x);
		float total = height * items.Count;
		// Example: itemHeight 32 at skinSize 1.5 gives 48 per item, and 3 items give 144. A parent
		// at y 100 gives y -44, so the column goes below the parent instead.
		float y = parentButton.rect.y - total;
		if (y < 0) y = parentButton.rect.yMax;
		// The x is clamped so that the widest item stays on screen.
		rect = new Rect(Mathf.Clamp(parentButton.rect.x, 0, Mathf.Max(0, Screen.width - width)), y, width, total);
		Event e = Event.current;
		// Clicks on the parent button itself are not treated as outside clicks here.
		if (e != null && e.type == EventType.MouseDown && !rect.Contains(e.mousePosition) && !parentButton.rect.Contains(e.mousePosition))
		{
			Hide();
			return;
		}
		for (int i = 0; i < items.Count; i++)
		{
			// Each child's rect is stored on it for this GUI pass.
			items[i].rect = new Rect(rect.x, rect.y + i * height, width, height);
			Texture2D icon = items[i].hasIcon ? (items[i].state ? items[i].iconEnabled : items[i].iconDisabled) : null;
			if (GUI.Button(items[i].rect, new GUIContent(items[i].text, icon), style) && k.controlButtons) k.controlButtons.ButtonClick(items[i]);
		}
	}
}
