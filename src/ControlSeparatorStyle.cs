/// <summary>
/// Separator style values: None (the zero default), Space or Line.
/// </summary>
public enum ControlSeparatorStyle
{
	None,
	Space,
	Line
}
