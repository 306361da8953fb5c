/// <summary>Who asks a player control to change a setting.</summary>
public enum SenderType
{
	Anything,
	Value
}
