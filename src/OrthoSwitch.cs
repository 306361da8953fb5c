/*
 * Animates cameras between perspective and orthographic projection by blending their projection
 * matrices over time. Awake builds one OrthoSwitchData entry per camera of the scene's
 * kCameraManager and creates two easing curves. In play mode, Update then does four things in
 * order: it advances running blends, starts a switch when the ortho flag has changed, resets all
 * cameras when the screen size changes, and copies the current camera's pose into oppositeCamera
 * with the other projection. The SetOrthographic overloads only change the flag, so the switch
 * starts on the next Update, while DoSetOrthographic starts it at once.
 */
using System;
using System.Linq;
using UnityEngine;
[Serializable]
[ExecuteInEditMode]
public class OrthoSwitch : MonoBehaviour
{
	[NonSerialized]
	public static string version = "1.0.2";

	public Camera oppositeCamera;
	public float switchDuration = 1.0f;
	/// <summary>
	/// Requested projection; Update compares it with lastOrtho and starts a switch when they
	/// differ.
	/// </summary>
	public bool ortho = false;
	public TemplateEvent eventOn;
	public TemplateEvent eventOff;

	public OrthoSwitchData[] orthoSwitchData = new OrthoSwitchData[0];
	/// <summary>
	/// Only while this is true can GetCurrentOrthoSwitchData return an entry; otherwise a switch
	/// applies to every camera in the list.
	/// </summary>
	private bool singleOrthoSwitch = false;
	private bool lastOrtho = false;

	private int lastScreenWidth = 0;
	private int lastScreenHeight = 0;

	private AnimationCurve transitionCurveOrtho = new AnimationCurve();
	private AnimationCurve transitionCurvePerspective = new AnimationCurve();

	public virtual void Awake() {
		GetOrthoSwitchData();
		GetCurves();
	}

	/// <summary>
	/// Keyframe arguments are time, value, in-tangent and out-tangent. The ortho curve leaves 0
	/// with slope 2 and flattens at 1, so it starts fast and eases out. The perspective curve
	/// starts flat and ends with slope 2, so it eases in.
	/// </summary>
	public virtual void GetCurves() {
		transitionCurveOrtho = new AnimationCurve();
		transitionCurveOrtho.AddKey(new Keyframe(0, 0, 2, 2));
		transitionCurveOrtho.AddKey(new Keyframe(1,	1, 0, 0));
		transitionCurvePerspective = new AnimationCurve();
		transitionCurvePerspective.AddKey(new Keyframe(0,	0, 0, 0));
		transitionCurvePerspective.AddKey(new Keyframe(1, 1, 2, 2));
	}

	public virtual void Update() {
		if (Application.isPlaying) {
			UpdateOrthographicSwitch();
			// A changed flag waits while any camera is still blending. lastOrtho is left
			// unchanged, so the request is picked up on the first frame after all blends finish.
			if (ortho != lastOrtho && !Switching()) {
				DoSetOrthographic(switchDuration);
				lastOrtho = ortho;
			}

			if (lastScreenWidth != Screen.width || lastScreenHeight != Screen.height) {
				ResetCameras();
				lastScreenWidth = Screen.width;
				lastScreenHeight = Screen.height;
			}
			OrthoSwitchData currentData = GetCurrentOrthoSwitchData();
			if (currentData != null && oppositeCamera) {
				// Only a camera at rest, not mid-blend, is mirrored; its matrices are rebuilt
				// after its current position is stored.
				if (currentData.state == OrthoSwitchState.Ortho || currentData.state == OrthoSwitchState.Perspective) {
					currentData.cameraPosition = currentData.camera.transform.position;
					currentData.CreateProjectionMatrix(false);
					oppositeCamera.transform.position = currentData.cameraPosition;
					oppositeCamera.transform.rotation = currentData.camera.transform.rotation;
					if (currentData.camera.orthographic) {
						oppositeCamera.projectionMatrix = currentData.projectionMatrixPerspective;
						oppositeCamera.orthographic = false;
					} else {
						oppositeCamera.projectionMatrix = currentData.projectionMatrixOrtho;
						oppositeCamera.orthographic = true;
					}
					oppositeCamera.fieldOfView = currentData.fieldOfView;
					oppositeCamera.orthographicSize	= currentData.orthographicSize;
				}
			}
		}
	}

	public virtual bool Switching() {
		for (int i = 0; i < orthoSwitchData.Length; i++) {
			if (orthoSwitchData[i].state == OrthoSwitchState.OrthoToPerspective ||
					orthoSwitchData[i].state == OrthoSwitchState.PerspectiveToOrtho)
				return true;
		}
		return false;
	}

	public virtual OrthoSwitchData GetCurrentOrthoSwitchData() {
		kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
		if (currentCamera && singleOrthoSwitch) {
			for (int i = 0; i < orthoSwitchData.Length; i++) {
				if (orthoSwitchData[i].camera == currentCamera.GetComponent<Camera>()) {
					return orthoSwitchData[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Rebuilds the list from scratch from the first kCameraManager found, skipping empty camera
	/// slots; with no manager the list stays empty.
	/// </summary>
	public virtual void GetOrthoSwitchData() {
		orthoSwitchData = new OrthoSwitchData[0];
		kCameraManager currentCameraManager = (kCameraManager)FindObjectOfType(typeof(kCameraManager));
		if (currentCameraManager) {
			for (int i = 0; i < currentCameraManager.cameras.Length; i++) {
				if (currentCameraManager.cameras[i]) {
					OrthoSwitchData newData = new OrthoSwitchData(currentCameraManager.cameras[i].GetComponent<Camera>());
					newData.CalculateOrthographicSize(true);
					orthoSwitchData = orthoSwitchData.Concat(new OrthoSwitchData[]{newData}).ToArray();
				}
			}
		}
	}

	public virtual void ResetCameras() {
		for (int i = 0; i < orthoSwitchData.Length; i++) {
			orthoSwitchData[i].ResetCamera();
			orthoSwitchData[i].CreateProjectionMatrix();
		}
	}

	/// <summary>
	/// Reads the first element with Convert.ToBoolean, so the string "true" or a nonzero number
	/// counts as true; an empty array toggles instead.
	/// </summary>
	public virtual void SetOrthographic(object[] @params) {
		if (@params.Length > 0) {
			bool to = Convert.ToBoolean(@params[0]);
			ortho = to;
		}
		else ortho = !ortho;
	}

	public virtual void SetOrthographic() {
		ortho = !ortho;
	}

	public virtual void SetOrthographic(bool to) {
		ortho = to;
	}

	public virtual void DoSetOrthographic() {
		DoSetOrthographic(switchDuration);
	}

	/// <summary>
	/// Derives the new flag from the current camera's actual projection, so an orthographic camera
	/// sets ortho to false. Setting lastOrtho too stops Update from starting a second switch for
	/// the same change. Without a current camera, every entry is switched.
	/// </summary>
	public virtual void DoSetOrthographic(float duration) {
		ResetCameras();
		OrthoSwitchData currentData = GetCurrentOrthoSwitchData();
		if (currentData != null && currentData.camera) {
			if (currentData.camera.orthographic) {
				ortho = false;
				lastOrtho = false;
			} else {
				ortho = true;
				lastOrtho = true;
			}

			currentData.SetOrthographic();
		} else {
			for (int i = 0; i < orthoSwitchData.Length; i++) {
				orthoSwitchData[i].SetOrthographic();
			}
		}
	}

	public virtual void UpdateOrthographicSwitch() {
		for (int i = 0; i < orthoSwitchData.Length; i++) {
			if (orthoSwitchData[i].state == OrthoSwitchState.OrthoToPerspective ||	orthoSwitchData[i].state == OrthoSwitchState.PerspectiveToOrtho) {
				Matrix4x4 fromMatrix = new Matrix4x4();
				Matrix4x4 toMatrix = new Matrix4x4();
				if (orthoSwitchData[i].state == OrthoSwitchState.OrthoToPerspective) {
					fromMatrix = orthoSwitchData[i].projectionMatrixOrtho;
					toMatrix = orthoSwitchData[i].projectionMatrixPerspective;
				} else if (orthoSwitchData[i].state == OrthoSwitchState.PerspectiveToOrtho) {
					fromMatrix = orthoSwitchData[i].projectionMatrixPerspective;
					toMatrix = orthoSwitchData[i].projectionMatrixOrtho;
				}

				// Fraction of the switch elapsed. For example, 0.25 s into a 1 s switch gives
				// 0.25; the check below ends the blend once the eased value reaches 1.
				float percentage = (Time.time - orthoSwitchData[i].switchStartTime) / switchDuration;

				if (orthoSwitchData[i].state == OrthoSwitchState.PerspectiveToOrtho) {
					if (transitionCurveOrtho.length >= 2)
						percentage = transitionCurveOrtho.Evaluate(percentage);
				} else {
					if (transitionCurvePerspective.length >= 2)
						percentage = transitionCurvePerspective.Evaluate(percentage);
				}

				// Blends all 16 entries one by one. Mathf.Lerp clamps the fraction to 0..1, so at
				// 0.5 each entry is the midpoint of the two matrices.
				Matrix4x4 newMatrix = new Matrix4x4();
				for (int j = 0; j < 16; j++) {
					newMatrix[j] = Mathf.Lerp(fromMatrix[j], toMatrix[j], percentage);
				}

				orthoSwitchData[i].camera.projectionMatrix = newMatrix;

				// On completion the state settles and the final matrix is applied. The cached size
				// and field of view are then restored before ResetProjectionMatrix hands
				// projection back to the camera.
				if (!(percentage < 1.0f)) {
					if (orthoSwitchData[i].state == OrthoSwitchState.OrthoToPerspective) {
						orthoSwitchData[i].state = OrthoSwitchState.Perspective;
						orthoSwitchData[i].camera.orthographic = false;
						orthoSwitchData[i].camera.projectionMatrix = orthoSwitchData[i].projectionMatrixPerspective;
					} else if (orthoSwitchData[i].state == OrthoSwitchState.PerspectiveToOrtho) {
						orthoSwitchData[i].state = OrthoSwitchState.Ortho;
						orthoSwitchData[i].camera.orthographic = true;
						orthoSwitchData[i].camera.projectionMatrix = orthoSwitchData[i].projectionMatrixOrtho;
					}
					orthoSwitchData[i].UpdateCameraData(true);

					orthoSwitchData[i].camera.orthographicSize = orthoSwitchData[i].orthographicSize;
					orthoSwitchData[i].camera.fieldOfView = orthoSwitchData[i].fieldOfView;
					orthoSwitchData[i].camera.ResetProjectionMatrix();

					kCameraOrbit camOrbit = (kCameraOrbit)orthoSwitchData[i].camera.GetComponent(typeof(kCameraOrbit));
					if (camOrbit) {
						camOrbit.zoom = true;
						if (orthoSwitchData[i].camera.orthographic)
							camOrbit.zoomMethod = ZoomMethod.Orthographic;
						else
							camOrbit.zoomMethod = orthoSwitchData[i].zoomMethod;
					}
					// Runs inside the per-camera loop, so each camera finishing a blend fires the
					// event matching the current flag.
					if (ortho && eventOn) eventOn.StartEvent();
					if (!ortho && eventOff) eventOff.StartEvent();
				} else orthoSwitchData[i].camera.orthographic = true;
			}
		}
	}
}
