using System.Collections;
using UnityEngine;

/// <summary>
/// The loader of a scene that opens other scenes: DoFadeOut shows the loader object and switches to the
/// loader camera (kConstants.LOADER_CAMERA_OBJECT) through the camera manager; the camera change
/// (OnCameraChanged) lets the render player go on with the load it put aside.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/RenderPlayer/Loader Object Manager")]
public class LoaderObjectManager : MonoBehaviour
{
	public GameObject loaderObject;
	public string loaderCameraName = kConstants.LOADER_CAMERA_OBJECT;

	public virtual void DoFadeOut(string _mainCategory, string _subCategory, string _projectId)
	{
		if (loaderObject) loaderObject.SetActive(true);
		if (k.cameraManager) k.cameraManager.Switch(loaderCameraName);
		else RenderSharp.Debug.LogError("LoaderObjectManager: no camera manager to switch to " + loaderCameraName);
	}

	/// <summary>The fade out towards a project of no category (the 3D menu), a frame later.</summary>
	public virtual IEnumerator DoFadeOut(string _projectId)
	{
		yield return null;
		DoFadeOut(string.Empty, string.Empty, _projectId);
	}
}
