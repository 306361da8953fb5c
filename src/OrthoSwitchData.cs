using UnityEngine;

/// <summary>
/// One camera of an OrthoSwitch: its state, its perspective lens and the orthographic size that shows
/// the same height at its target's distance, and the two projection matrices blended between.
/// </summary>
[System.Serializable]
public class OrthoSwitchData
{
	public Camera camera;
	public OrthoSwitchState state = OrthoSwitchState.Perspective;
	public Vector3 cameraPosition;
	public float fieldOfView = 60f;
	public float orthographicSize = 5f;
	/// <summary>The orbit camera's zoom method while perspective, given back after a switch.</summary>
	public ZoomMethod zoomMethod = ZoomMethod.Position;
	public float switchStartTime;
	public Matrix4x4 projectionMatrixOrtho = Matrix4x4.identity;
	public Matrix4x4 projectionMatrixPerspective = Matrix4x4.identity;

	public OrthoSwitchData(Camera _camera)
	{
		camera = _camera;
		if (!camera) return;
		state = camera.orthographic ? OrthoSwitchState.Ortho : OrthoSwitchState.Perspective;
		UpdateCameraData(false);
		CreateProjectionMatrix(false);
	}

	/// <summary>Takes the camera's position and lens (and the orbit's zoom method); with calculate, the ortho size too.</summary>
	public virtual void UpdateCameraData(bool calculateOrthographicSize)
	{
		if (!camera) return;
		cameraPosition = camera.transform.position;
		fieldOfView = camera.fieldOfView;
		orthographicSize = camera.orthographicSize;
		kCameraOrbit orbit = (kCameraOrbit)camera.GetComponent(typeof(kCameraOrbit));
		if (orbit && orbit.zoomMethod != ZoomMethod.Orthographic) zoomMethod = orbit.zoomMethod;
		if (calculateOrthographicSize) CalculateOrthographicSize(false);
	}

	/// <summary>
	/// The orthographic size showing the height the perspective view shows at the target's distance
	/// (half of 2 * tan(fov / 2) * distance); with apply, the camera takes it as well.
	/// </summary>
	public virtual float CalculateOrthographicSize(bool apply)
	{
		if (!camera) return orthographicSize;
		kCameraControl control = (kCameraControl)camera.GetComponent(typeof(kCameraControl));
		if (control && control.target)
		{
			float distance = Vector3.Distance(camera.transform.position, control.target.position);
			orthographicSize = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
		}
		if (apply) camera.orthographicSize = orthographicSize;
		return orthographicSize;
	}

	public virtual void CreateProjectionMatrix()
	{
		CreateProjectionMatrix(true);
	}

	/// <summary>Builds both matrices for the current aspect, first recalculating the ortho size if asked.</summary>
	public virtual void CreateProjectionMatrix(bool calculateOrthographicSize)
	{
		if (!camera) return;
		if (calculateOrthographicSize) CalculateOrthographicSize(false);
		float aspect = camera.aspect;
		projectionMatrixPerspective = Matrix4x4.Perspective(fieldOfView, aspect, camera.nearClipPlane, camera.farClipPlane);
		projectionMatrixOrtho = Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, camera.nearClipPlane, camera.farClipPlane);
	}

	/// <summary>Gives the camera back its own projection, in the state it rests in.</summary>
	public virtual void ResetCamera()
	{
		if (!camera) return;
		camera.ResetProjectionMatrix();
		camera.ResetAspect();
		if (state == OrthoSwitchState.Ortho) camera.orthographic = true;
		else if (state == OrthoSwitchState.Perspective) camera.orthographic = false;
	}

	/// <summary>Starts the blend to the other projection.</summary>
	public virtual void SetOrthographic()
	{
		if (!camera) return;
		state = camera.orthographic ? OrthoSwitchState.OrthoToPerspective : OrthoSwitchState.PerspectiveToOrtho;
		switchStartTime = Time.time;
	}
}
