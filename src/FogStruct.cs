using UnityEngine;

/// <summary>A camera's fog, applied to the render settings while that camera renders.</summary>
[System.Serializable]
public class FogStruct
{
	public bool fog;
	public Color color = Color.grey;
	public float density = 0.01f;
	public float startDistance;
	public float endDistance = 300f;
}
