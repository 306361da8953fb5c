/// <summary>The branches of a TemplateEventCaseGlobalState on a named state of the TemplateEventManager.</summary>
[System.Serializable]
public class TemplateEventManagerGlobalState
{
	public string stateName = string.Empty;
	public TemplateEventGlobalStateCase[] caseEvent = new TemplateEventGlobalStateCase[0];
}
