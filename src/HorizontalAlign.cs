/// <summary>How a window is placed across the screen rect; None keeps its left position.</summary>
public enum HorizontalAlign
{
	None,
	Left,
	Center,
	Right
}
