/// <summary>A message put aside to be sent again later: SendMessage(functionName, parameters).</summary>
[System.Serializable]
public class GameObjectReSendMessageStruct
{
	public string functionName;
	public object[] parameters;

	public GameObjectReSendMessageStruct(string functionName, object[] parameters)
	{
		this.functionName = functionName;
		this.parameters = parameters;
	}
}
