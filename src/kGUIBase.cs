using UnityEngine;

/// <summary>
/// The base of the player's own GUI elements (bars, pages, menus). Each keeps the screen rect it was
/// last drawn in (GUI coordinates, y down); the pointer is over it while it is enabled, visible and the
/// rect holds the mouse or a touch. kInput asks these through IsMouseOver/IsTouchOver.
/// </summary>
[System.Serializable]
public class kGUIBase : kAsset
{
	public int depth = 0;
	[System.NonSerialized]
	public Rect rect = new Rect(0, 0, 0, 0);

	public virtual Rect GetRect()
	{
		return rect;
	}

	public virtual bool IsVisible()
	{
		Rect r = GetRect();
		return enabled && gameObject.activeInHierarchy && r.width > 0 && r.height > 0;
	}

	public virtual bool IsMouseOver()
	{
		return IsVisible() && GetRect().Contains(kUtils.ReverseY(Input.mousePosition));
	}

	public virtual bool IsTouchOver()
	{
		if (!IsVisible()) return false;
		Rect r = GetRect();
		foreach (Touch touch in Input.touches)
			if (r.Contains(new Vector2(touch.position.x, kUtils.ReverseY(touch.position.y)))) return true;
		return false;
	}

	/// <summary>The current skin of the skin manager, else the default one.</summary>
	public static GUISkin GetSkin()
	{
		GUISkin skin = k.skinManager ? k.skinManager.GetCurrentGUISkin() : null;
		return skin ? skin : GUI.skin;
	}

	/// <summary>The skin's style of that name, else the fallback.</summary>
	public static GUIStyle GetStyle(GUISkin skin, string name, GUIStyle fallback)
	{
		GUIStyle style = skin ? skin.FindStyle(name) : null;
		return style ?? fallback;
	}
}
