/// <summary>
/// Where the joystick sits up the screen: top, centre or bottom.
/// </summary>
public enum JoystickVerticalAlign
{
	Top,
	Center,
	Bottom
}
