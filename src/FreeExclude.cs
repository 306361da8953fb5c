/// <summary>
/// Kinds of element that can be excluded, from GUI and text variants to bars, buttons and the
/// screen.
/// </summary>
public enum FreeExclude
{
	GUI,
	GUIElement,
	Text,
	Text2D,
	Text3D,
	Joystick,
	ContrastBar,
	ZoomBar,
	MenuButton,
	Screen
}
