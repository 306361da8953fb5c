/// <summary>What the camera fader covers the screen with during a camera change.</summary>
public enum FadingMethod
{
	None,
	SolidColor,
	Texture,
	CameraView
}
