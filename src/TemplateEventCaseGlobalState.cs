using System.Reflection;
using UnityEngine;

/// <summary>
/// Branches on the scene's global state: isEnabled or isDisabled by the kGlobals setting named in
/// globalState (e.g. "texts", "exercise", "vr"), the matching case of projectIdGlobalState by the scene
/// id, of languageGlobalState by the current language, and of templateManagerGlobalState by a named
/// state of the TemplateEventManager. Every matching branch is started.
/// </summary>
[System.Serializable]
public class TemplateEventCaseGlobalState : TemplateEvent
{
	public string globalState = string.Empty;
	public TemplateEvent[] isEnabled = new TemplateEvent[0];
	public TemplateEvent[] isDisabled = new TemplateEvent[0];
	public TemplateEventGlobalStateCase[] projectIdGlobalState = new TemplateEventGlobalStateCase[0];
	public TemplateEventGlobalStateCase[] languageGlobalState = new TemplateEventGlobalStateCase[0];
	public TemplateEventManagerGlobalState templateManagerGlobalState = new TemplateEventManagerGlobalState();

	public override void StartEventSpecific(object[] @params)
	{
		if (!string.IsNullOrEmpty(globalState)) StartEvents(GetGlobalState(globalState) ? isEnabled : isDisabled, @params);
		StartCases(projectIdGlobalState, k.data ? k.data.GetSceneId() : string.Empty, @params);
		StartCases(languageGlobalState, kGlobals.languageId, @params);
		if (templateManagerGlobalState.caseEvent.Length > 0)
		{
			TemplateEventManager manager = (TemplateEventManager)FindObjectOfType(typeof(TemplateEventManager));
			if (manager) StartCases(templateManagerGlobalState.caseEvent, manager.GetState(templateManagerGlobalState.stateName), @params);
		}
	}

	/// <summary>The value of a bool setting of kGlobals by its name; false for an unknown name.</summary>
	public virtual bool GetGlobalState(string stateName)
	{
		FieldInfo field = typeof(kGlobals).GetField(stateName, BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
		return field != null && field.FieldType == typeof(bool) && (bool)field.GetValue(null);
	}

	protected virtual void StartCases(TemplateEventGlobalStateCase[] cases, string value, object[] @params)
	{
		for (int i = 0; i < cases.Length; i++)
			if (cases[i] != null && cases[i].value == value) StartEvents(cases[i].events, @params);
	}

	protected virtual void StartEvents(TemplateEvent[] events, object[] @params)
	{
		for (int i = 0; i < events.Length; i++)
			if (events[i]) events[i].StartEvent(@params);
	}
}
