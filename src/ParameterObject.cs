/// <summary>One name=value pair of a request's query string.</summary>
[System.Serializable]
public class ParameterObject
{
	public string name;
	public string value;

	public ParameterObject(string name, string value)
	{
		this.name = name;
		this.value = value;
	}
}
