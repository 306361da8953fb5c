using UnityEngine;

/// <summary>Switches the scene to the camera cameraTo.</summary>
[System.Serializable]
public class TemplateEventCamera : TemplateEvent
{
	public Camera cameraTo;

	public override void StartEventSpecific(object[] @params)
	{
		if (cameraTo && k.cameraManager) k.cameraManager.Switch(cameraTo.name);
	}
}
