/// <summary>The fade that a window is running: none, fading in (Show) or fading out (Hide).</summary>
public enum GUIFadingState
{
	None,
	FadingIn,
	FadingOut
}
