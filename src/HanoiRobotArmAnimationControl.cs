using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives the arm through the phases of a move. heightState runs from 0 (lowered onto the stack) to 1
/// (raised); turnState from 0 (over the from rod) through 1 (temp rod) to 2 (to rod). The queued
/// phases are step buffers: index is the channel, progress the target value, direction the sign of
/// the motion once the phase runs.
/// </summary>
[System.Serializable]
public class HanoiRobotArmAnimationControl
{
	public const int CHANNEL_HEIGHT = 0;
	public const int CHANNEL_TURN = 1;
	public const int CHANNEL_GRABBER = 2;
	public const int CHANNEL_GRAB = 3;
	public const int CHANNEL_RELEASE = 4;
	
	// Optional joint turned toward the end point around the vertical axis.
	public Transform hip;
	
	public float liftHeight = 1;
	public float speed = 2;
	
	public float heightState = 1;
	public float turnState = 0;
	
	public Vector3 endPoint = Vector3.zero;
	
	public HanoiRobotArmHandlerStateData state = new HanoiRobotArmHandlerStateData();
	
	public List<HanoiRobotArmHandlerStepBuffer> stepBuffer = new List<HanoiRobotArmHandlerStepBuffer>();
	
	bool stepStarted;
	
	/// <summary>1 when no move is running, 0 while the arm is busy.</summary>
	public virtual int GetArmReady (){
		return (stepBuffer.Count == 0)? 1: 0;
	}
	
	public virtual void  Reset (){
		stepBuffer.Clear();
		stepStarted = false;
		heightState = 1;
	}
	
	public virtual void  AddStep ( int channel,   float target,   string comment  ){
		stepBuffer.Add(new HanoiRobotArmHandlerStepBuffer(channel, target, 0, comment));
	}
	
	public virtual void  QueueMove ( int rodFromIndex,   int rodToIndex  ){
		AddStep(CHANNEL_HEIGHT, 1, "raise");
		AddStep(CHANNEL_TURN, rodFromIndex, "turn to source");
		AddStep(CHANNEL_GRABBER, 1, "open");
		AddStep(CHANNEL_HEIGHT, 0, "lower");
		AddStep(CHANNEL_GRABBER, 0, "close");
		AddStep(CHANNEL_GRAB, rodFromIndex, "grab");
		AddStep(CHANNEL_HEIGHT, 1, "raise");
		AddStep(CHANNEL_TURN, rodToIndex, "turn to target");
		AddStep(CHANNEL_HEIGHT, 0, "lower");
		AddStep(CHANNEL_GRABBER, 1, "open");
		AddStep(CHANNEL_RELEASE, rodToIndex, "release");
		AddStep(CHANNEL_HEIGHT, 1, "raise");
	}
	
	float GetChannel ( HanoiRobotArmHandler handler,   int channel  ){
		switch (channel){
			case CHANNEL_HEIGHT: return heightState;
			case CHANNEL_TURN: return turnState;
			case CHANNEL_GRABBER: return handler.grabberControl.grabberProgress;
		}
		return 0;
	}
	
	void SetChannel ( HanoiRobotArmHandler handler,   int channel,   float value  ){
		switch (channel){
			case CHANNEL_HEIGHT: heightState = value; break;
			case CHANNEL_TURN: turnState = value; break;
			case CHANNEL_GRABBER: handler.grabberControl.grabberProgress = value; break;
		}
	}
	
	public virtual void  Update ( HanoiRobotArmHandler handler,   float deltaTime  ){
		
		if (stepBuffer.Count > 0){
			HanoiRobotArmHandlerStepBuffer step = stepBuffer[0];
			
			if (step.index == CHANNEL_GRAB || step.index == CHANNEL_RELEASE){
				if (step.index == CHANNEL_GRAB) handler.AttachDisk((int)step.progress);
				else handler.ReleaseDisk((int)step.progress);
				stepBuffer.RemoveAt(0);
				stepStarted = false;
			}else{
				float value = GetChannel(handler, step.index);
				
				if (!stepStarted){
					step.direction = (int)Mathf.Sign(step.progress - value);
					stepStarted = true;
				}
				
				// Edit mode has no frame time: the phase completes at once there.
				value = (Application.isPlaying)? Mathf.MoveTowards(value, step.progress, speed * deltaTime): step.progress;
				SetChannel(handler, step.index, value);
				
				if (value == step.progress){
					stepBuffer.RemoveAt(0);
					stepStarted = false;
				}
			}
		}
		
		UpdateEndPoint(handler);
	}
	
	public virtual void  UpdateEndPoint ( HanoiRobotArmHandler handler  ){
		
		int rodA = Mathf.Clamp(Mathf.FloorToInt(turnState), 0, 1);
		HanoiRobotArmHandlerRod from = handler.GetRod(rodA);
		HanoiRobotArmHandlerRod to = handler.GetRod(rodA + 1);
		if (from == null || to == null) return;
		
		float t = Mathf.Clamp01(turnState - rodA);
		
		// Lowered, the end point reaches the top disk of the rod below it, or the free place above
		// the stack when a disk is carried.
		HanoiRobotArmHandlerRod nearest = (t < .5f)? from: to;
		int level = nearest.disks.Count - ((handler.DiskAttached())? 0: 1);
		float low = nearest.GetDiskPosition(Mathf.Max(0, level)).y;
		float high = nearest.transform.position.y + liftHeight;
		
		Vector3 a = from.GetDiskPosition(0);
		Vector3 b = to.GetDiskPosition(0);
		endPoint = Vector3.Lerp(a, b, t);
		endPoint.y = Mathf.Lerp(low, high, heightState);
		
		state.height = endPoint.y;
		
		if (hip != null){
			Vector3 flat = endPoint - hip.position;
			flat.y = 0;
			state.endPointDistance = flat.magnitude;
			if (flat.sqrMagnitude > 0){
				state.hipRotation = Mathf.Atan2(flat.x, flat.z) * Mathf.Rad2Deg;
				hip.eulerAngles = new Vector3(hip.eulerAngles.x, state.hipRotation, hip.eulerAngles.z);
			}
		}
	}
}
