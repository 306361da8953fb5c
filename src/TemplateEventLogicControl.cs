using UnityEngine;

/// <summary>
/// Starts a quiz or game on a LogicControl: its own queue (StartQueue), the logic at logicIndex, the
/// queue given as a comma list of logic indexes in gameQueue, or the logic logicReference.
/// </summary>
[System.Serializable]
public class TemplateEventLogicControl : TemplateEvent
{
	public LogicControl logicControl;
	public TemplateEventLogicActionType actionType = TemplateEventLogicActionType.StartQueue;
	public int logicIndex;
	public string gameQueue = string.Empty;
	public Logic logicReference;

	/// <summary>The control set here, else one on this object, else the first in the scene.</summary>
	public virtual LogicControl GetLogicControl()
	{
		if (!logicControl) logicControl = GetComponent<LogicControl>();
		if (!logicControl) logicControl = (LogicControl)FindObjectOfType(typeof(LogicControl));
		return logicControl;
	}

	public override void StartEventSpecific(object[] @params)
	{
		LogicControl control = GetLogicControl();
		if (!control) return;
		switch (actionType)
		{
			case TemplateEventLogicActionType.StartQueue: control.DoStartQueue(); break;
			case TemplateEventLogicActionType.StartLogicByIndex: control.DoStartLogicByIndex(logicIndex); break;
			case TemplateEventLogicActionType.StartSpecificQueue: control.DoStartSpecificQueue(gameQueue); break;
			case TemplateEventLogicActionType.StartLogicByReference: control.DoStartLogicByReference(logicReference); break;
		}
	}
}
