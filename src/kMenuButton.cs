using UnityEngine;

/// <summary>
/// The button back to the 3D menu, at the top left under the tool bar while the 3D menu is shown
/// (kGlobals.menu3DVisible); a click sends OnExecuteMenu3D.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Control/Menu Button")]
public class kMenuButton : kGUIBase
{
	public float size = 48f;
	public float margin = 8f;
	public Texture2D icon;

	public kMenuButton()
	{
		depth = -200;
	}

	public override Rect GetRect()
	{
		if (!kGlobals.menu3DVisible) return new Rect(0, 0, 0, 0);
		float top = k.toolBar ? k.toolBar.GetVisibleHeight() : 0;
		float m = Mathf.Floor(margin * kGlobals.skinSize);
		float s = Mathf.Floor(size * kGlobals.skinSize);
		return new Rect(m, top + m, s, s);
	}

	public virtual bool IsMouseOverButton()
	{
		return IsMouseOver();
	}

	public virtual bool IsTouchOverButton()
	{
		return IsTouchOver();
	}

	public virtual void OnGUI()
	{
		rect = GetRect();
		if (rect.width <= 0) return;
		GUI.depth = depth;
		GUISkin skin = GetSkin();
		GUIContent content = icon ? new GUIContent(icon) : new GUIContent("3D");
		if (GUI.Button(rect, content, GetStyle(skin, "Menu Button", skin.button)) && k.events) k.events.SendEvent("OnExecuteMenu3D", new object[0]);
	}
}
