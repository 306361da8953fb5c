/*
 * Holds arm joint angles and a grabber value; Start and Update leave them untouched.
 */
using UnityEngine;

[System.Serializable]
public class HanoiRobotArmDemo : MonoBehaviour {

	public float handRotation;
	public float elbowRotation;
	public float shoulderRotation;
	public float hipRotation;

	public float grabberProgress;

	public virtual void  Start (){
	
	}

	public virtual void  Update (){
	
	}
}
