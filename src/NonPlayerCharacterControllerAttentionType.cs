/// <summary>
/// How much attention the character pays to the player: Full looks at the camera, Partial looks at it
/// now and then, Ignore looks around.
/// </summary>
public enum NonPlayerCharacterControllerAttentionType
{
	Full,
	Partial,
	Ignore
}
