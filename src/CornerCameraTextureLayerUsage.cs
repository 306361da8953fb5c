/// <summary>Which layer the corner view is drawn on: the first one its host camera sees, or a given one.</summary>
public enum CornerCameraTextureLayerUsage
{
	FirstSeenLayer,
	SpecificLayer
}
