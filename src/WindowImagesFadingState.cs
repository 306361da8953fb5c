/// <summary>Whether a gallery is cross-fading to another image.</summary>
public enum WindowImagesFadingState
{
	None,
	Fading
}
