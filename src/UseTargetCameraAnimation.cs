/*
 * Moves one shared camera and its look-at target between per-phase anchor objects, and sets that
 * phase's animation to an externally driven time. Each frame, Update rounds `phase` to a whole
 * index and applies `time` to that entry's animation clip. When the index changes, it reparents
 * the camera and target under the entry's anchors. Awake copies the anchor names into each entry
 * beforehand. Nothing happens while animationCamera is disabled.
 */
using UnityEngine;
[System.Serializable]
public class UseTargetCameraAnimation : MonoBehaviour {
public Camera animationCamera;
public Transform animationCameraTarget;
public TargetCameraAnimationData[] targetAnimationData;
public float phase;
public float time;
private float lastPhase;
private float lastCameraEnabled;
private string cameraNameDummy;
private string cameraTargetNameDummy;
public UseTargetCameraAnimation() {
// An empty array by default lets Awake and SetPhase loop zero times instead of failing on null.
this.targetAnimationData = new TargetCameraAnimationData[0];
this.cameraNameDummy = "c_";
this.cameraTargetNameDummy = "t_";
}
public virtual void Awake() {
var animationData = this.targetAnimationData;
var count = animationData.Length;
for (var i = 0; i < count; i++) {
var tsmd = animationData[i];
// A Unity object tests false when it is null or destroyed, so entries without an anchor keep
// whatever name they already had.
if (tsmd.camera) tsmd.cameraName = tsmd.camera.name;
if (tsmd.cameraTarget) tsmd.cameraTargetName = tsmd.cameraTarget.name;
}
}
public virtual void Update() {
// Rounding picks the nearest phase, so a blended value of 1.6 selects entry 2.
var roundPhase = Mathf.Round(this.phase);
var cameraEnabledChanged = false;
var phaseChanged = false;
if (roundPhase != this.lastPhase) {
phaseChanged = true;
this.lastPhase = roundPhase;
}
// The stored float counts as enabled when it is nonzero.
if (this.animationCamera.enabled != (this.lastCameraEnabled != 0)) cameraEnabledChanged = true;
if (this.animationCamera.enabled) {
this.ApplyAnimationTime(roundPhase);
// The clip time is pushed every frame, but reparenting happens only when the phase index or the
// enabled state changes.
if (phaseChanged || cameraEnabledChanged) this.SetPhase(roundPhase);
}
}
public virtual void SetPhase(float roundPhase) {
for (var i = 0; i < this.targetAnimationData.Length; i++) this.targetAnimationData[i].ResetNames();
var phaseIndex = Mathf.FloorToInt(roundPhase);
// An index outside the array, for example -1 or Length, skips reparenting, although ResetNames has
// already run on every entry.
if (phaseIndex > -1 && phaseIndex < this.targetAnimationData.Length) {
if (this.animationCamera && this.targetAnimationData[phaseIndex].camera) {
// Reparenting and then zeroing the local pose snaps the camera exactly onto the anchor and makes
// it follow the anchor's animation from then on.
this.animationCamera.transform.parent = this.targetAnimationData[phaseIndex].camera.transform;
this.animationCamera.transform.localPosition = Vector3.zero;
this.animationCamera.transform.localRotation = Quaternion.identity;
}
if (this.animationCameraTarget && this.targetAnimationData[phaseIndex].cameraTarget) {
this.animationCameraTarget.transform.parent = this.targetAnimationData[phaseIndex].cameraTarget.transform;
this.animationCameraTarget.transform.localPosition = Vector3.zero;
this.animationCameraTarget.transform.localRotation = Quaternion.identity;
}
}
}
public virtual void ApplyAnimationTime(float roundPhase) {
var phaseIndex = Mathf.FloorToInt(roundPhase);
if (phaseIndex < 0 || phaseIndex >= this.targetAnimationData.Length) return;
// Play is started only when the clip is not already playing, which avoids restarting it each
// frame. The next line then overwrites the default clip's time with `time`, so the field, not
// playback, decides the pose.
if (!this.targetAnimationData[phaseIndex].anim.isPlaying) this.targetAnimationData[phaseIndex].anim.Play();
this.targetAnimationData[phaseIndex].anim[this.targetAnimationData[phaseIndex].anim.clip.name].time = this.time;
}
}
