using UnityEngine;

/// <summary>
/// The gaze camera menu's root: it stays at the camera (an orbit camera's target) shifted by
/// positionOffset and, with followY, turns after the camera's yaw once it looks more than followAngle
/// away. uiAlpha is the alpha of the menu's UI.
/// </summary>
[System.Serializable()]
[ExecuteInEditMode]
[AddComponentMenu("Teltatix Assets NG/VR/Virtual Camera Menu")]
public class VirtualCameraMenu : MonoBehaviour {

	/// <summary>The camera followed; the current camera when empty.</summary>
	public kCameraControl cameraControl;
	public Vector3 positionOffset;
	public bool followY = true;
	public float followAngle = 30.0f;
	public float followSpeed = 2.0f;
	[Range(0.0f, 1.0f)]
	public float uiAlpha = 1.0f;

	public virtual kCameraControl GetCameraControl () {
		if (cameraControl != null) return cameraControl;
		return k.cameraManager != null ? k.cameraManager.GetCurrentCamera() : null;
	}

	/// <summary>
	/// The point the menu is centred on: the orbit camera's target, or the camera itself.
	/// </summary>
	public virtual Vector3 GetCenter (kCameraControl _cameraControl) {
		if (_cameraControl.GetComponent<kCameraOrbit>() != null && _cameraControl.target != null) return _cameraControl.target.position + positionOffset;
		return _cameraControl.transform.position + positionOffset;
	}

	public virtual void LateUpdate () {
		if (!Application.isPlaying) return;

		kCameraControl currentCamera = GetCameraControl();
		if (currentCamera == null) return;

		transform.position = GetCenter(currentCamera);
		// The menu turns only as far as keeps the camera's yaw within followAngle of it, so the buttons
		// beside the view's centre stay where the gaze can rest on them.
		float yawOffset = Mathf.DeltaAngle(currentCamera.transform.eulerAngles.y, transform.eulerAngles.y);
		if (followY && Mathf.Abs(yawOffset) > followAngle) {
			Quaternion yaw = Quaternion.Euler(0.0f, currentCamera.transform.eulerAngles.y + Mathf.Sign(yawOffset) * followAngle, 0.0f);
			transform.rotation = Quaternion.Slerp(transform.rotation, yaw, Mathf.Clamp01(Time.deltaTime * followSpeed));
		}
	}
}
