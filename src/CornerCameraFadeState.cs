/// <summary>
/// Fade state of the corner camera: None, FadingIn or FadingOut.
/// </summary>
public enum CornerCameraFadeState
{
	None,
	FadingIn,
	FadingOut
}
