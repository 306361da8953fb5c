using UnityEngine;

/// <summary>From startTime (seconds into the animated camera's clip) the camera renders layerMask.</summary>
[System.Serializable]
public class AnimationLayerChangePhase
{
	public float startTime;
	public LayerMask layerMask;
}
