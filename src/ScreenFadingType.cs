/// <summary>
/// The fade a screen runs: none, fading in or out.
/// </summary>
public enum ScreenFadingType
{
	None,
	FadeIn,
	FadeOut
}
