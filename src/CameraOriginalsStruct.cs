using UnityEngine;

/// <summary>
/// A snapshot of a camera as it was set up: its pose and its target's pose (copied, not referenced),
/// lens, culling mask, shadow distance and anaglyph settings.
/// </summary>
[System.Serializable]
public class CameraOriginalsStruct
{
	/// <summary>A copied pose.</summary>
	[System.Serializable]
	public class TransformStruct
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
	}

	public TransformStruct cameraTransform = new TransformStruct();
	public TransformStruct targetTransform = new TransformStruct();
	public float fieldOfView = 60f;
	public float orthographicSize = 5f;
	public bool orthographic;
	public int cullingMask = -1;
	public float shadowDistance;
	public float eyeDistance;
	public float focalPointDistance;

	public virtual void SetCameraTransform(Transform t)
	{
		Copy(t, cameraTransform);
	}

	public virtual void SetTargetTransform(Transform t)
	{
		Copy(t, targetTransform);
	}

	private static void Copy(Transform t, TransformStruct to)
	{
		if (!t) return;
		to.position = t.position;
		to.rotation = t.rotation;
		to.localScale = t.localScale;
	}
}
