/// <summary>
/// A fade's phase: none running, fading in or fading out.
/// </summary>
public enum FadingState
{
	None,
	FadingIn,
	FadingOut
}
