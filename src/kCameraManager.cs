using UnityEngine;

/// <summary>
/// The scene's cameras: only cameras[cameraIndex] is enabled. Switch(name) changes camera: it announces
/// OnBeforeCameraChange {from, to, CameraChangeMethod, FlyingStruct, FadingStruct}, runs the transition
/// chosen by the new camera (a cut, a fade through the CameraFader, or a flight from the old camera's
/// view), enables the new camera when the screen is covered (or at once) and announces
/// OnCameraFadedOut {from, to, FadingStruct}, then at the end OnCameraChanged with the first layout.
/// A switch asked for during a transition follows when it ends.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Cameras/CameraManager")]
public class kCameraManager : kAsset
{
	public kCameraControl[] cameras = new kCameraControl[0];
	public int cameraIndex;
	/// <summary>Saves frames even at high performance: a still cross-fade image stops rendering.</summary>
	public bool fpsTweak;

	private TransitionStruct currentTransition;
	private bool transitionSwapped;
	private int transitionIndex = -1;
	private int pendingIndex = -1;
	private CameraFader fader;
	private Camera faderCamera;
	private int faderCount;
	private bool camerasSetUp;

	public override void Initialize()
	{
		base.Initialize();
		SetupCameras();
		EndInitialization();
	}

	public virtual void Start()
	{
		SetupCameras();
	}

	/// <summary>
	/// Without cameras given, takes every camera control of the scene; takes their originals where the
	/// scene has put them and enables the current one only.
	/// </summary>
	public virtual void SetupCameras()
	{
		if (camerasSetUp) return;
		camerasSetUp = true;
		if (cameras.Length == 0) cameras = (kCameraControl[])FindObjectsOfType(typeof(kCameraControl));
		if (cameras.Length > 0) cameraIndex = Mathf.Clamp(cameraIndex, 0, cameras.Length - 1);
		foreach (kCameraControl cameraControl in cameras)
			if (cameraControl && !cameraControl.IsOriginalsStored()) cameraControl.StoreOriginals();
		ActivateCamera(GetCurrentCamera());
	}

	public virtual kCameraControl GetCurrentCamera()
	{
		return cameraIndex >= 0 && cameraIndex < cameras.Length ? cameras[cameraIndex] : null;
	}

	public virtual string GetCurrentCameraName()
	{
		kCameraControl current = GetCurrentCamera();
		return current ? current.name : string.Empty;
	}

	/// <summary>The camera change in progress, or null.</summary>
	public virtual TransitionStruct GetCurrentTransition()
	{
		return currentTransition;
	}

	public virtual int GetCameraIndex(string name)
	{
		for (int i = 0; i < cameras.Length; i++)
			if (cameras[i] && cameras[i].name == name) return i;
		return -1;
	}

	public virtual void Switch(string name)
	{
		int index = GetCameraIndex(name);
		if (index < 0) Debug.LogWarning("kCameraManager: no camera named " + name);
		else Switch(index);
	}

	public virtual void Switch(int index)
	{
		if (index < 0 || index >= cameras.Length || !cameras[index]) return;
		SetupCameras();
		if (currentTransition != null)
		{
			pendingIndex = index;
			return;
		}
		kCameraControl from = GetCurrentCamera();
		kCameraControl to = cameras[index];
		CameraChangeMethod method = from && from != to ? to.changeMethod : CameraChangeMethod.Switch;
		if (method == CameraChangeMethod.Fly && (from.HasFlag(CameraFlag.SwitchOnly) || to.HasFlag(CameraFlag.SwitchOnly))) method = CameraChangeMethod.Fade;
		if (method == CameraChangeMethod.Fade && (to.fadingMethod == FadingMethod.None || to.fadingSpeed <= 0)) method = CameraChangeMethod.Switch;
		if (method == CameraChangeMethod.Fly && to.flyingSpeed <= 0) method = CameraChangeMethod.Switch;

		FadingStruct fadingStruct = null;
		FlyingStruct flyingStruct = null;
		if (method == CameraChangeMethod.Fade)
		{
			fadingStruct = new FadingStruct();
			fadingStruct.fromCamera = from;
			fadingStruct.toCamera = to;
			fadingStruct.method = to.fadingMethod;
			fadingStruct.speed = to.fadingSpeed;
		}
		else if (method == CameraChangeMethod.Fly)
		{
			Camera fromCamera = from.GetComponent<Camera>();
			flyingStruct = new FlyingStruct();
			flyingStruct.fromCamera = from;
			flyingStruct.toCamera = to;
			flyingStruct.speed = to.flyingSpeed;
			flyingStruct.fromPosition = from.transform.position;
			flyingStruct.fromRotation = from.transform.rotation;
			if (fromCamera)
			{
				flyingStruct.fromFieldOfView = fromCamera.fieldOfView;
				flyingStruct.fromOrthographicSize = fromCamera.orthographicSize;
			}
		}

		currentTransition = new TransitionStruct();
		currentTransition.fromCamera = from;
		currentTransition.toCamera = to;
		currentTransition.method = method;
		currentTransition.fadingStruct = fadingStruct;
		currentTransition.flyingStruct = flyingStruct;
		transitionIndex = index;
		transitionSwapped = false;

		Announce("OnBeforeCameraChange", new object[] { from, to, method, flyingStruct, fadingStruct });

		if (method == CameraChangeMethod.Fade) StartFading(from, to, fadingStruct);
		else if (method == CameraChangeMethod.Fly)
		{
			SwapCameras();
			to.SetFlying(true);
			to.transform.position = flyingStruct.fromPosition;
			to.transform.rotation = flyingStruct.fromRotation;
		}
		else EndTransition();
	}

	/// <summary>
	/// Colour and texture fades cover the screen first (the cameras change on OnFadedOut); a camera
	/// view fade lays a live copy of the old camera over the new one and fades it away.
	/// </summary>
	public virtual void StartFading(kCameraControl from, kCameraControl to, FadingStruct fadingStruct)
	{
		CreateFader();
		from.SetFading(true);
		to.SetFading(true);
		fader.index = faderCount++;
		fader.useAnaglyph = true;
		fader.followSourceCamera = fadingStruct.method == FadingMethod.CameraView && from.HasFlag(CameraFlag.Animated);
		fader.SetTransition(currentTransition);
		if (fadingStruct.method == FadingMethod.CameraView) fader.Setup(from, to, fadingStruct.method, fadingStruct.speed);
		else fader.Setup(fadingStruct);
		if (faderCamera && IsLayerOnLayerMask(fader.gameObject.layer, ~AllCamerasMask()))
		{
			faderCamera.cullingMask = 1 << fader.gameObject.layer;
			faderCamera.enabled = true;
		}
		if (fadingStruct.method == FadingMethod.CameraView) SwapCameras();
		fader.DoFading();
	}

	/// <summary>The fader and the camera that shows it (on a layer no scene camera renders), made once.</summary>
	public virtual void CreateFader()
	{
		if (fader) return;
		GameObject faderObject = new GameObject("CameraFader");
		if (k.temporary) k.temporary.Attach(faderObject);
		fader = (CameraFader)faderObject.AddComponent(typeof(CameraFader));
		GameObject cameraObject = new GameObject("CameraFaderCamera");
		cameraObject.transform.parent = faderObject.transform.parent;
		faderCamera = (Camera)cameraObject.AddComponent(typeof(Camera));
		cameraObject.AddComponent(typeof(GUILayer));
		faderCamera.clearFlags = CameraClearFlags.Depth;
		faderCamera.depth = kConstants.CAMERA_FADER_DEPTH;
		faderCamera.cullingMask = 0;
		faderCamera.enabled = false;
	}

	/// <summary>The screen is covered: the new camera takes over.</summary>
	public virtual void OnFadedOut(CameraFader cameraFader)
	{
		if (currentTransition != null && cameraFader == fader && !transitionSwapped) SwapCameras();
	}

	public virtual void OnFadedIn(CameraFader cameraFader)
	{
		if (currentTransition != null && cameraFader == fader) EndTransition();
	}

	/// <summary>Enables the new camera at its reset view and announces OnCameraFadedOut.</summary>
	public virtual void SwapCameras()
	{
		if (currentTransition == null || transitionSwapped) return;
		transitionSwapped = true;
		kCameraControl to = currentTransition.toCamera;
		if (to) to.ResetCamera();
		cameraIndex = transitionIndex;
		ActivateCamera(to);
		Announce("OnCameraFadedOut", new object[] { currentTransition.fromCamera, to, currentTransition.fadingStruct });
	}

	public virtual void EndTransition()
	{
		TransitionStruct transition = currentTransition;
		if (transition == null) return;
		SwapCameras();
		transition.smoothTime = 1f;
		if (transition.fromCamera) transition.fromCamera.SetFading(false);
		if (transition.toCamera)
		{
			transition.toCamera.SetFading(false);
			transition.toCamera.SetFlying(false);
		}
		if (faderCamera) faderCamera.enabled = false;
		currentTransition = null;
		Announce("OnCameraChanged", new object[] { transition.fromCamera, transition.toCamera, transition.method, transition.flyingStruct, transition.fadingStruct });
	}

	/// <summary>
	/// Starts a switch asked for during the last transition (here, not inside the fader's end of
	/// fading); flies the new camera from the old camera's view to its own, eased, in 1 / speed seconds.
	/// </summary>
	public virtual void LateUpdate()
	{
		if (currentTransition == null && pendingIndex >= 0)
		{
			int next = pendingIndex;
			pendingIndex = -1;
			Switch(next);
		}
		if (currentTransition == null || currentTransition.method != CameraChangeMethod.Fly) return;
		FlyingStruct flying = currentTransition.flyingStruct;
		kCameraControl to = flying.toCamera;
		if (!to)
		{
			EndTransition();
			return;
		}
		currentTransition.smoothTime = Mathf.Clamp01(currentTransition.smoothTime + Time.deltaTime * flying.speed);
		float t = Mathf.SmoothStep(0f, 1f, currentTransition.smoothTime);
		to.transform.position = Vector3.Lerp(flying.fromPosition, to.GetUpdatedPosition(), t);
		to.transform.rotation = Quaternion.Slerp(flying.fromRotation, to.GetUpdatedRotation(), t);
		Camera camera = to.GetComponent<Camera>();
		if (camera)
		{
			camera.fieldOfView = Mathf.Lerp(flying.fromFieldOfView, to.GetOriginals().fieldOfView, t);
			camera.orthographicSize = Mathf.Lerp(flying.fromOrthographicSize, to.GetOriginals().orthographicSize, t);
		}
		if (currentTransition.smoothTime >= 1f) EndTransition();
	}

	/// <summary>Enables the given camera (its control and Camera) and disables all the others.</summary>
	public virtual void ActivateCamera(kCameraControl current)
	{
		foreach (kCameraControl cameraControl in cameras)
		{
			if (!cameraControl) continue;
			bool active = cameraControl == current;
			cameraControl.enabled = active;
			Camera camera = cameraControl.GetComponent<Camera>();
			if (camera) camera.enabled = active;
		}
	}

	public virtual bool IsLayerOnLayerMask(int layer, int layerMask)
	{
		return layer >= 0 && layer < 32 && (layerMask & (1 << layer)) != 0;
	}

	/// <summary>True when any of the layers is on the mask.</summary>
	public virtual bool IsLayerOnLayerMask(int[] layers, int layerMask)
	{
		foreach (int layer in layers)
			if (IsLayerOnLayerMask(layer, layerMask)) return true;
		return false;
	}

	private int AllCamerasMask()
	{
		int mask = 0;
		foreach (kCameraControl cameraControl in cameras)
		{
			Camera camera = cameraControl ? cameraControl.GetComponent<Camera>() : null;
			if (camera) mask |= camera.cullingMask;
		}
		return mask;
	}

	/// <summary>The lowest layer that none of the cameras renders, or -1.</summary>
	public virtual int GetFirstUnrenderedLayer()
	{
		int mask = AllCamerasMask();
		for (int i = 0; i < 32; i++)
			if (!IsLayerOnLayerMask(i, mask)) return i;
		return -1;
	}

	/// <summary>Takes the render texture off the camera and frees it.</summary>
	public virtual void DestroyTargetTexture(kCameraControl cameraControl)
	{
		Camera camera = cameraControl ? cameraControl.GetComponent<Camera>() : null;
		if (!camera || !camera.targetTexture) return;
		RenderTexture texture = camera.targetTexture;
		camera.targetTexture = null;
		texture.Release();
		Destroy(texture);
	}

	/// <summary>Frames are to be saved when asked for, or when the player runs below high performance.</summary>
	public virtual bool IsFPSTweakNeeded()
	{
		return fpsTweak || (k.performance && k.performance.GetLevel() != PerformanceLevel.High);
	}

	/// <summary>Marks two points with crosses sized by their distance, in the scene view.</summary>
	public virtual void DrawDebugCross(Vector3 from, Vector3 to, Color color)
	{
		float size = Mathf.Max(0.01f, Vector3.Distance(from, to) * 0.05f);
		foreach (Vector3 point in new Vector3[] { from, to })
		{
			Debug.DrawLine(point - Vector3.right * size, point + Vector3.right * size, color);
			Debug.DrawLine(point - Vector3.up * size, point + Vector3.up * size, color);
			Debug.DrawLine(point - Vector3.forward * size, point + Vector3.forward * size, color);
		}
	}

	private void Announce(string message, object[] @params)
	{
		if (k.events) k.events.SendEvent(message, @params);
	}
}
