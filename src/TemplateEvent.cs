using UnityEngine;

/// <summary>
/// A scene-scripted event: StartEvent runs the action of its type (StartEventSpecific, nothing for the
/// plain event, which only groups others) and then starts its linkedEvents with the same parameters.
/// An event already running is not started again by a loop of links.
/// </summary>
[System.Serializable]
public class TemplateEvent : MonoBehaviour
{
	public TemplateEvent[] linkedEvents = new TemplateEvent[0];

	[System.NonSerialized]
	protected bool starting;

	public virtual void StartEvent()
	{
		StartEvent(null);
	}

	public virtual void StartEvent(object[] @params)
	{
		if (starting) return;
		starting = true;
		try
		{
			StartEventSpecific(@params);
			for (int i = 0; i < linkedEvents.Length; i++)
				if (linkedEvents[i]) linkedEvents[i].StartEvent(@params);
		}
		finally
		{
			starting = false;
		}
	}

	/// <summary>The action of this event type.</summary>
	public virtual void StartEventSpecific(object[] @params)
	{
	}
}
