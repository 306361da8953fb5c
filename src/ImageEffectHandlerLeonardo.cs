/*
 * Eases the tilt-shift and vignetting effects on this camera toward configured values while the
 * camera is enabled. Update detects the camera's enable and disable transitions through
 * cameraEnabled. On disable the effects are set to smoothness 100 and intensity 0, so re-enabling
 * the camera fades them in again. Both effect components must be on the same object.
 */
using System;
using UnityEngine;

[Serializable]
public class TiltShiftSettingsStruct
{
	public float smoothness;
	public GameObject focalPoint;
}

[Serializable]
public class VignettingSettingsStruct
{
	public float intensity;
}

[Serializable]
public class ImageEffectHandlerLeonardo : MonoBehaviour
{
	public float interpolationSpeed = 1;
	public TiltShiftSettingsStruct tiltShiftSettings = new TiltShiftSettingsStruct();
	public VignettingSettingsStruct vignettingSettings = new VignettingSettingsStruct();
	
	private bool cameraEnabled;
	
	private TiltShift tiltShift;
	private Vignetting vignetting;
	
	public virtual void Awake()
	{
		tiltShift = (TiltShift)GetComponent(typeof(TiltShift));
		vignetting = (Vignetting)GetComponent(typeof(Vignetting));
	}
	
	public virtual void Update()
	{
		if (GetComponent<Camera>()) {
			if (GetComponent<Camera>().enabled && !cameraEnabled) {
				OnCameraEnable();
				cameraEnabled = true;
			}
			
			if (!GetComponent<Camera>().enabled && cameraEnabled) {
				OnCameraDisable();
				cameraEnabled = false;
			}
			
			if (GetComponent<Camera>().enabled) {
				// Mathf.Lerp clamps its factor, so the values approach their targets each frame
				// without overshooting.
				tiltShift.smoothness = Mathf.Lerp(tiltShift.smoothness, tiltShiftSettings.smoothness, Time.deltaTime * interpolationSpeed);
				vignetting.intensity = Mathf.Lerp(vignetting.intensity, vignettingSettings.intensity, Time.deltaTime * interpolationSpeed);
				
				if (tiltShiftSettings.focalPoint) {
					// The focal point is the camera's distance to the target object, refreshed
					// each frame.
					tiltShift.focalPoint = Vector3.Distance(GetComponent<Camera>().transform.position, tiltShiftSettings.focalPoint.transform.position);
				}
			}
		}
	}
	
	public virtual void OnCameraEnable()
	{
	}
	
	public virtual void OnCameraDisable()
	{
		if (enabled) {
			tiltShift.smoothness = 100;
			vignetting.intensity = 0;
		}
	}
}
