/// <summary>
/// Whether the character's look is currently on the player (Focused) or away from it (Off).
/// </summary>
public enum NonPlayerCharacterControllerAttentionSwitchType
{
	Focused,
	Off
}
