using UnityEngine;

/// <summary>A camera that stays where it was set up, turned toward its target when it has one.</summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraFixed")]
public class kCameraFixed : kCameraControl
{
	public bool looksAtTargetInPlayMode = true;

	public override Quaternion GetUpdatedRotation()
	{
		return LookRotation(GetUpdatedPosition(), base.GetUpdatedRotation());
	}

	public override Quaternion GetUpdatedOriginalRotation()
	{
		return LookRotation(GetUpdatedOriginalPosition(), base.GetUpdatedOriginalRotation());
	}

	private Quaternion LookRotation(Vector3 from, Quaternion otherwise)
	{
		if (!looksAtTargetInPlayMode || !target || target.position == from) return otherwise;
		return Quaternion.LookRotation(target.position - from, directionUp);
	}
}
