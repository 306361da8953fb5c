/// <summary>
/// How a virtual camera menu panel lays out its buttons: around the dial in the scene (3D) or as a flat
/// row on the two eye halves of the screen (2D).
/// </summary>
public enum VirtualCameraMenuPanelButtonLayoutMode
{
	Layout3D,
	Layout2D
}
