/// <summary>
/// Projection of an OrthoSwitchData camera: two resting states, plus the two blends that
/// SetOrthographic starts.
/// </summary>
public enum OrthoSwitchState
{
	Ortho,
	Perspective,
	OrthoToPerspective,
	PerspectiveToOrtho
}
