using UnityEngine;

/// <summary>The joystick's layout as it was created, before skin size and scale.</summary>
[System.Serializable]
public class JoystickOriginalsStruct
{
	public int layer;
	public Vector3 position;
	public float stickWidth;
	public float stickHeight;
	public float backgroundWidth;
	public float backgroundHeight;
	public float pixelRadius;
	public Vector2 alignOffset;
}
