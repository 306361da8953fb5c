/// <summary>The events a toggle button starts while the control-bar button <c>button</c> is the current one.</summary>
[System.Serializable]
public class TemplateEventButtonToggleEvent
{
	public ControlButtonStruct button = new ControlButtonStruct();
	public TemplateEvent[] onEnable = new TemplateEvent[0];
	public TemplateEvent[] onDisable = new TemplateEvent[0];
}
