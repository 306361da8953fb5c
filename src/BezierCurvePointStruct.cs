/*
 * Holds one Bezier curve point: an anchor transform or position, two control points, weights and a
 * rotation.
 */
using UnityEngine;

[System.Serializable]
public class BezierCurvePointStruct
{
	[HideInInspector] public string		name;
	public Transform					anchor;
	public Vector3						anchorPosition;
	public Vector3						controlPoint1;
	public Vector3						controlPoint2;
	public Vector2						weights;
	public Vector3						rotation;
}
