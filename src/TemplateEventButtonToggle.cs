using UnityEngine;

/// <summary>
/// A two-state button event (id, details and colour describe the button): starting it flips its state
/// through SetOn / SetOff, which start the onEnable or onDisable events of every buttonEvents entry;
/// StartButtonEventOnEnable/OnDisable start those of one entry.
/// </summary>
[System.Serializable]
public class TemplateEventButtonToggle : TemplateEvent
{
	public string id = string.Empty;
	public string details = string.Empty;
	public Color color = Color.white;
	public TemplateEventButtonToggleEvent[] buttonEvents = new TemplateEventButtonToggleEvent[0];
	public bool state;

	/// <summary>A toggle without an id is known by its object's name.</summary>
	public virtual void Awake()
	{
		if (string.IsNullOrEmpty(id)) id = gameObject.name;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public override void StartEventSpecific(object[] @params)
	{
		if (state) SetOff();
		else SetOn();
	}

	public virtual void SetOn()
	{
		for (int i = 0; i < buttonEvents.Length; i++) StartButtonEventOnEnable(i);
		state = true;
	}

	public virtual void SetOff()
	{
		for (int i = 0; i < buttonEvents.Length; i++) StartButtonEventOnDisable(i);
		state = false;
	}

	public virtual void StartButtonEventOnEnable(int index)
	{
		state = true;
		if (index < 0 || index >= buttonEvents.Length || buttonEvents[index] == null) return;
		StartEvents(buttonEvents[index].onEnable);
	}

	public virtual void StartButtonEventOnDisable(int index)
	{
		state = false;
		if (index < 0 || index >= buttonEvents.Length || buttonEvents[index] == null) return;
		StartEvents(buttonEvents[index].onDisable);
	}

	protected virtual void StartEvents(TemplateEvent[] events)
	{
		for (int i = 0; i < events.Length; i++)
			if (events[i]) events[i].StartEvent();
	}
}
