using UnityEngine;

[System.Serializable]
public class HanoiRobotArmHandlerStepBuffer
{
	[HideInInspector]
	public string name = "";
	
	public int index = 0;
	public float progress = 0;
	public int direction = 0;
	
	public HanoiRobotArmHandlerStepBuffer ( int _index,   float _progress,   int _direction,   string comment  ){
		// The name is only a readable label in the inspector, for example "#3 [0.5] (1)".
		name = "#" + _index + " [" + _progress + "] (" + _direction + ") " + comment;
		
		index = _index;
		progress = _progress;
		direction = _direction;
	}
	
	public HanoiRobotArmHandlerStepBuffer ( int _index,   float _progress,   int _direction  ){
		name = "#" + _index + " [" + _progress + "] (" + _direction + ")";
		
		index = _index;
		progress = _progress;
		direction = _direction;
	}
}

[System.Serializable]
public class HanoiRobotArmHandlerStateData
{	
	public float height;
	
	public float handRotation;
	public float elbowRotation;
	public float shoulderRotation;
	public float hipRotation;
	
	public float endPointDistance;
}

[System.Serializable]
public class HanoiRobotArmHandlerMoveData
{	
	public bool moveFromTemp;
	public bool moveFromTo;
	public bool moveTempFrom;
	public bool moveTempTo;
	public bool moveToFrom;
	public bool moveToTemp;
	
	public bool reset;
}

[System.Serializable]
public class HanoiRobotArmHandlerGrabberControl
{
	public Transform scannerLeft;
	public float grabberLeftScanOffset = 2;
	
	public Transform scannerRight;
	public float grabberRightScanOffset = 2;
	
	public Transform grabberRaycastOriginLeft;
	public Transform grabberLeft;
	
	public Transform grabberRaycastOriginRight;
	public Transform grabberRight;
	[Range(0f, 1f)]
	public float grabberProgress = 0;
	public float grabberOffsetMax = .4f;
	
	public float grabberOffsetLeft = .23f;
	public float grabberOffsetRight = .23f;
	
	public float grabberOffsetMinLeft = .23f;
	public float grabberOffsetMinRight = .23f;
	
	Ray ray = new Ray();
	RaycastHit hit = new RaycastHit();
	
	Vector3 tempPos = new Vector3();
	
	public float turnStateInterpolation = 0;
	
	public virtual void  Update ( HanoiRobotArmHandler handler ){
		
		// The grabber offset is linear between its minimum and grabberOffsetMax; progress 0 gives
		// the minimum and progress 1 gives the maximum.
		grabberOffsetLeft = grabberOffsetMinLeft + ((grabberOffsetMax - grabberOffsetMinLeft) * grabberProgress);
		grabberOffsetRight = grabberOffsetMinRight + ((grabberOffsetMax - grabberOffsetMinRight) * grabberProgress);
		
		//interpolate grapper arm lower limit while moving
		if (handler.animationControl.heightState == 1 && !handler.DiskAttached()){
			
			// turnState runs from 0 to 2. The range 0 to 1 blends the from rod's limits into the
			// temp rod's, and 1 to 2 blends the temp rod's into the to rod's, so the values change
			// smoothly at 1.
			if (handler.animationControl.turnState >= 0 && handler.animationControl.turnState < 1){
				
				turnStateInterpolation = handler.animationControl.turnState;
				
				grabberOffsetMinLeft = Mathf.Lerp(handler.rodFrom.grabberOffsetMinLeft, handler.rodTemp.grabberOffsetMinLeft, turnStateInterpolation);
				grabberOffsetMinRight = Mathf.Lerp(handler.rodFrom.grabberOffsetMinRight, handler.rodTemp.grabberOffsetMinRight, turnStateInterpolation);
				
			}else{
				
				turnStateInterpolation = handler.animationControl.turnState - 1;
				
				grabberOffsetMinLeft = Mathf.Lerp(handler.rodTemp.grabberOffsetMinLeft, handler.rodTo.grabberOffsetMinLeft, turnStateInterpolation);
				grabberOffsetMinRight = Mathf.Lerp(handler.rodTemp.grabberOffsetMinRight, handler.rodTo.grabberOffsetMinRight, turnStateInterpolation);
			}
		}
		
		
		//Update gripper offset
		if (grabberLeft != null) {
			tempPos = grabberLeft.localPosition;
			
			tempPos.z = grabberOffsetLeft;
			
			grabberLeft.localPosition = tempPos;
		}
		
		if (grabberRight != null) {
			tempPos = grabberRight.localPosition;
			
			// The right grabber moves along negative z, mirroring the left, so both open outward
			// by the same amount.
			tempPos.z = grabberOffsetRight * -1;
			
			grabberRight.localPosition = tempPos;
		}
	}
}
