/// <summary>The fade of a camera change: to which camera, with which method and speed.</summary>
[System.Serializable]
public class FadingStruct
{
	public kCameraControl fromCamera;
	public kCameraControl toCamera;
	public FadingMethod method = FadingMethod.SolidColor;
	public float speed = 1f;
}
