using UnityEngine;

/// <summary>
/// One critter of LogicUrgevar: its click colliders and animation, the requests to start and stop it,
/// the phase it is in (up, idle, down), whether it was caught, and the stay and speeds drawn for its
/// current appearance.
/// </summary>
[System.Serializable]
public class CritterDataClass
{
	public Collider[] colliders = new Collider[0];
	public Animation animation;
	public bool startAnim;
	public bool stopAnim;
	public bool catched;
	public bool animationUp;
	public bool animationIdle;
	public bool animationDown;
	public float stayBeginTime;
	public float stayTime;
	public int stayCycle;
	public float moveSpeedUp = 1;
	public float moveSpeedIdle = 1;
	public float moveSpeedDown = 1;
}
