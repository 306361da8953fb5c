/*
 * Plain serializable data holders whose defaults Unity shows in the inspector: a stored position
 * and rotation, a move's starting pose plus destination, and a block of click, distance, layer,
 * velocity, turn and walk settings. Nothing here acts on its own; other code reads and writes
 * these fields.
 */
using System;
using UnityEngine;

[Serializable]
public class ControllerOriginalsStruct {
	
	public Vector3 position;
	public Quaternion rotation;

	public ControllerOriginalsStruct() {
		position = Vector3.zero;
		rotation = Quaternion.identity;
	}
}

[Serializable]
public class WalkingStruct {

	public Vector3 fromPosition;
	public Quaternion fromRotation;
	public Vector3 toPosition;
	
	public WalkingStruct() {
		fromPosition = Vector3.zero;
		fromRotation = Quaternion.identity;
		toPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Restores the zero position and identity rotations that the constructor sets, so one instance
	/// can be reused between moves.
	/// </summary>
	public virtual void Reset() {
		fromPosition = Vector3.zero;
		fromRotation = Quaternion.identity;
		toPosition = Vector3.zero;
	}
}

[Serializable]
public class FpsClickSettings {
	
	public bool enabled = true;
	public float clickDelay = 0.3f;
	public float clickDistance = 10.0f;
	public LayerMask floorLayer;
	public float floorDistance = -1.0f;
	public LayerMask wallLayer;
	public float wallDistance = -1.0f;
	public float triggerDistance = 5;
	public bool triggerCheckY = true;
	public bool velocityLog = false;
	public float velocityTimeout = 3.0f;
	public Vector3 velocityThreshold = new Vector3(0.5f, 0.5f, 0.5f);
	public bool running = false;
	public float turnSpeed = 5.0f;
	public float walkSpeed = 5.0f;
}
