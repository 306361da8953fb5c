/// <summary>
/// What a related item refers to; Scene is its only value.
/// </summary>
public enum RelatedType
{
	Scene
}
