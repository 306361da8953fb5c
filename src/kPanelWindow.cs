using UnityEngine;

/// <summary>
/// A small window without header or footer (an explanation beside a quiz window): drawn with the
/// skin's "Panel Window" style and placed by its owner (SetPosition), not aligned to the screen.
/// </summary>
[System.Serializable]
public class kPanelWindow : kCustomWindow
{
	public override void Awake()
	{
		horizontalAlign = HorizontalAlign.None;
		verticalAlign = VerticalAlign.None;
		base.Awake();
	}

	protected override GUIStyle GetCurrentWindowStyle()
	{
		GUISkin skin = k.skinManager ? k.skinManager.GetCurrentGUISkin() : GUI.skin;
		return skin.GetStyle("Panel Window");
	}
}
