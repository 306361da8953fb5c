/*
 * Drives the shared text game k.textGame from this logic node. Entry registers this object as the
 * play-next handler, then starts or continues the text game once mainCamera is the current camera.
 * Requests that arrive too early set wait flags, and Update retries them when no camera transition
 * runs. This node's maxQuestion goes into the shared game only for the length of each play call.
 * Exit is deferred: Update counts setActiveDelay down, then deactivates, notifies feedback and
 * stops the text game.
 */
using UnityEngine;

[System.Serializable]
public class LogicTextGame:Logic{
	
	public int maxQuestion=10;
	
	/// <summary>
	/// Set when entry happens under another camera; Update clears it after one start once
	/// mainCamera is current.
	/// </summary>
	private bool waitForCameraChange;
	/// <summary>
	/// Set when a play request comes before playTime has passed; Update retries it every frame
	/// until it goes through.
	/// </summary>
	private bool waitForPlayTime;
	/// <summary>
	/// Chooses whether a deferred retry calls PlayNext or Play.
	/// </summary>
	private bool waitForPlayNext;
	
	private int originalMaxQuestion;
	
	private float playTime;
	private float playTimeDelay=.5f;
	
	/// <summary>
	/// -1 means no deactivation is pending; DoExitLogic sets 2, and Update applies setActiveValue
	/// on its third call, then counts down to -1.
	/// </summary>
	private int setActiveDelay=-1;
	private bool setActiveValue;
	
	public override void Awake(){
		base.Awake();
	}
	public override void Start(){
		base.Start();
	}
	public override void ResetLogic(){
		base.ResetLogic();
	}
	
	public override void ResetFeedback(){
		base.ResetFeedback();
	}
	
	public override void ResetData(){
		base.ResetData();
	}
	
	public override void ResetWindows(){
		base.ResetWindows();
	}
	
	//logic reset, logic enter
	public override void DoEnterLogic(bool needReset){
		if(k.textGame!=null)k.textGame.SetPlayNextHandler(gameObject);
		Debug.Log(gameObject.name+" - DoEnterLogic");
		
		// Super call before Play..
		base.DoEnterLogic(needReset);
		
		if(k.cameraManager.GetCurrentCamera()==mainCamera){
			if(isActive){
				PlayNext();
				Debug.Log(gameObject.name+" - PlayNext();");
			}else{
				Play();
				Debug.Log(gameObject.name+" - Play();");	
			}
				
		}else{
			// Wait for camera change...
			waitForCameraChange=true;
			// isActive at entry decides whether the deferred start continues with PlayNext or
			// starts fresh with Play.
			waitForPlayNext=isActive;
		}
		// Cancels any deactivation still pending from a recent exit, so a quick exit followed by
		// entry keeps the node active.
		setActiveDelay=-1;
	}
	
	public virtual void Play(){
		// Play clears this flag while PlayNext sets it, so a retry from Update repeats the same
		// kind of call.
		waitForPlayNext=false;
		if(playTime < Time.time){
			Debug.Log(gameObject.name+" - Play");
			if(!kGlobals.texts)k.control.SetTexts(true); // always show texts..
			// Swaps this node's question limit into the shared game and restores the old one right
			// after the call, so other users of k.textGame keep their own limit.
			originalMaxQuestion=k.textGame.maxQuestion;
			k.textGame.maxQuestion=maxQuestion;
			k.textGame.Play();
			k.textGame.maxQuestion=originalMaxQuestion;
			
			waitForPlayTime=false;
		}else{
			waitForPlayTime=true;
			Debug.Log(gameObject.name+" - waitForPlayTime = true;");
		}
	}
	
	public virtual void HandlePlayNext(object[] @params){
			PlayNext();
	}
	
	public virtual void PlayNext(){
		waitForPlayNext=true;
		if(playTime < Time.time){
			Debug.Log(gameObject.name+" - PlayNext");
			if(!kGlobals.texts)k.control.SetTexts(true); // always show texts..
			originalMaxQuestion=k.textGame.maxQuestion;
			k.textGame.maxQuestion=maxQuestion;
			k.textGame.PlayNext(true);
			k.textGame.maxQuestion=originalMaxQuestion;
			
			waitForPlayTime=false;
		}else{
			waitForPlayTime=true;
			Debug.Log(gameObject.name+" - waitForPlayTime = true;");
		}
	}
	
	public override void DoBreakLogic(){
		base.DoBreakLogic();
	}
	public override void DoContinueLogic(){
		base.DoContinueLogic();
	}
	
	//logic exit
	public override void DoExitLogic(bool needReset){
		Debug.Log(gameObject.name+" - DoExitLogic");
		// Deactivation runs later, from Update; clearing the wait flags keeps pending retries from
		// starting play after exit.
		setActiveDelay=2;
		setActiveValue=false;
		waitForCameraChange=false;
		waitForPlayTime=false;
	}
	
	public override void Update(){
		base.Update();
		// Retries run only while no camera transition is playing, and the play-time retry is
		// checked before the camera wait.
		if(k.cameraManager.GetCurrentTransition()==null){
			if(waitForPlayTime){if(waitForPlayNext)PlayNext();else Play();}
			if(waitForCameraChange && k.cameraManager.GetCurrentCamera()==mainCamera){
				if(waitForPlayNext)PlayNext();else Play();
				waitForCameraChange=false;	
			}
		}
		
		if(setActiveDelay>-1){
			if(setActiveDelay==0){
				isActive=setActiveValue;
				if(!isActive){
					if(feedback!=null)feedback.OnExitLogic();
					k.textGame.Stop();
				}
				Debug.Log(gameObject.name+" - isActive = setActiveValue;"+" *****");
			}
			setActiveDelay--;
		}
	}
	
	public override void DoRight(){
		base.DoRight();
	}
	
	public override void DoWrong(){
		base.DoWrong();
	}
	
	public override void DoWhatNext(){
		base.DoWhatNext();
	}
	
	public override void DoGetCurrentQuestion(){
		base.DoGetCurrentQuestion();
	}
	
	public override void DoStartCurrentQuestion(){
		base.DoStartCurrentQuestion();
	}
	
	public override void OnLanguageChanged(){
		base.OnLanguageChanged();
	}
}
