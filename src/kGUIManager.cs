using UnityEngine;

/// <summary>
/// Answers whether the pointer is over the player's bars: the tool bar, the control bar and an open
/// popup menu (pages, windows, the contrast and zoom bars and the menu button are asked separately).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Control/GUI Manager")]
public class kGUIManager : kAsset
{
	public virtual kGUIBase[] GetGUIElements()
	{
		return new kGUIBase[] { k.toolBar, k.controlBar, k.popupMenu };
	}

	public virtual bool IsMouseOverAnyGUI()
	{
		foreach (kGUIBase element in GetGUIElements()) if (element && element.IsMouseOver()) return true;
		return false;
	}

	public virtual bool IsTouchOverAnyGUI()
	{
		foreach (kGUIBase element in GetGUIElements()) if (element && element.IsTouchOver()) return true;
		return false;
	}
}
