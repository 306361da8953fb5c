/// <summary>The old vertical alignment of the corner camera, migrated to VerticalAlign.</summary>
public enum VertAlign
{
	Top,
	Bottom,
	Center
}
