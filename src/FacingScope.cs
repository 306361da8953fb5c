/// <summary>Where FacingGlobal collects its objects: the whole scene, or its own children.</summary>
public enum FacingScope
{
	Global,
	Children
}
