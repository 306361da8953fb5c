/// <summary>What a TemplateEventLogicControl makes its LogicControl start.</summary>
[System.Serializable]
public enum TemplateEventLogicActionType
{
	StartQueue,
	StartLogicByIndex,
	StartSpecificQueue,
	StartLogicByReference
}
