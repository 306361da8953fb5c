using UnityEngine;

/// <summary>
/// The flight of a camera change: the new camera starts at the old camera's pose and lens and flies
/// to its own view at the given speed (1 = one second).
/// </summary>
[System.Serializable]
public class FlyingStruct
{
	public kCameraControl fromCamera;
	public kCameraControl toCamera;
	public float speed = 1f;
	public Vector3 fromPosition;
	public Quaternion fromRotation = Quaternion.identity;
	public float fromFieldOfView = 60f;
	public float fromOrthographicSize = 5f;
}
