/*
 * Plays the Towers of Hanoi with a robot arm. Rods store disk indexes, with 0 as the smallest, so
 * CanMove only compares top indexes; BuildSolutions precomputes the optimal move queue for each
 * disk count. Each frame, Update first applies the inspector switches, then eases the in/out
 * transition and, in auto mode, starts the next queued move. It then advances the arm animation
 * and the grabber. Callers such as the control panel go through DoMove, which hands an animated
 * move to animationControl by rod index, and attaches and releases the disk at once otherwise.
 */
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
		// Builds a label for the inspector; for example, index 3 and direction 1 give a name
		// starting with #3, then the progress in brackets.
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
	/// <summary>
	/// Each flag names a source rod and a target rod; GetMoveRods takes the first one set, in this
	/// order.
	/// </summary>
	public bool moveFromTemp;
	public bool moveFromTo;
	public bool moveTempFrom;
	public bool moveTempTo;
	public bool moveToFrom;
	public bool moveToTemp;
	
	/// <summary>
	/// Makes UpdateMoveSwitches call ResetDisks, taking priority over any move flag.
	/// </summary>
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
	/// <summary>
	/// 0 keeps each jaw at its minimum offset and 1 opens it to grabberOffsetMax; for example, min
	/// .23, max .4 and progress .5 give .315.
	/// </summary>
	[Range(0f, 1f)]
	public float grabberProgress = 0;
	public float grabberOffsetMax = .4f;
	
	public float grabberOffsetLeft = .23f;
	public float grabberOffsetRight = .23f;
	
	public float grabberOffsetMinLeft = .23f;
	public float grabberOffsetMinRight = .23f;
	
	Ray ray = new Ray();
	RaycastHit hit = new RaycastHit();
	
	/// <summary>
	/// Scratch copy, since a Transform's localPosition is a struct and must be written back whole.
	/// </summary>
	Vector3 tempPos = new Vector3();
	
	public float turnStateInterpolation = 0;
	
	/// <summary>
	/// Recomputes each jaw offset from the progress, then moves the jaws; the handler's Update
	/// calls it after the animation advances.
	/// </summary>
	public virtual void  Update ( HanoiRobotArmHandler handler ){
		
		grabberOffsetLeft = grabberOffsetMinLeft + ((grabberOffsetMax - grabberOffsetMinLeft) * grabberProgress);
		grabberOffsetRight = grabberOffsetMinRight + ((grabberOffsetMax - grabberOffsetMinRight) * grabberProgress);
		
		//interpolate grapper arm lower limit while moving
		if (handler.animationControl.heightState == 1 && !handler.DiskAttached()){
			
			// A turnState from 0 up to 1 spans the turn from the from rod to temp, and anything
			// else spans temp to the to rod; for example, 1.25 is a quarter of the way from temp
			// to to.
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
			
			// The right jaw sits mirrored on the negative z side.
			tempPos.z = grabberOffsetRight * -1;
			
			grabberRight.localPosition = tempPos;
		}
	}
}

/// <summary>
/// The Hanoi robot arm: three rods (from, temp, to), the disks (smallest first), the moves by the
/// Hanoi rule, the player's step count in manual mode and the optimal solutions played in auto mode.
/// </summary>
[System.Serializable]
[ExecuteInEditMode()]
public class HanoiRobotArmHandler : MonoBehaviour
{
	public HanoiRobotArmHandlerMode handlerMode = HanoiRobotArmHandlerMode.StandBy;
	public HanoiRobotArmHandlerState handlerState = HanoiRobotArmHandlerState.Out;
	
	public HanoiRobotArmHandlerRod rodFrom;
	public HanoiRobotArmHandlerRod rodTemp;
	public HanoiRobotArmHandlerRod rodTo;
	
	// The disks, smallest first.
	public Transform[] disks = new Transform[0];
	/// <summary>
	/// ResetDisks clamps this to 1..disks.Length.
	/// </summary>
	public int diskCount = 3;
	
	public HanoiRobotArmAnimationControl animationControl = new HanoiRobotArmAnimationControl();
	public HanoiRobotArmHandlerGrabberControl grabberControl = new HanoiRobotArmHandlerGrabberControl();
	
	// solutions[n - 1] is the optimal move queue for n disks.
	public HanoiRobotArmHandlerSolution[] solutions = new HanoiRobotArmHandlerSolution[0];
	
	// Inspector switches: each one makes that move (or the reset) once.
	public HanoiRobotArmHandlerMoveData move = new HanoiRobotArmHandlerMoveData();
	
	// The solver's zero-based step in auto mode, and the player's moves in manual mode.
	public int stepIndex = -1;
	public int stepCount = 0;
	
	// The arm comes in (1) or goes out (0) over transitionTime seconds.
	public float transitionTime = 1;
	/// <summary>
	/// Update eases this toward 1 or 0, and moves wait until it arrives.
	/// </summary>
	public float transition = 0;
	
	/// <summary>
	/// Index of the carried disk, or -1 when the arm holds none.
	/// </summary>
	public int attachedDisk = -1;
	
	//-------------------------------------------
	
	public virtual void  Awake (){
		BuildSolutions();
	}
	
	public virtual void  BuildSolutions (){
		// One queue per disk, but at least one, so the clamped lookup in Update always finds an
		// entry.
		solutions = new HanoiRobotArmHandlerSolution[Mathf.Max(1, disks.Length)];
		
		for (int n = 1; n <= solutions.Length; n++){
			System.Collections.Generic.List<HanoiRobotArmHandlerMoveData> queue = new System.Collections.Generic.List<HanoiRobotArmHandlerMoveData>();
			// Rod indexes 0, 2 and 1 are from, to and temp, matching CreateMoveData and GetRod.
			Solve(n, 0, 2, 1, queue);
			
			solutions[n - 1] = new HanoiRobotArmHandlerSolution();
			solutions[n - 1].name = n + " disk(s), " + queue.Count + " steps";
			solutions[n - 1].stepQueue = queue.ToArray();
		}
	}
	
	/// <summary>
	/// Moves n - 1 disks aside, then the largest disk to the target, then the n - 1 disks onto it,
	/// for 2^n - 1 moves in all; for example, n = 2 gives from-temp, from-to, temp-to.
	/// </summary>
	void Solve ( int n,   int from,   int to,   int temp,   System.Collections.Generic.List<HanoiRobotArmHandlerMoveData> queue  ){
		if (n <= 0) return;
		Solve(n - 1, from, temp, to, queue);
		queue.Add(CreateMoveData(from, to));
		Solve(n - 1, temp, to, from, queue);
	}
	
	/// <summary>The move flag for the rods by index: 0 from, 1 temp, 2 to.</summary>
	public static HanoiRobotArmHandlerMoveData CreateMoveData ( int from,   int to  ){
		HanoiRobotArmHandlerMoveData data = new HanoiRobotArmHandlerMoveData();
		data.moveFromTemp = (from == 0 && to == 1);
		data.moveFromTo = (from == 0 && to == 2);
		data.moveTempFrom = (from == 1 && to == 0);
		data.moveTempTo = (from == 1 && to == 2);
		data.moveToFrom = (from == 2 && to == 0);
		data.moveToTemp = (from == 2 && to == 1);
		return data;
	}
	
	/// <summary>
	/// Returns false when no flag is set or a rod is unassigned, so callers skip the move.
	/// </summary>
	public virtual bool GetMoveRods ( HanoiRobotArmHandlerMoveData data,   out HanoiRobotArmHandlerRod from,   out HanoiRobotArmHandlerRod to  ){
		from = null;
		to = null;
		
		if (data.moveFromTemp) { from = rodFrom; to = rodTemp; }
		else if (data.moveFromTo) { from = rodFrom; to = rodTo; }
		else if (data.moveTempFrom) { from = rodTemp; to = rodFrom; }
		else if (data.moveTempTo) { from = rodTemp; to = rodTo; }
		else if (data.moveToFrom) { from = rodTo; to = rodFrom; }
		else if (data.moveToTemp) { from = rodTo; to = rodTemp; }
		
		return from != null && to != null;
	}
	
	public virtual HanoiRobotArmHandlerRod GetRod ( int index  ){
		switch (index){
			case 0: return rodFrom;
			case 1: return rodTemp;
			case 2: return rodTo;
		}
		return null;
	}
	
	public virtual int GetRodIndex ( HanoiRobotArmHandlerRod rod  ){
		if (rod == rodFrom) return 0;
		if (rod == rodTemp) return 1;
		if (rod == rodTo) return 2;
		// -1 marks a rod that is none of the three.
		return -1;
	}
	
	//-------------------------------------------
	
	public virtual bool TransitionInPorgress (){
		// The exact comparison works because Update's MoveTowards, or its snap, lands exactly on
		// the target.
		return transition != ((handlerState == HanoiRobotArmHandlerState.In)? 1: 0);
	}
	
	public virtual bool DiskAttached (){
		return attachedDisk >= 0;
	}
	
	/// <summary>The Hanoi rule: the top disk of the source may go onto an empty rod or a larger disk.</summary>
	public virtual bool CanMove ( HanoiRobotArmHandlerRod from,   HanoiRobotArmHandlerRod to  ){
		if (from == null || to == null || from == to) return false;
		
		int disk = from.GetTopDisk();
		if (disk < 0) return false;
		
		int top = to.GetTopDisk();
		// A higher index means a larger disk; for example, disk 0 may go onto disk 2, but disk 2
		// may not go onto disk 0.
		return top < 0 || top > disk;
	}
	
	/// <summary>
	/// Moves the top disk, with the arm's animation when animated, at once otherwise. Counts the
	/// player's step in manual mode.
	/// </summary>
	public virtual bool DoMove ( HanoiRobotArmHandlerRod from,   HanoiRobotArmHandlerRod to,   bool animated  ){
		// The move is refused while the arm is not ready or is carrying a disk.
		if (!CanMove(from, to) || animationControl.GetArmReady() != 1 || DiskAttached()) return false;
		
		// Only accepted moves count toward the player's total.
		if (handlerMode == HanoiRobotArmHandlerMode.Manual) stepCount++;
		
		if (animated) animationControl.QueueMove(GetRodIndex(from), GetRodIndex(to));
		else{
			// Takes the top disk and drops it on the target rod at its new level.
			AttachDisk(GetRodIndex(from));
			ReleaseDisk(GetRodIndex(to));
		}
		return true;
	}
	
	public virtual void  AttachDisk ( int rodIndex  ){
		HanoiRobotArmHandlerRod rod = GetRod(rodIndex);
		if (rod == null || rod.disks.Count == 0) return;
		
		// The list's last entry is the top disk.
		attachedDisk = rod.disks[rod.disks.Count - 1];
		rod.disks.RemoveAt(rod.disks.Count - 1);
	}
	
	public virtual void  ReleaseDisk ( int rodIndex  ){
		HanoiRobotArmHandlerRod rod = GetRod(rodIndex);
		if (rod == null || !DiskAttached()) return;
		
		rod.disks.Add(attachedDisk);
		// The level is the disk's place in the list after adding, with 0 at the bottom.
		PlaceDisk(attachedDisk, rod, rod.disks.Count - 1);
		attachedDisk = -1;
	}
	
	public virtual void  PlaceDisk ( int disk,   HanoiRobotArmHandlerRod rod,   int level  ){
		// Out-of-range indexes and missing transforms are skipped.
		if (disk >= 0 && disk < disks.Length && disks[disk] != null) disks[disk].position = rod.GetDiskPosition(level);
	}
	
	//-------------------------------------------
	
	/// <summary>Stacks the first diskCount disks on the from rod, the largest at the bottom, and hides the rest.</summary>
	public virtual void  ResetDisks (){
		// For example, 10 with five disks becomes 5, and 0 becomes 1.
		diskCount = Mathf.Clamp(diskCount, 1, Mathf.Max(1, disks.Length));
		
		for (int i = 0; i < 3; i++) if (GetRod(i) != null) GetRod(i).disks.Clear();
		
		// Drops any carried disk and resets the arm animation before restacking.
		attachedDisk = -1;
		animationControl.Reset();
		
		for (int i = 0; i < disks.Length; i++) if (disks[i] != null) disks[i].gameObject.SetActive(i < diskCount);
		
		// Adds the largest index first so it sits at level 0; for example, 3 disks stack as 2, 1,
		// 0 with 0 on top.
		if (rodFrom != null) for (int i = diskCount - 1; i >= 0; i--){
			rodFrom.disks.Add(i);
			PlaceDisk(i, rodFrom, rodFrom.disks.Count - 1);
		}
		
		stepIndex = -1;
		stepCount = 0;
	}
	
	public virtual void  StartGame ( int _diskCount,   HanoiRobotArmHandlerMode mode  ){
		// Restacks before setting the mode and moving the arm in, so auto play in Update starts
		// from a fresh stack.
		diskCount = _diskCount;
		ResetDisks();
		
		handlerMode = mode;
		handlerState = HanoiRobotArmHandlerState.In;
	}
	
	/// <summary>
	/// Leaves the disks where they are; the next StartGame restacks them.
	/// </summary>
	public virtual void  StopGame (){
		handlerMode = HanoiRobotArmHandlerMode.StandBy;
		handlerState = HanoiRobotArmHandlerState.Out;
	}
	
	//-------------------------------------------
	
	public virtual void  UpdateMoveSwitches (){
		HanoiRobotArmHandlerMoveData m = move;
		
		// A reset wins over move flags set in the same frame.
		if (m.reset) ResetDisks();
		else if (m.moveFromTemp || m.moveFromTo || m.moveTempFrom || m.moveTempTo || m.moveToFrom || m.moveToTemp){
			HanoiRobotArmHandlerRod from;
			HanoiRobotArmHandlerRod to;
			if (GetMoveRods(m, out from, out to)) DoMove(from, to, Application.isPlaying);
		}
		
		// Clearing all switches makes each one fire only once.
		move = new HanoiRobotArmHandlerMoveData();
	}
	
	public virtual void  Update (){
		
		// Rebuilds when the disk array size changes, which the class also catches in edit mode.
		if (solutions == null || solutions.Length != Mathf.Max(1, disks.Length)) BuildSolutions();
		
		UpdateMoveSwitches();
		
		float target = (handlerState == HanoiRobotArmHandlerState.In)? 1: 0;
		// In edit mode, or with zero time, the value snaps to the target; otherwise, for example,
		// transitionTime 1 at 60 fps moves 1/60 per frame.
		transition = (Application.isPlaying && transitionTime > 0)? Mathf.MoveTowards(transition, target, Time.deltaTime / transitionTime): target;
		
		// Auto mode plays the stored solution one move after the other.
		if (handlerMode == HanoiRobotArmHandlerMode.Auto && handlerState == HanoiRobotArmHandlerState.In && !TransitionInPorgress() && animationControl.GetArmReady() == 1 && !DiskAttached()){
			// The clamp means a diskCount above the built solutions still picks an entry.
			HanoiRobotArmHandlerMoveData[] queue = solutions[Mathf.Clamp(diskCount, 1, solutions.Length) - 1].stepQueue;
			
			if (stepIndex + 1 < queue.Length){
				HanoiRobotArmHandlerRod from;
				HanoiRobotArmHandlerRod to;
				// stepIndex only advances when DoMove accepts, so a refused move is tried again
				// next frame.
				if (GetMoveRods(queue[stepIndex + 1], out from, out to) && DoMove(from, to, Application.isPlaying)) stepIndex++;
			}
		}
		
		// The grabber reads turnState and heightState after the animation has advanced this frame.
		animationControl.Update(this, Time.deltaTime);
		grabberControl.Update(this);
		
		// The carried disk hangs at the arm's end point.
		if (DiskAttached() && attachedDisk < disks.Length && disks[attachedDisk] != null) disks[attachedDisk].position = animationControl.endPoint;
	}
}
