/// <summary>The fade of the picture menu.</summary>
public enum MainMenuAminosavakFadingState
{
	None,
	FadingIn,
	FadingOut
}
