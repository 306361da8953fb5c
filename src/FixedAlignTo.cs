/// <summary>What a fixed-position element is aligned to: the usable screen (kScreen.rect) or the whole screen.</summary>
public enum FixedAlignTo
{
	VirtualScreen,
	PhysicalScreen
}
