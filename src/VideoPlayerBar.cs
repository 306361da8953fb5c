/*
 * Draws an auto-hiding play/pause bar with a time readout and seek slider over the video shown by
 * the sibling VideoPlayerWindow, which calls Content on every GUI pass. Awake requires that window
 * on the same GameObject and a MoviePlayer on its videoGameObject. Visibility uses the inherited
 * currentTime and uptime: hovering the window content resets currentTime to 0, repaints advance
 * it, and once it reaches uptime the bar stops drawing. Page opening or closing hides the bar at
 * once. The button toggles moviePlayer.play and the slider writes videoTime back, so seeking is
 * immediate.
 */
using System;
using UnityEngine;
[Serializable]
public class VideoPlayerBar : kPlayer {
private VideoPlayerWindow videoPlayerWindow;
private MoviePlayer moviePlayer;
private GUIStyle playerStyle;
private RectOffset playerRectOffset;
private Texture2D playerTexture;
public VideoPlayerBar() {
this.playerRectOffset = new RectOffset();
}
public override void Awake() {
kService.events.AddToReceivers(this.gameObject, MessageSendingMethod.Send, false);
this.videoPlayerWindow = this.GetComponent(typeof(VideoPlayerWindow)) as VideoPlayerWindow;
this.moviePlayer = this.videoPlayerWindow.videoGameObject.GetComponent(typeof(MoviePlayer)) as MoviePlayer;
this.SetPlayButtonState();
}
public virtual void SetPlayButtonState() {
var playState = true;
// Runs on every drawn pass so the button icon follows the movie's play flag even when playback
// changes elsewhere.
if (this.moviePlayer.play == playState) this.SetState(PlayerState.Playing); else this.SetState(PlayerState.Paused);
}
public override void OnSkinChanged() {
this.playerTexture = k.skinManager.LoadTextureFromSkin("GUI Help Link");
}
public virtual void Start() {
this.SetPlayButtonState();
}
public virtual void Content(Rect rect, bool isRTL, Event @event, Rect windowRect, Rect headerRect) {
base.Content(isRTL, @event);
this.CheckPlayerBarVisibility(windowRect, headerRect);
// The bar is laid out and drawn only while its hide timer is still below uptime.
if (this.currentTime < this.uptime) {
this.PlaceBarCorrectly(rect, windowRect);
// The style is rebuilt on each pass from the label style, so it picks up the current skin texture
// and the padding just computed by PlaceBarCorrectly.
this.playerStyle = new GUIStyle("label");
this.playerStyle.normal.background = this.playerTexture;
this.playerStyle.padding = this.playerRectOffset;
this.DrawPlayerBarGUI(rect, isRTL);
// At or past the stream length of a non-looping movie, the button is set to the Paused state.
if (this.moviePlayer.videoTime >= this.moviePlayer.movie.demux.videoStreamInfo.lengthSeconds && !this.moviePlayer.loop) this.SetState(PlayerState.Paused);
this.SetPlayButtonState();
// OnGUI receives several events per frame, so the timer advances only on Repaint to count each
// frame's deltaTime once.
if (@event.type == EventType.Repaint) this.currentTime += Time.deltaTime;
}
}
public virtual void CheckPlayerBarVisibility(Rect windowRect, Rect headerRect) {
// windowRect is a struct copy, so removing the header here only limits the hover test to the
// content area and leaves the caller's rect unchanged.
windowRect.y += headerRect.height;
windowRect.height -= headerRect.height;
var pageState = PageState.None;
if (k.pageManager.GetCurrentPage()) pageState = k.pageManager.GetCurrentPage().GetPageState();
if ((pageState == PageState.Opening || pageState == PageState.Closing)) this.currentTime = this.uptime; else if (windowRect.Contains(kUtils.ReverseY(Input.mousePosition))) this.currentTime = 0;
}
public virtual void PlaceBarCorrectly(Rect rect, Rect windowRect) {
// When the screen is wider than the video, the bar is inset from both sides to match the video
// width. For example, a 1000x500 rect at aspect 1.6 gives videoWidth 800 and offsets of
// 500-400+8=108.
if (this.videoPlayerWindow.screenRectAspectRatio > this.videoPlayerWindow.videoAspectRatio) {
var videoWidth = (int)(rect.height * this.videoPlayerWindow.videoAspectRatio);
var leftOffset = (int)(rect.width / 2 - videoWidth / 2 + 8);
var rightOffset = (int)(rect.width / 2 - videoWidth / 2 + 8);
this.AdjustPlayerBarOffset(leftOffset, rightOffset, 0, 10);
}
else {
// Otherwise the video is letterboxed and the bar is raised from the bottom. For example, an
// 800x600 rect at aspect 1.6 gives videoHeight 500 and a bottom offset of 300-250+10=60.
var videoHeight = (int)(rect.width / this.videoPlayerWindow.videoAspectRatio);
var bottomOffset = (int)(rect.height / 2 - videoHeight / 2 + 10);
this.AdjustPlayerBarOffset(8, 8, 0, bottomOffset);
}
}
public virtual void AdjustPlayerBarOffset(int left, int right, int top, int bottom) {
this.playerRectOffset.left = left;
this.playerRectOffset.right = right;
this.playerRectOffset.top = top;
this.playerRectOffset.bottom = bottom;
}
public virtual void DrawPlayerBarGUI(Rect rect, bool isRTL) {
GUILayout.BeginArea(rect);
GUILayout.BeginVertical();
GUILayout.FlexibleSpace();
GUILayout.BeginHorizontal(this.playerStyle);
if (GUILayout.Button("", this.GetCurrentButtonStyle(isRTL))) {
this.moviePlayer.play = !this.moviePlayer.play;
this.OnButtonPress();
}
GUILayout.Label(this.FormatTime(this.moviePlayer.videoTime), "Player Label Time");
GUILayout.Label("/", "Player Label Slash");
GUILayout.Label(this.FormatTime(this.moviePlayer.movie.demux.videoStreamInfo.lengthSeconds), "Player Label Length");
// The slider value is assigned back on every pass, so dragging it sets videoTime directly within
// 0..length.
this.moviePlayer.videoTime = GUILayout.HorizontalSlider(this.moviePlayer.videoTime, 0, this.moviePlayer.movie.demux.videoStreamInfo.lengthSeconds, "Player Slider", "Player Slider Thumb");
GUILayout.EndHorizontal();
GUILayout.EndVertical();
GUILayout.EndArea();
}
public virtual void OnButtonPress() {
// Rewinding to 0 when the video is at its end makes a play press, or the window being disabled,
// start the next playback from the beginning.
if (this.moviePlayer.videoTime >= this.moviePlayer.movie.demux.videoStreamInfo.lengthSeconds) {
this.moviePlayer.videoTime = 0;
}
}
public virtual void OnVideoPlayerWindowDisable() {
this.moviePlayer.play = false;
this.OnButtonPress();
}
}
