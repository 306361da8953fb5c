/// <summary>
/// What a link opens: a 3D scene or a web page.
/// </summary>
public enum LinkType
{
	Scene3D,
	WebPage
}
