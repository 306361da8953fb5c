/// <summary>
/// Image style of a control button; None is the zero default.
/// </summary>
public enum ControlButtonImageStyle
{
	None,
	Normal,
	Separated
}
