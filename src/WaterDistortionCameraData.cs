/*
 * Serializable container of camera controls plus separate above and below fog settings, with empty
 * or new defaults.
 */
using System;
using UnityEngine;
[Serializable]
public class WaterDistortionCameraData {
public kCameraControl[] cameras;
public FogStruct fogAbove;
public FogStruct fogBelow;
public WaterDistortionCameraData() {
this.cameras = new kCameraControl[0];
this.fogAbove = new FogStruct();
this.fogBelow = new FogStruct();
}
}
