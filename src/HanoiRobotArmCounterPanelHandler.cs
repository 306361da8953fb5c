/*
 * Shows displayedNumber on four animated digit wheels each frame, in both play and edit mode.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode()]
public class HanoiRobotArmCounterPanelHandler : MonoBehaviour {

	public HanoiRobotArmCounterPanelHandlerType type;
	public HanoiRobotArmStartPanelHandler hanoiRobotArmStartPanelHandler;
	public HanoiRobotArmHandler hanoiRobotArmHandler;

	public int displayedNumber = 0;
	public int[] digits = new int[4];

	public Animation counterDigit1;
	public Animation counterDigit2;
	public Animation counterDigit3;
	public Animation counterDigit4;

	public float digitSpeed = 1;

	string stepIndexString;

	//-------------------------------------------

	public virtual void  Start (){
	
	}

	public virtual void  UpdateStepIndex (){
		if (digits.Length != 4) digits = new int[4];
		
		stepIndexString = displayedNumber + "";
		
		// Pads the number to four characters; for example, 42 becomes 0042, giving digits 0, 0, 4
		// and 2.
		if (displayedNumber < 10) stepIndexString = "000" + stepIndexString;
		else
		if (displayedNumber < 100) stepIndexString = "00" + stepIndexString;
		else
		if (displayedNumber < 1000) stepIndexString = "0" + stepIndexString;
		
		for (int i = 0; i < digits.Length; i++) digits[i] = Mathf.FloorToInt((float)(char.GetNumericValue(stepIndexString[i])));
		
		UpdateDigitAnimation (counterDigit1, 0);
		UpdateDigitAnimation (counterDigit2, 1);
		UpdateDigitAnimation (counterDigit3, 2);
		UpdateDigitAnimation (counterDigit4, 3);
		
	}
	
	/// <summary>
	/// Holds the clip still and eases its time toward the digit's value, so one second of clip
	/// stands for one step of the digit.
	/// </summary>
	public virtual void  UpdateDigitAnimation ( Animation digitAnimation,   int digitIndex  ){
		if(digitAnimation != null) {
			digitAnimation[digitAnimation.clip.name].enabled = true;
			digitAnimation[digitAnimation.clip.name].speed = 0;
			// Each frame covers deltaTime times digitSpeed of the remaining gap; at 60 fps and
			// speed 1, that is 1/60 of it.
			digitAnimation[digitAnimation.clip.name].time = Mathf.Lerp(digitAnimation[digitAnimation.clip.name].time, digits[digitIndex], Time.deltaTime * digitSpeed);
		}
	}

	public virtual void  Update (){
		UpdateStepIndex();
	}
	
	public virtual void  Main() {}
}
