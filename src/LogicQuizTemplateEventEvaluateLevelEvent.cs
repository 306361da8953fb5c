/// <summary>The events a LogicQuizTemplateEvent starts on exit when the right answers are at most maximumEvaluateLevel.</summary>
[System.Serializable]
public class LogicQuizTemplateEventEvaluateLevelEvent
{
	public int maximumEvaluateLevel;
	public TemplateEvent[] events = new TemplateEvent[0];
}
