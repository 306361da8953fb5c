/// <summary>How the service quits: by an ApplicationQuitEvent sent to the player (OnExternalApplicationQuit).</summary>
public enum ServiceQuitAction
{
	ExternalApplicationQuitEvent
}
