/// <summary>The old horizontal alignment of the corner camera, migrated to HorizontalAlign.</summary>
public enum HorzAlign
{
	Left,
	Right,
	Center
}
