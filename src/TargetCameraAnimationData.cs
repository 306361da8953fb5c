using UnityEngine;

/// <summary>
/// One phase of a target camera animation: the animated camera and target holders and their
/// animation. The names are stored so they can be put back when the holders get renamed.
/// </summary>
[System.Serializable]
public class TargetCameraAnimationData
{
	public Transform camera;
	public Transform cameraTarget;
	public string cameraName = "";
	public string cameraTargetName = "";
	public Animation anim;

	public virtual void ResetNames()
	{
		if (camera && !string.IsNullOrEmpty(cameraName)) camera.name = cameraName;
		if (cameraTarget && !string.IsNullOrEmpty(cameraTargetName)) cameraTarget.name = cameraTargetName;
	}
}
