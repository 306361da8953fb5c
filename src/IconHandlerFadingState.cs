/// <summary>
/// An icon's fade: none, fading in, or fading out.
/// </summary>
public enum IconHandlerFadingState
{
	None,
	FadingIn,
	FadingOut
}
