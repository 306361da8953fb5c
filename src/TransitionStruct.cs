/// <summary>
/// The camera change in progress: who from, who to, how, and how far it has got (smoothTime 0 to 1).
/// A class, so the fader and the readers of GetCurrentTransition share the same progress.
/// </summary>
[System.Serializable]
public class TransitionStruct
{
	public kCameraControl fromCamera;
	public kCameraControl toCamera;
	public CameraChangeMethod method;
	public FlyingStruct flyingStruct;
	public FadingStruct fadingStruct;
	public float smoothTime;
}
