/// <summary>The events of one question of a LogicQuizTemplateEvent: on its start, on a right and on a wrong answer.</summary>
[System.Serializable]
public class LogicQuizTemplateEventQuestionEvent
{
	public TemplateEvent[] startEvents = new TemplateEvent[0];
	public TemplateEvent[] rightEvents = new TemplateEvent[0];
	public TemplateEvent[] wrongEvents = new TemplateEvent[0];
}
