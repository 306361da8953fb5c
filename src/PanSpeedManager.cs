/*
 * Scales orbit cameras' pan speed to how many screen pixels one world unit covers at their target.
 * In play mode it updates the first eligible camera each frame; in the editor it fills an empty
 * camera list from the scene's kCameraManager, keeping cameras with positive pan speed and any pan
 * axis.
 */
using System;
using System.Linq;
using UnityEngine;
[Serializable]
[ExecuteInEditMode]
public class PanSpeedManager : MonoBehaviour
{
	[NonSerialized]
	public static string version = "1.0.1";
	public kCameraOrbit[] cameras = new kCameraOrbit[0];
	private float pixelCountOnUnit = 0.0f;
	private float baseSpeed = 0.02f;

	public virtual void Update() {
		if (Application.isPlaying) {
			for (int i = 0; i < cameras.Length; i++) {
				kCameraOrbit camera = cameras[i];
				if (camera && camera.enabled && !camera.IsFlying() && !camera.IsFading()) {
					// This uses the pixels-per-unit value measured on the previous frame. Until a
					// measurement above 0 exists, the speed stays as it was.
					if (pixelCountOnUnit > 0) camera.panSpeed = (1/baseSpeed) / pixelCountOnUnit;

					// Probes a point to the camera's right of the target, starting at 1e9 units
					// and shrinking tenfold up to 20 times until it projects on screen. For
					// example, 500 pixels at 10 units gives 50 pixels per unit, so next frame
					// panSpeed becomes (1 / 0.02) / 50 = 1.
					float dist = 1000000000;
					int sc = 0;
					bool found = false;
					Vector3 p0 = camera.GetComponent<Camera>().WorldToScreenPoint(camera.target.transform.position);
					for (; sc < 20 && !found; sc++) {
						Vector3 p1 = camera.target.transform.position + camera.transform.rotation * Vector3.right * dist;
						Vector3 p2 = camera.GetComponent<Camera>().WorldToScreenPoint(p1);
						if (p2.x > 0 && p2.x < Screen.width && p2.y > 0 && p2.y < Screen.height) {
							int mag = Mathf.FloorToInt(Vector2.Distance(new Vector2(p2.x,p2.y), new Vector2(p0.x,p0.y)));
							found = true;
							pixelCountOnUnit = mag / dist;
						}
						dist *= 0.1f;
					}
					// Stops after the first eligible camera, so later ones are neither updated nor
					// measured.
					break;
				}
			}
		} else {
			if (cameras.Length == 0) {
				kCameraManager cameraManager = (kCameraManager)FindObjectOfType(typeof(kCameraManager));
				cameras = new kCameraOrbit[0];
				if (cameraManager) {
					for (int i = 0; i < cameraManager.cameras.Length; i++) {
						kCameraOrbit go = (kCameraOrbit)cameraManager.cameras[i].gameObject.GetComponent(typeof(kCameraOrbit));
						if (go && go.panSpeed > 0)
							if (go.panAxes.x || go.panAxes.y || go.panAxes.z)
                                cameras = cameras.Concat(new kCameraOrbit[]{go}).ToArray();
					}
        }
			}
		}
	}
}
