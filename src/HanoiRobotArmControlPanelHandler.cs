/*
 * Drives a row of physical buttons that move disks between rods in manual mode. Each frame, Update
 * asks the handler which moves are legal and whether the panel should be live, and recolours all
 * buttons when that changes. A pushed button plays its animation and sound. A legal press starts
 * the move a quarter second later and flashes the right material; an illegal one beeps and flashes
 * the wrong one. After the flash, the button returns to its active or inactive colour.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HanoiRobotArmControlPanelHandlerFunctionStruct{
	
	public Renderer button;
	
	public bool active = false;
	
	public Animation pushAnimation;
	
	public AudioSource pushSound;
	
	public HanoiRobotArmHandlerRod rodFrom;
	public HanoiRobotArmHandlerRod rodTo;
	
	public Material activeButton;
	public Material inactiveButton;
	
	public Material rightButton;
	public Material wrongButton;
}

[System.Serializable]
[ExecuteInEditMode()]
public class HanoiRobotArmControlPanelHandler : MonoBehaviour {
	
	public AudioSource beepSound;
	
	public HanoiRobotArmHandler handler;
	
	public HanoiRobotArmControlPanelHandlerFunctionStruct[] functions =  new HanoiRobotArmControlPanelHandlerFunctionStruct[0];
	
	HanoiRobotArmHandlerMode previousHandlerMode;
	
	bool buttonsActive;
	bool lastButtonsActive;
	
	public virtual void  ButtonPush ( object[] _params  ){
		
		if (_params.Length > 0){
			
			GameObject button = (GameObject)_params[0];
			
			// A push is ignored unless the handler is in manual mode, is not moving in or out, and
			// the arm reports ready.
			for (int i = 0; i < functions.Length; i++)if (functions[i].button.gameObject == button && !handler.TransitionInPorgress() && handler.handlerMode == HanoiRobotArmHandlerMode.Manual && handler.animationControl.GetArmReady() == 1 ) {
			
					ButtonPush(functions[i]);
					
					Debug.Log("ButtonPush - function " + i);
				}
		}
	}

	public virtual void  Start (){
		
		if (handler != null) previousHandlerMode = handler.handlerMode;
	}
	
	public virtual IEnumerator DelayedMove ( HanoiRobotArmControlPanelHandlerFunctionStruct functionStruct,   float delay  ){
		yield return new WaitForSeconds (delay);
		
		handler.DoMove(functionStruct.rodFrom, functionStruct.rodTo, Application.isPlaying);
	}
	
	public virtual void  SetButtonMaterial ( Renderer button,   Material material  ){
		Debug.Log(name + " - SetButtonMaterial");
		
		// The class also runs in edit mode, where sharedMaterial is set instead of an instance
		// material.
		if (Application.isPlaying) button.material = material;
		else button.sharedMaterial = material;
	}
	
	public virtual IEnumerator SetButtonMaterial ( HanoiRobotArmControlPanelHandlerFunctionStruct functionStruct,   Material material){
		
		SetButtonMaterial(functionStruct.button, material);
		
		yield return new WaitForSeconds (0.25f);
		
		// Restores the colour for the panel state at the end of the flash, not the state when the
		// flash began.
		SetButtonMaterial(functionStruct.button, (!buttonsActive)? functionStruct.inactiveButton: functionStruct.activeButton);
	}
	
	public virtual void  ButtonPush ( HanoiRobotArmControlPanelHandlerFunctionStruct functionStruct  ){
		Debug.Log(name + " - ButtonPush");
		
		if (handler != null) {
			
			if (functionStruct.pushAnimation != null) functionStruct.pushAnimation.Play();
			if (functionStruct.pushSound != null) functionStruct.pushSound.Play();
			
			if (functionStruct.active) {
				// Both coroutines wait 0.25 s, so the move starts as the flash ends.
				StartCoroutine(DelayedMove(functionStruct, 0.25f));
				
				StartCoroutine(SetButtonMaterial (functionStruct, functionStruct.rightButton));
			}else{
				if (beepSound != null) beepSound.Play();
				StartCoroutine(SetButtonMaterial (functionStruct, functionStruct.wrongButton));
			}
		}
	}
	
	public virtual void  SetFunctionsButtonActive ( bool _active  ){
		for (int i = 0; i < functions.Length; i++) if (_active) StartCoroutine(SetButtonMaterial (functions[i], functions[i].activeButton));
													else StartCoroutine(SetButtonMaterial (functions[i], functions[i].inactiveButton));
	}
	
	//-------------------------------------------
	
	
	
	public virtual void  Update (){
		
		for (int i = 0; i < functions.Length; i++) {
			// active mirrors the Hanoi rule for the button's rod pair, so a press is judged right
			// or wrong before anything moves.
			if (handler != null) functions[i].active = handler.CanMove(functions[i].rodFrom, functions[i].rodTo);
		}
		
		buttonsActive = (handler != null && handler.handlerMode == HanoiRobotArmHandlerMode.Manual && handler.handlerState == HanoiRobotArmHandlerState.In && !handler.TransitionInPorgress());
		// Only a change recolours the buttons; since lastButtonsActive starts false, the first
		// live frame lights every button.
		if (lastButtonsActive != buttonsActive){
			SetFunctionsButtonActive(buttonsActive);
			lastButtonsActive = buttonsActive;
		}
	}
	
	public virtual void  Main() {}
}
