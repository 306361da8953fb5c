/// <summary>How an orbit camera zooms: by moving toward its target, by field of view, or by orthographic size.</summary>
public enum ZoomMethod
{
	Position,
	FieldOfView,
	Orthographic
}
