using UnityEngine;

/// <summary>
/// A walking camera: the arrow/WASD keys or the virtual joystick (OnJoystickMoveTurn) walk and turn
/// it at walkSpeed and turnSpeed, dragging with the left button looks around. A pose set on its
/// transform from outside (a path walk) is taken over.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraFirstPerson")]
public class kCameraFirstPerson : kCameraControl
{
	public float walkSpeed = 2f;
	/// <summary>Degrees per second at full turn.</summary>
	public float turnSpeed = 90f;
	/// <summary>Degrees per pixel dragged.</summary>
	public float lookSpeed = 0.3f;
	public float pitchMinimum = -60f;
	public float pitchMaximum = 60f;

	private Vector3 position;
	private Vector2 desiredRotation;
	private bool poseStored;
	private Vector3 appliedPosition;
	private Quaternion appliedRotation;
	private float joystickMove;
	private float joystickTurn;
	private Vector3 lastMousePosition;

	public override void Start()
	{
		base.Start();
		if (!poseStored) StorePose();
	}

	public override void ResetCamera()
	{
		base.ResetCamera();
		StorePose();
	}

	public virtual void StorePose()
	{
		position = transform.position;
		Vector3 angles = transform.eulerAngles;
		desiredRotation = new Vector2(Mathf.DeltaAngle(0f, angles.x), angles.y);
		appliedPosition = transform.position;
		appliedRotation = transform.rotation;
		poseStored = true;
	}

	/// <summary>The wanted look angles: x pitch, y yaw, in degrees.</summary>
	public virtual Vector2 GetDesiredRotation()
	{
		return desiredRotation;
	}

	/// <summary>The virtual joystick's move (forward) and turn, each -1 to 1, held until the next one.</summary>
	public virtual void OnJoystickMoveTurn(object[] @params)
	{
		joystickMove = System.Convert.ToSingle(@params[0]);
		joystickTurn = System.Convert.ToSingle(@params[1]);
	}

	/// <summary>The virtual joystick drives the walking camera while it is the current one.</summary>
	public virtual void OnCameraChanged(object[] @params)
	{
		if (!k.virtualJoystick) return;
		if (@params[1] as kCameraFirstPerson == this)
		{
			k.virtualJoystick.Create();
			k.virtualJoystick.AttachToCamera(this);
		}
		else if (@params[0] as kCameraFirstPerson == this) k.virtualJoystick.DetachFromCamera();
	}

	public override void LateUpdate()
	{
		if (Application.isPlaying && !freezed && !IsFlying())
		{
			if (!poseStored) StorePose();
			if (transform.position != appliedPosition || transform.rotation != appliedRotation) StorePose();
			if (!IsFading()) UpdateInput();
		}
		base.LateUpdate();
		appliedPosition = transform.position;
		appliedRotation = transform.rotation;
	}

	public virtual void UpdateInput()
	{
		Vector3 mouse = Input.mousePosition;
		Vector3 delta = mouse - lastMousePosition;
		lastMousePosition = mouse;
		bool free = !k.input || k.input.IsMouseFree();
		float move = joystickMove + Input.GetAxis("Vertical");
		float turn = joystickTurn + Input.GetAxis("Horizontal");
		desiredRotation.y += turn * turnSpeed * Time.deltaTime;
		if (free && Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
		{
			desiredRotation.y += delta.x * lookSpeed;
			desiredRotation.x = Mathf.Clamp(desiredRotation.x - delta.y * lookSpeed, pitchMinimum, pitchMaximum);
		}
		position += Quaternion.Euler(0f, desiredRotation.y, 0f) * Vector3.forward * Mathf.Clamp(move, -1f, 1f) * walkSpeed * Time.deltaTime;
	}

	public override Vector3 GetUpdatedPosition()
	{
		return poseStored ? position : base.GetUpdatedPosition();
	}

	public override Quaternion GetUpdatedRotation()
	{
		return poseStored ? Quaternion.Euler(desiredRotation.x, desiredRotation.y, 0f) : base.GetUpdatedRotation();
	}
}
