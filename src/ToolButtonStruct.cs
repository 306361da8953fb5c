using UnityEngine;

/// <summary>
/// One button of the tool bar: id (also the name of its click message, "OnToolButton" + id + "Click",
/// sent with this object), icons, whether it toggles and its state, whether it is shown and can be
/// pressed, and the rect the tool bar last laid it out in.
/// </summary>
[System.Serializable]
public class ToolButtonStruct
{
	public string id = string.Empty;
	public int order;
	/// <summary>Laid out from the bar's left edge instead of its right one.</summary>
	public bool alignLeft;
	public bool toggle;
	public bool state;
	public bool visible = true;
	public bool interactable = true;
	public Texture2D icon;
	public Texture2D iconEnabled;
	[System.NonSerialized]
	public Rect rect = new Rect(0, 0, 0, 0);

	public ToolButtonStruct()
	{
	}

	public ToolButtonStruct(string _id, int _order, bool _toggle, bool _alignLeft)
	{
		id = _id;
		order = _order;
		toggle = _toggle;
		alignLeft = _alignLeft;
	}
}
