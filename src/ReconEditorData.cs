using UnityEngine;

/// <summary>
/// Editor settings of ReconPhotos: whether its gizmos are drawn, their colour, and the sizes of the
/// photo position spheres and the object marker cubes.
/// </summary>
[System.Serializable]
public class ReconEditorData
{
	public bool drawGizmos = true;
	public Color gizmoColor = Color.yellow;
	public float photoGizmoSize = 0.25f;
	public float objectGizmoSize = 0.1f;
}
