using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the scene's named template states (e.g. which variant of a scene part is shown) that the
/// TemplateEventCaseGlobalState events branch on.
/// </summary>
[System.Serializable]
public class TemplateEventManager : MonoBehaviour
{
	protected Dictionary<string, string> states = new Dictionary<string, string>();

	public virtual void SetState(string stateName, string value)
	{
		states[stateName ?? string.Empty] = value ?? string.Empty;
	}

	/// <summary>The value of a state, empty when it was never set.</summary>
	public virtual string GetState(string stateName)
	{
		string value;
		return states.TryGetValue(stateName ?? string.Empty, out value) ? value : string.Empty;
	}
}
