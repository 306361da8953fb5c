using UnityEngine;

/// <summary>
/// The start panel: chooses the disk count and starts the game in manual or auto mode, or stops it.
/// Its buttons are pushed like the control panel's, by ButtonPush(object[]{GameObject}).
/// </summary>
[System.Serializable]
[ExecuteInEditMode()]
public class HanoiRobotArmStartPanelHandler : MonoBehaviour {
	
	public HanoiRobotArmHandler handler;
	public HanoiRobotArmCounterPanelHub[] counterHubs = new HanoiRobotArmCounterPanelHub[0];
	
	public Renderer minusButton;
	public Renderer plusButton;
	public Renderer manualButton;
	public Renderer autoButton;
	public Renderer stopButton;
	
	public AudioSource pushSound;
	
	public int diskCount = 3;
	public int minDiskCount = 1;
	
	//-------------------------------------------
	
	/// <summary>The chosen disk count, at least 1 and at most the handler's disks.</summary>
	public virtual int GetDiskCount (){
		int max = (handler != null)? Mathf.Max(1, handler.disks.Length): Mathf.Max(1, diskCount);
		return Mathf.Clamp(diskCount, Mathf.Clamp(minDiskCount, 1, max), max);
	}
	
	public virtual void  SetDiskCount ( int count  ){
		diskCount = count;
		diskCount = GetDiskCount();
		
		// While no game runs, the rods show the chosen count.
		if (handler != null && handler.handlerState == HanoiRobotArmHandlerState.Out){
			handler.diskCount = diskCount;
			handler.ResetDisks();
		}
	}
	
	bool IsButton ( Renderer button,   GameObject obj  ){
		return button != null && obj != null && button.gameObject == obj;
	}
	
	public virtual void  SetHubMode ( HanoiRobotArmCounterPanelHubMode mode  ){
		for (int i = 0; i < counterHubs.Length; i++) if (counterHubs[i] != null) counterHubs[i].mode = mode;
	}
	
	public virtual void  ButtonPush ( object[] _params  ){
		
		if (_params.Length == 0 || handler == null) return;
		
		GameObject button = _params[0] as GameObject;
		bool running = handler.handlerState == HanoiRobotArmHandlerState.In;
		bool pushed = true;
		
		if (IsButton(stopButton, button)){
			handler.StopGame();
			SetHubMode(HanoiRobotArmCounterPanelHubMode.StandBy);
		}
		else if (running || handler.TransitionInPorgress()) pushed = false;
		else if (IsButton(minusButton, button)) SetDiskCount(diskCount - 1);
		else if (IsButton(plusButton, button)) SetDiskCount(diskCount + 1);
		else if (IsButton(manualButton, button) || IsButton(autoButton, button)){
			handler.StartGame(GetDiskCount(), IsButton(manualButton, button)? HanoiRobotArmHandlerMode.Manual: HanoiRobotArmHandlerMode.Auto);
			SetHubMode(HanoiRobotArmCounterPanelHubMode.Progress);
		}
		else pushed = false;
		
		if (pushed && pushSound != null) pushSound.Play();
	}
}
