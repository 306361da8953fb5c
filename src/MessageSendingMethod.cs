/// <summary>How the event hub hands a message to a registered receiver: to that object, or to it and its children.</summary>
public enum MessageSendingMethod
{
	Send,
	Broadcast
}
