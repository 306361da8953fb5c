/// <summary>
/// Where the joystick sits across the screen: left, centre or right.
/// </summary>
public enum JoystickHorizontalAlign
{
	Left,
	Center,
	Right
}
