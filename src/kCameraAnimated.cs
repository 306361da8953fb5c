/*
 * Camera that reads its position from its own transform instead of computing one, and keeps its
 * rotation aimed at the target. Awake marks it as animated and switch-only, aims it once and sets
 * its VR field of view. Start caches the yaw of the stored original rotation. Each LateUpdate
 * re-aims at the target, after first setting the unconstrained rotation from input in VR, and
 * applies the angle offset outside VR.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraAnimated")]
public class kCameraAnimated : kCameraControl {

	public bool looksAtTargetInPlayMode = true;

	protected Quaternion originalRotationY;

	public override void Awake() {
		
		base.Awake();

		AddFlag(CameraFlag.Animated);
		AddFlag(CameraFlag.SwitchOnly);
		
		LookAtTarget();

		vrFieldOfView = kConstants.CAMERA_VR_FOV_ANIMATED;
	}
	
	public override void Start() {
		base.Start();

		// Only the yaw is kept, so VR input rotation later builds on a level heading and does not
		// inherit the original pitch or roll.
		originalRotationY = Quaternion.Euler(0, permanentOriginals.cameraTransform.rotation.eulerAngles.y, 0);
	}
	
	public override void ResetCamera() {
		base.ResetCamera();
	}
	
	public override void LateUpdate() {

		StoreOldAxes();
		
		UpdateCameraInputTransform();

		StoreNewAxes();

		if (kGlobals.vr && cameraInputTransform != null) {
			// In LandscapeRight the input rotation is also rolled 180 degrees about the view axis.
			if (Screen.orientation != ScreenOrientation.LandscapeRight)
				unconstrainedTransform.rotation = originalRotationY * cameraInputTransform.rotation;
			else
				unconstrainedTransform.rotation = originalRotationY * cameraInputTransform.rotation * Quaternion.Euler(0, 0, 180f);
		}
		
		unconstrainedTransform.position = transform.position;

		LookAtTarget();

		if (!kGlobals.vr) ApplyCameraAngleOffset();
	}
	
	public override Vector3 GetUpdatedPosition() {
		return transform.position;
	}
	
	public override Quaternion GetUpdatedRotation() {
		// Needs a non-null target. The Original variants below return this same pose.
		return Quaternion.LookRotation(target.position - transform.position);
	}
	
	public override Vector3 GetUpdatedOriginalPosition() {
		return GetUpdatedPosition();
	}
	
	public override Quaternion GetUpdatedOriginalRotation() {
		return GetUpdatedRotation();
	}

	private void LookAtTarget() {
		if (target && looksAtTargetInPlayMode) transform.LookAt(target, directionUp);
	}
	
	public override void OnSetAnaglyph(object[] @params) {
		base.OnSetAnaglyph(@params);
	}

	public override void OnBeforeCameraChange(object[] @params) {

		kCameraControl from = @params[0] as kCameraControl;
		kCameraControl to = @params[1] as kCameraControl;

		if (to == this && kGlobals.vr) originals.fieldOfView = kConstants.CAMERA_VR_FOV_ANIMATED;
		else originals.fieldOfView = permanentOriginals.fieldOfView;
	}
	
	public virtual void Main() {}
}
