/*
 * Sets the scene's ambient light from the active camera's name, first when the world is ready and
 * again whenever a camera fade-out reports a camera. Each name maps to one of three preset colors.
 */
using UnityEngine;
using System;

[Serializable]
public class AmbientLightSwitcherHoldraszallas : MonoBehaviour {
	public Color colorTakeOff = new Color(0.6117647f, 0.64705884f, 0.6784314f);
	public Color colorTLI = new Color(0.43137255f, 0.43137255f, 0.43137255f);
	public Color colorMoon = new Color(0.19607843f, 0.19607843f, 0.19607843f);
	
	public virtual void  OnReady (){
		//When world loads first
		
		SetAmbientLight(k.cameraManager.GetCurrentCameraName());
	}
	public virtual void  OnCameraFadedOut (  object[] _params  ){
		// The camera comes from the second parameter, not the first.
		kCameraControl camera = (kCameraControl)_params[1];
		
		SetAmbientLight(camera.name);
	}
	public virtual void  SetAmbientLight (  String cameraName  ){
		// A name that matches no case changes nothing, so the current ambient light stays.
		switch(cameraName)
		{
			case "camera_saturn":
			case "camera_kiloves":
			case "camera_saturn_metszet":
				RenderSettings.ambientLight = colorTakeOff;
				break;
			case "camera_tli":
			case "camera_tli_anim":
			case "camera_orbit":
			case "camera_orbit_noanim":
				RenderSettings.ambientLight = colorTLI;
				break;
			case "camera_leszallas":
			case "camera_leszallas_feladat":
			case "camera_leszallas_noanim":
				RenderSettings.ambientLight = colorMoon;
				break;
		}
	}
}
