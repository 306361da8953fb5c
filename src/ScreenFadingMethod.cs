/// <summary>Animated: the fade screen follows its colour; Scriptable: it runs FadeIn/FadeOut.</summary>
public enum ScreenFadingMethod
{
	Animated,
	Scriptable
}
