/// <summary>The symbol drawn at an end of a callout line.</summary>
public enum LineEndSymbol
{
	None,
	Cone,
	Disc,
	Sphere,
	Ring
}
