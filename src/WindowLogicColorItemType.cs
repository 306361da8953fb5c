/// <summary>An item of a colour-logic group: a button with a label, or the image of the window.</summary>
public enum WindowLogicColorItemType
{
	Button,
	Image
}
