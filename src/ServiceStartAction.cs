/// <summary>What the service does once it is ready: Wait for the user.</summary>
public enum ServiceStartAction
{
	Wait
}
