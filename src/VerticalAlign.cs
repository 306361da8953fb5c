/// <summary>How a window is placed down the screen rect; None keeps its top position.</summary>
public enum VerticalAlign
{
	None,
	Top,
	Center,
	Bottom
}
