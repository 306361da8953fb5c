/// <summary>
/// Which property objects are collected by: prefixes, tags or layers.
/// </summary>
public enum FacingCollectBy
{
	Prefixes,
	Tags,
	Layers
}
