using UnityEngine;

/// <summary>
/// The state of one mouse button for CommonClickHandler: held (buttonDown), a click (pressed and
/// released without dragging, kept until Reset) and dragging (moved past the threshold while held).
/// </summary>
[System.Serializable]
public class CommonClickHandlerButtonState
{
	public int button;
	public bool buttonDown;
	public bool click;
	public bool drag;
	public Vector2 downPosition;
	public bool pressedFree;

	public CommonClickHandlerButtonState(int _button)
	{
		button = _button;
	}
}
