/*
 * Routes hover messages to its HoverObjects so that only the objects named in the message rise and
 * all others return to their start. Hover is ignored while the current camera is in
 * excludedCameras, and objects are reset on camera changes.
 */
using System;
using UnityEngine;

[Serializable]
public class HoverObjectManager : MonoBehaviour
{
	public HoverObject[] hoverObjects = new HoverObject[0];
	public kCameraControl[] excludedCameras = new kCameraControl[0];
	public bool resetOnCameraChange = true;
	
	public virtual void  DoHover(object[] @params)
	{
		if (!IsCurrentCameraExcluded()) {
			int i;
			int j;
			
			GameObject[] tempObjects = new GameObject[0];
			
			// Parameters that are not GameObjects are skipped, and each remaining object is
			// matched against hoverObjects.
			for (i = 0; i < @params.Length; i++) {
				GameObject tempObject = (@params[i] as GameObject);
				
				if (tempObject) {
					tempObjects = ((GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), tempObjects, new GameObject[]{tempObject}));
				}
			}
			
			for (i = 0; i < hoverObjects.Length; i++) {
				bool hover = false;
				
				for (j = 0; j < tempObjects.Length; j++) {
					if (hoverObjects[i].gameObject == tempObjects[j]) {
						hover = true;
					}
				}
				
				hoverObjects[i].DoHover(hover);
			}
		}
	}
	
	public virtual bool  IsCurrentCameraExcluded()
	{
		int i;
		
		for (i = 0; i < excludedCameras.Length; i++) {
			if (k.cameraManager.GetCurrentCamera() == excludedCameras[i]) {
				return true;
			}
		}
		
		return false;
	}
	
	public virtual bool  IsCurrentCameraExcluded(kCameraControl _camera)
	{
		int i;
		
		for (i = 0; i < excludedCameras.Length; i++) {
			if (_camera == excludedCameras[i]) {
				return true;
			}
		}
		
		return false;
	}
	
	public virtual void  ResetHoverObjects()
	{
		int i;
		
		for (i = 0; i < hoverObjects.Length; i++) {
			hoverObjects[i].DoHover(false);
		}
	}
	
	public virtual void  OnCameraChanged(object[] @params)
	{
		// The second parameter is taken as the camera being left. Leaving an excluded camera
		// resets the objects even when resetOnCameraChange is false.
		kCameraControl previousCamera = (@params[1] as kCameraControl);
		
		if (IsCurrentCameraExcluded(previousCamera) || resetOnCameraChange) {
			ResetHoverObjects();
		}
	}
}
