/// <summary>The state that a player bar shows.</summary>
public enum PlayerState
{
	Downloading,
	Playing,
	Paused
}
