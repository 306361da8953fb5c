using UnityEngine;

/// <summary>
/// Red-cyan stereo view: two eye cameras under the attached camera, eyeDistance times the interaxial
/// scale (percent) apart, both turned to the focal point at focalPointDistance ahead, rendering into
/// screen-sized textures. The service's anaglyph follows the current camera and announces
/// OnSetAnaglyph {activated} when switched; a temporary one (a fader's) stays on its own camera.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Cameras/Anaglyph")]
public class kAnaglyph : kAsset
{
	public bool activated;
	/// <summary>Interaxial scale in percent of the eye distance, unless the camera sets its own.</summary>
	public float minimumInteraxialScale = 30f;

	[System.NonSerialized] public kCameraControl attachedCamera;
	[System.NonSerialized] public Camera leftEye;
	[System.NonSerialized] public Camera rightEye;
	[System.NonSerialized] public RenderTexture leftTexture;
	[System.NonSerialized] public RenderTexture rightTexture;

	private bool temporary;
	private bool lastActivated;

	public virtual void AttachToCamera(kCameraControl cameraControl, bool _temporary)
	{
		Detach();
		temporary = _temporary;
		attachedCamera = cameraControl;
		if (!cameraControl) return;
		leftEye = CreateEye("AnaglyphLeftEye");
		rightEye = CreateEye("AnaglyphRightEye");
		if (!leftTexture || !rightTexture) ResizeTextures(Screen.width, Screen.height);
		else SetTargetTextures();
		UpdateEyes();
	}

	public virtual void Detach()
	{
		if (leftEye) Destroy(leftEye.gameObject);
		if (rightEye) Destroy(rightEye.gameObject);
		leftEye = null;
		rightEye = null;
		attachedCamera = null;
	}

	private Camera CreateEye(string eyeName)
	{
		GameObject eyeObject = new GameObject(eyeName + " (" + attachedCamera.name + ")");
		eyeObject.transform.parent = attachedCamera.transform;
		eyeObject.transform.localPosition = Vector3.zero;
		eyeObject.transform.localRotation = Quaternion.identity;
		Camera eye = (Camera)eyeObject.AddComponent(typeof(Camera));
		Camera source = attachedCamera.GetComponent<Camera>();
		if (source)
		{
			eye.cullingMask = source.cullingMask;
			eye.clearFlags = source.clearFlags;
			eye.backgroundColor = source.backgroundColor;
			eye.nearClipPlane = source.nearClipPlane;
			eye.farClipPlane = source.farClipPlane;
			eye.depth = source.depth - 1;
		}
		return eye;
	}

	/// <summary>New eye textures of that size.</summary>
	public virtual void ResizeTextures(int width, int height)
	{
		if (leftTexture) leftTexture.Release();
		if (rightTexture) rightTexture.Release();
		leftTexture = new RenderTexture(Mathf.Max(1, width), Mathf.Max(1, height), 24);
		rightTexture = new RenderTexture(Mathf.Max(1, width), Mathf.Max(1, height), 24);
		SetTargetTextures();
	}

	private void SetTargetTextures()
	{
		if (leftEye) leftEye.targetTexture = leftTexture;
		if (rightEye) rightEye.targetTexture = rightTexture;
	}

	/// <summary>The camera's focal point distance: to its focal point object, else to its target.</summary>
	public virtual void SetFocalPointDistance(kCameraControl cameraControl)
	{
		if (!cameraControl) return;
		Transform focus = cameraControl.anaglyphSettings.focalPointTransform ? cameraControl.anaglyphSettings.focalPointTransform : cameraControl.target;
		if (focus) cameraControl.anaglyphSettings.focalPointDistance = Vector3.Distance(cameraControl.transform.position, focus.position);
	}

	/// <summary>The eye separation in scene units for the camera.</summary>
	public virtual float GetInteraxialDistance(kCameraControl cameraControl)
	{
		float scale = cameraControl.anaglyphSettings.minimumInteraxialScale > 0 ? cameraControl.anaglyphSettings.minimumInteraxialScale : minimumInteraxialScale;
		return cameraControl.anaglyphSettings.eyeDistance * scale / 100f;
	}

	public virtual void LateUpdate()
	{
		if (!temporary)
		{
			if (activated != lastActivated)
			{
				lastActivated = activated;
				if (!activated) Detach();
				if (k.events) k.events.SendEvent("OnSetAnaglyph", new object[] { activated });
			}
			kCameraControl current = k.cameraManager ? k.cameraManager.GetCurrentCamera() : null;
			if (activated && current && current != attachedCamera) AttachToCamera(current, false);
		}
		UpdateEyes();
	}

	public virtual void UpdateEyes()
	{
		if (!attachedCamera || !leftEye || !rightEye) return;
		if (attachedCamera.anaglyphSettings.focalPointTransform) SetFocalPointDistance(attachedCamera);
		float half = GetInteraxialDistance(attachedCamera) * 0.5f;
		Vector3 focalPoint = attachedCamera.transform.position + attachedCamera.transform.forward * attachedCamera.anaglyphSettings.focalPointDistance;
		Camera source = attachedCamera.GetComponent<Camera>();
		foreach (Camera eye in new Camera[] { leftEye, rightEye })
		{
			eye.transform.position = attachedCamera.transform.position + attachedCamera.transform.right * (eye == leftEye ? -half : half);
			eye.transform.LookAt(focalPoint, attachedCamera.transform.up);
			if (source) eye.fieldOfView = source.fieldOfView;
			eye.enabled = activated;
		}
	}
}
