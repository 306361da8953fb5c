/// <summary>Marks of a camera: Animated moves on its own, SwitchOnly is never flown to or from.</summary>
public enum CameraFlag
{
	Animated,
	SwitchOnly
}
