using UnityEngine;

/// <summary>
/// The VR head tracker: the device plug-in (or the scene) turns the sensor transform as the head
/// turns; in VR the cameras take its rotation (kCameraControl.cameraInputTransform).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/CameraSensorInterface")]
public class CameraSensorInterface : kAsset
{
	public Transform sensorTransform;

	/// <summary>The head tracker's transform, made (facing forward) on first use when none is given.</summary>
	public virtual Transform GetSensorTransform()
	{
		if (!sensorTransform)
		{
			sensorTransform = new GameObject("CameraSensor").transform;
			sensorTransform.parent = transform;
		}
		return sensorTransform;
	}
}
