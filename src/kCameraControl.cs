using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The base of the scene cameras (orbit, fixed, first person, animated): sits beside the Camera and
/// is run by kCameraManager, which enables only the current one. Each LateUpdate it puts the camera
/// at GetUpdatedPosition/GetUpdatedRotation (the pose its controller wants) plus the user's angle
/// offset, unless it is frozen or being flown by the manager. It keeps the originals it was set up
/// with (taken at Start), its camera-change settings (fade, flight), its fog, shadow distance and
/// anaglyph settings.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraControl")]
public class kCameraControl : kAsset
{
	/// <summary>The camera's stereo settings: eye distance, where the eyes converge, and the interaxial scale.</summary>
	[System.Serializable]
	public class AnaglyphStruct
	{
		public float eyeDistance = 0.064f;
		public float focalPointDistance = 10f;
		/// <summary>When set, the focal point distance follows this object; else the target.</summary>
		public Transform focalPointTransform;
		/// <summary>Interaxial scale in percent of the eye distance; 0 uses the anaglyph manager's.</summary>
		public float minimumInteraxialScale;
	}

	public Transform target;
	public Vector3 directionUp = Vector3.up;
	public bool freezed;
	public bool looksAtTargetInEditorMode = true;

	// How the manager changes to this camera.
	public CameraChangeMethod changeMethod = CameraChangeMethod.Fade;
	public FadingMethod fadingMethod = FadingMethod.SolidColor;
	public float fadingSpeed = 1f;
	public Color fadingColor = Color.black;
	public Texture fadingTexture;
	public Texture backgroundTexture;
	public float flyingSpeed = 1f;

	public FogStruct fogSettings = new FogStruct();
	/// <summary>Shadow distance while this camera renders; 0 leaves the quality setting alone.</summary>
	public float shadowDistance;
	public AnaglyphStruct anaglyphSettings = new AnaglyphStruct();
	/// <summary>Field of view used in VR when switched to; 0 keeps the original one.</summary>
	public float vrFieldOfView;
	/// <summary>The user's look offset (pitch, yaw in degrees) on top of the controller's rotation.</summary>
	public Vector2 cameraAngleOffset = Vector2.zero;

	[System.NonSerialized] public CameraOriginalsStruct originals = new CameraOriginalsStruct();
	[System.NonSerialized] public CameraOriginalsStruct permanentOriginals = new CameraOriginalsStruct();
	/// <summary>The VR head tracker's transform while in VR, else null.</summary>
	[System.NonSerialized] public Transform cameraInputTransform;
	/// <summary>The transform the controller moves before the angle offset; the camera's own one.</summary>
	[System.NonSerialized] public Transform unconstrainedTransform;
	/// <summary>The head tracker's angles before and after this frame's input update.</summary>
	[System.NonSerialized] public Vector3 oldAxes;
	[System.NonSerialized] public Vector3 newAxes;

	private List<CameraFlag> flags = new List<CameraFlag>();
	private bool flying;
	private bool fading;
	private bool clearAlpha;
	private Color originalBackgroundColor;
	private bool originalsStored;
	private Vector3 originalLocalPosition;
	private Quaternion originalLocalRotation = Quaternion.identity;

	public virtual void Awake()
	{
		unconstrainedTransform = transform;
	}

	/// <summary>The originals are taken here (or earlier by the manager), once the scene has placed the camera.</summary>
	public virtual void Start()
	{
		if (!Application.isPlaying || originalsStored) return;
		StoreOriginals();
	}

	public virtual bool IsOriginalsStored()
	{
		return originalsStored;
	}

	public virtual void StoreOriginals()
	{
		UpdateCameraOriginals();
		permanentOriginals = new CameraOriginalsStruct();
		CopyOriginals(originals, permanentOriginals);
		originalsStored = true;
	}

	public virtual void Update()
	{
		if (!Application.isPlaying && looksAtTargetInEditorMode && target) transform.LookAt(target, directionUp);
	}

	public virtual void LateUpdate()
	{
		if (!Application.isPlaying || freezed || flying) return;
		StoreOldAxes();
		UpdateCameraInputTransform();
		StoreNewAxes();
		unconstrainedTransform.position = GetUpdatedPosition();
		unconstrainedTransform.rotation = GetUpdatedRotation();
		if (kGlobals.vr && cameraInputTransform != null) unconstrainedTransform.rotation = unconstrainedTransform.rotation * cameraInputTransform.rotation;
		if (!kGlobals.vr) ApplyCameraAngleOffset();
	}

	/// <summary>Where the controller wants the camera now: the base keeps it where it was set up (on its parent).</summary>
	public virtual Vector3 GetUpdatedPosition()
	{
		return originalsStored ? GetUpdatedOriginalPosition() : transform.position;
	}

	public virtual Quaternion GetUpdatedRotation()
	{
		return originalsStored ? GetUpdatedOriginalRotation() : transform.rotation;
	}

	/// <summary>The pose the camera returns to on reset: its original one, moved along with its parent.</summary>
	public virtual Vector3 GetUpdatedOriginalPosition()
	{
		return transform.parent ? transform.parent.TransformPoint(originalLocalPosition) : originals.cameraTransform.position;
	}

	public virtual Quaternion GetUpdatedOriginalRotation()
	{
		return transform.parent ? transform.parent.rotation * originalLocalRotation : originals.cameraTransform.rotation;
	}

	/// <summary>Puts the camera back to its originals: pose, target position, lens, no angle offset.</summary>
	public virtual void ResetCamera()
	{
		if (!originalsStored) StoreOriginals();
		// An animated camera is moved by its animation: only its lens is reset.
		if (!HasFlag(CameraFlag.Animated))
		{
			if (target) target.position = originals.targetTransform.position;
			transform.position = GetUpdatedOriginalPosition();
			transform.rotation = GetUpdatedOriginalRotation();
		}
		Camera cam = GetComponent<Camera>();
		if (cam)
		{
			cam.fieldOfView = originals.fieldOfView;
			cam.orthographicSize = originals.orthographicSize;
		}
		ResetCameraAngleOffset();
	}

	/// <summary>Takes the current state as the originals (permanentOriginals stay as they were).</summary>
	public virtual void UpdateCameraOriginals()
	{
		originals.SetCameraTransform(transform);
		originalLocalPosition = transform.localPosition;
		originalLocalRotation = transform.localRotation;
		if (target) originals.SetTargetTransform(target);
		Camera cam = GetComponent<Camera>();
		if (cam)
		{
			originals.fieldOfView = cam.fieldOfView;
			originals.orthographicSize = cam.orthographicSize;
			originals.orthographic = cam.orthographic;
			originals.cullingMask = cam.cullingMask;
		}
		originals.shadowDistance = shadowDistance;
		originals.eyeDistance = anaglyphSettings.eyeDistance;
		originals.focalPointDistance = anaglyphSettings.focalPointDistance;
	}

	public virtual CameraOriginalsStruct GetOriginals()
	{
		return originals;
	}

	private static void CopyOriginals(CameraOriginalsStruct from, CameraOriginalsStruct to)
	{
		to.cameraTransform.position = from.cameraTransform.position;
		to.cameraTransform.rotation = from.cameraTransform.rotation;
		to.cameraTransform.localScale = from.cameraTransform.localScale;
		to.targetTransform.position = from.targetTransform.position;
		to.targetTransform.rotation = from.targetTransform.rotation;
		to.targetTransform.localScale = from.targetTransform.localScale;
		to.fieldOfView = from.fieldOfView;
		to.orthographicSize = from.orthographicSize;
		to.orthographic = from.orthographic;
		to.cullingMask = from.cullingMask;
		to.shadowDistance = from.shadowDistance;
		to.eyeDistance = from.eyeDistance;
		to.focalPointDistance = from.focalPointDistance;
	}

	/// <summary>Turns the controller's rotation by the user's look offset; call once the rotation is set for the frame.</summary>
	public virtual void ApplyCameraAngleOffset()
	{
		if (cameraAngleOffset != Vector2.zero) transform.rotation = transform.rotation * Quaternion.Euler(cameraAngleOffset.x, cameraAngleOffset.y, 0f);
	}

	public virtual void ResetCameraAngleOffset()
	{
		cameraAngleOffset = Vector2.zero;
	}

	/// <summary>In VR the head tracker of the camera sensor interface drives the view.</summary>
	public virtual void UpdateCameraInputTransform()
	{
		cameraInputTransform = kGlobals.vr && k.cameraSensorInterface ? k.cameraSensorInterface.GetSensorTransform() : null;
	}

	public virtual void StoreOldAxes()
	{
		oldAxes = cameraInputTransform != null ? cameraInputTransform.eulerAngles : Vector3.zero;
	}

	public virtual void StoreNewAxes()
	{
		newAxes = cameraInputTransform != null ? cameraInputTransform.eulerAngles : Vector3.zero;
	}

	public virtual void AddFlag(CameraFlag flag)
	{
		if (!flags.Contains(flag)) flags.Add(flag);
	}

	public virtual bool HasFlag(CameraFlag flag)
	{
		return flags.Contains(flag);
	}

	/// <summary>Set by the manager while it flies this camera; the controller keeps its hands off.</summary>
	public virtual void SetFlying(bool _flying)
	{
		flying = _flying;
	}

	public virtual bool IsFlying()
	{
		return flying;
	}

	/// <summary>Set while this camera takes part in a fade; the controller ignores user input then.</summary>
	public virtual void SetFading(bool _fading)
	{
		fading = _fading;
	}

	public virtual bool IsFading()
	{
		return fading;
	}

	/// <summary>With clear alpha the camera clears to an opaque background, so its image can be laid over others.</summary>
	public virtual void SetClearAlpha(bool _clearAlpha)
	{
		Camera cam = GetComponent<Camera>();
		if (!cam || clearAlpha == _clearAlpha) return;
		clearAlpha = _clearAlpha;
		if (clearAlpha)
		{
			originalBackgroundColor = cam.backgroundColor;
			Color color = cam.backgroundColor;
			color.a = 1f;
			cam.backgroundColor = color;
		}
		else cam.backgroundColor = originalBackgroundColor;
	}

	/// <summary>The lowest layer the camera renders, or -1 when it renders none.</summary>
	public virtual int GetFirstCullingLayer()
	{
		Camera cam = GetComponent<Camera>();
		if (cam)
			for (int i = 0; i < 32; i++)
				if ((cam.cullingMask & (1 << i)) != 0) return i;
		return -1;
	}

	public virtual bool IsCurrentCamera()
	{
		return k.cameraManager && k.cameraManager.GetCurrentCamera() == this;
	}

	/// <summary>The camera's fog and shadow distance apply while it renders.</summary>
	public virtual void OnPreRender()
	{
		RenderSettings.fog = fogSettings.fog;
		if (fogSettings.fog)
		{
			RenderSettings.fogColor = fogSettings.color;
			RenderSettings.fogDensity = fogSettings.density;
			RenderSettings.fogStartDistance = fogSettings.startDistance;
			RenderSettings.fogEndDistance = fogSettings.endDistance;
		}
		if (shadowDistance > 0) QualitySettings.shadowDistance = shadowDistance;
	}

	/// <summary>The anaglyph was switched on: the current camera measures its focal point distance for it.</summary>
	public virtual void OnSetAnaglyph(object[] @params)
	{
		bool activated = @params != null && @params.Length > 0 && System.Convert.ToBoolean(@params[0]);
		if (activated && k.anaglyph && IsCurrentCamera()) k.anaglyph.SetFocalPointDistance(this);
	}

	/// <summary>In VR a camera switched to uses its VR field of view; otherwise its permanent one.</summary>
	public virtual void OnBeforeCameraChange(object[] @params)
	{
		kCameraControl to = @params[1] as kCameraControl;
		if (to == this && kGlobals.vr && vrFieldOfView > 0) originals.fieldOfView = vrFieldOfView;
		else if (originalsStored) originals.fieldOfView = permanentOriginals.fieldOfView;
	}
}
