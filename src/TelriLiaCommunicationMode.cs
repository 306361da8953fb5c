/// <summary>How the scene talks to the TelriLia page: through the service's events (k.events).</summary>
public enum TelriLiaCommunicationMode
{
	InternalService
}
