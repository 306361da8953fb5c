/// <summary>How the camera manager changes from one camera to another.</summary>
public enum CameraChangeMethod
{
	Switch,
	Fade,
	Fly
}
