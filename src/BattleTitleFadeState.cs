/// <summary>The fade of the title banner.</summary>
public enum BattleTitleFadeState
{
	None,
	FadingIn,
	FadingOut
}
