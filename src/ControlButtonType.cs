/// <summary>
/// Six control button types, including separator and image; None is zero.
/// </summary>
public enum ControlButtonType
{
	None,
	Button,
	ButtonFixed,
	ButtonStretched,
	Separator,
	Image
}
