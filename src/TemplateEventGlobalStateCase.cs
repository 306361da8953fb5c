/// <summary>One branch of a TemplateEventCaseGlobalState: the events started when the state has this value.</summary>
[System.Serializable]
public class TemplateEventGlobalStateCase
{
	public string value = string.Empty;
	public TemplateEvent[] events = new TemplateEvent[0];
}
