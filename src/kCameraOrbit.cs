using UnityEngine;

/// <summary>
/// A camera orbiting its target: dragging with the left button turns it around the target, the
/// scroll wheel zooms (by distance, field of view or orthographic size), dragging with the right or
/// middle button pans the target along panAxes, kept within panRadius of panTarget. Input counts
/// only while the pointer is free and no flight or fade is running.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraOrbit")]
public class kCameraOrbit : kCameraControl
{
	/// <summary>The world axes along which the target may be panned.</summary>
	[System.Serializable]
	public class AxesStruct
	{
		public bool x = true;
		public bool y = true;
		public bool z = true;
	}

	/// <summary>Degrees turned per pixel dragged.</summary>
	public float rotationSpeed = 0.3f;
	public float pitchMinimum = -85f;
	public float pitchMaximum = 85f;

	public bool zoom = true;
	public ZoomMethod zoomMethod = ZoomMethod.Position;
	/// <summary>Share of the zoom range per scroll step.</summary>
	public float zoomSpeed = 0.1f;
	public float zoomPositionMinimum = 2f;
	public float zoomPositionMaximum = 20f;
	public float zoomFieldOfViewMinimum = 20f;
	public float zoomFieldOfViewMaximum = 60f;
	public float zoomOrthographicMinimum = 1f;
	public float zoomOrthographicMaximum = 10f;

	public Transform panTarget;
	public float panRadius = 1f;
	/// <summary>Pan in world units per pixel is panSpeed * 0.02 (PanSpeedManager keeps it following the pointer).</summary>
	public float panSpeed = 1f;
	public AxesStruct panAxes = new AxesStruct();

	private float yaw;
	private float pitch;
	private float distance;
	private bool anglesStored;
	private Vector3 lastMousePosition;

	public override void Start()
	{
		base.Start();
		if (!anglesStored) StoreAngles();
	}

	public override void ResetCamera()
	{
		base.ResetCamera();
		StoreAngles();
	}

	/// <summary>Takes the orbit (yaw, pitch, distance) from where the camera is.</summary>
	public virtual void StoreAngles()
	{
		if (!target) return;
		Vector3 offset = transform.position - target.position;
		distance = offset.magnitude;
		Vector3 angles = (distance > 0 ? Quaternion.LookRotation(-offset, directionUp) : transform.rotation).eulerAngles;
		pitch = Mathf.DeltaAngle(0f, angles.x);
		yaw = angles.y;
		anglesStored = true;
	}

	public override void LateUpdate()
	{
		if (Application.isPlaying && !freezed && !IsFlying() && !IsFading()) UpdateInput();
		base.LateUpdate();
	}

	public virtual void UpdateInput()
	{
		Vector3 mouse = Input.mousePosition;
		Vector3 delta = mouse - lastMousePosition;
		lastMousePosition = mouse;
		if (!target || (k.input && !k.input.IsMouseFree())) return;
		if (!anglesStored) StoreAngles();
		if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
		{
			yaw += delta.x * rotationSpeed;
			pitch = Mathf.Clamp(pitch - delta.y * rotationSpeed, pitchMinimum, pitchMaximum);
		}
		else if ((Input.GetMouseButton(1) && !Input.GetMouseButtonDown(1)) || (Input.GetMouseButton(2) && !Input.GetMouseButtonDown(2)))
		{
			Pan(delta);
		}
		float scroll = Input.mouseScrollDelta.y;
		if (zoom && scroll != 0) Zoom(-scroll * zoomSpeed);
	}

	/// <summary>Moves the target against the pointer's move, along the allowed axes, within the pan area.</summary>
	public virtual void Pan(Vector3 pixelDelta)
	{
		Vector3 move = (transform.right * -pixelDelta.x + transform.up * -pixelDelta.y) * panSpeed * 0.02f;
		if (!panAxes.x) move.x = 0;
		if (!panAxes.y) move.y = 0;
		if (!panAxes.z) move.z = 0;
		Vector3 position = target.position + move;
		if (panTarget)
		{
			Vector3 size = panTarget.lossyScale * panRadius;
			Vector3 offset = position - panTarget.position;
			Vector3 local = new Vector3(size.x != 0 ? offset.x / size.x : 0, size.y != 0 ? offset.y / size.y : 0, size.z != 0 ? offset.z / size.z : 0);
			if (local.magnitude > 1f)
			{
				local = local.normalized;
				position = panTarget.position + new Vector3(local.x * size.x, local.y * size.y, local.z * size.z);
			}
		}
		target.position = position;
	}

	/// <summary>Zooms by a share of the zoom range; positive zooms out.</summary>
	public virtual void Zoom(float amount)
	{
		Camera cam = GetComponent<Camera>();
		switch (zoomMethod)
		{
			case ZoomMethod.Position:
				distance = Mathf.Clamp(distance + amount * (zoomPositionMaximum - zoomPositionMinimum), zoomPositionMinimum, zoomPositionMaximum);
				break;
			case ZoomMethod.FieldOfView:
				if (cam) cam.fieldOfView = Mathf.Clamp(cam.fieldOfView + amount * (zoomFieldOfViewMaximum - zoomFieldOfViewMinimum), zoomFieldOfViewMinimum, zoomFieldOfViewMaximum);
				break;
			case ZoomMethod.Orthographic:
				if (cam) cam.orthographicSize = Mathf.Clamp(cam.orthographicSize + amount * (zoomOrthographicMaximum - zoomOrthographicMinimum), zoomOrthographicMinimum, zoomOrthographicMaximum);
				break;
		}
	}

	/// <summary>The zoom as 0 (closest) to 1 (widest) within the range of the zoom method.</summary>
	public virtual float GetZoom()
	{
		Camera cam = GetComponent<Camera>();
		switch (zoomMethod)
		{
			case ZoomMethod.FieldOfView: return cam ? Mathf.InverseLerp(zoomFieldOfViewMinimum, zoomFieldOfViewMaximum, cam.fieldOfView) : 0f;
			case ZoomMethod.Orthographic: return cam ? Mathf.InverseLerp(zoomOrthographicMinimum, zoomOrthographicMaximum, cam.orthographicSize) : 0f;
			default: return Mathf.InverseLerp(zoomPositionMinimum, zoomPositionMaximum, anglesStored ? distance : (target ? Vector3.Distance(transform.position, target.position) : 0f));
		}
	}

	public override Vector3 GetUpdatedPosition()
	{
		if (!target || !anglesStored) return base.GetUpdatedPosition();
		return target.position + Quaternion.Euler(pitch, yaw, 0f) * new Vector3(0f, 0f, -distance);
	}

	public override Quaternion GetUpdatedRotation()
	{
		if (!target || !anglesStored) return base.GetUpdatedRotation();
		return Quaternion.Euler(pitch, yaw, 0f);
	}
}
