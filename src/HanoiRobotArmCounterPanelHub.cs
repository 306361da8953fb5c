/*
 * While playing, feeds the two counters: the counter gets the progress, or zero in stand-by. The
 * max counter gets the optimal move count for the disks chosen on the start panel.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode()]
public class HanoiRobotArmCounterPanelHub : MonoBehaviour {

	public HanoiRobotArmCounterPanelHandler counter;
	public HanoiRobotArmCounterPanelHandler max;
	
	public HanoiRobotArmCounterPanelHubMode mode;
	
	//-------------------------------------------

	public virtual void  Start (){
	}
	
	//-------------------------------------------
	
	public virtual void  Update (){
		
		if (Application.isPlaying) switch (mode){
		
				case HanoiRobotArmCounterPanelHubMode.Progress:
						// Outside manual mode, stepIndex is zero-based and -1 before any move, so
						// adding 1 shows the moves done; manual mode shows the player's own count.
						if (counter.hanoiRobotArmHandler.handlerMode != HanoiRobotArmHandlerMode.Manual) { if (counter.hanoiRobotArmHandler != null) counter.displayedNumber = counter.hanoiRobotArmHandler.stepIndex + 1; }else counter.displayedNumber = counter.hanoiRobotArmHandler.stepCount ;
					
						// The optimal queue has 2^n - 1 moves, for example 7 for 3 disks.
						if (max.hanoiRobotArmStartPanelHandler != null && max.hanoiRobotArmHandler != null) max.displayedNumber = max.hanoiRobotArmHandler.solutions[max.hanoiRobotArmStartPanelHandler.GetDiskCount() - 1].stepQueue.Length;
					break;
					
				case HanoiRobotArmCounterPanelHubMode.StandBy:
					
						if (counter.hanoiRobotArmHandler != null) counter.displayedNumber = 0;
					
						if (max.hanoiRobotArmStartPanelHandler != null && max.hanoiRobotArmHandler != null) max.displayedNumber = max.hanoiRobotArmHandler.solutions[max.hanoiRobotArmStartPanelHandler.GetDiskCount() - 1].stepQueue.Length;
					break;
		}
	}
	
	public virtual void  Main() {}
}
