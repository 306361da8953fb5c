/// <summary>Where a window header puts its title: beside the icon, or centred.</summary>
public enum WindowTitleAlign
{
	Side,
	Center
}
