/*
 * Shows a video texture inside a window, fits it to the content area, toggles an animated
 * full-screen mode on double-click, and hands the overlay controls to VideoPlayerBar. Start reads
 * the texture from videoGameObject's Renderer to get videoAspectRatio, then disables the bar
 * component, so the bar is drawn only when this window calls its Content. OnGUI computes the
 * normal size (half the screen width at the video's aspect), and Content computes the maximized
 * size, fits the video style, checks for a double-click and resizes toward the target.
 * timeParameter is shared transition state: -1 means nothing has run yet, 0..1 means animating,
 * and above 1 means finished. The title is read from XML data at xmlChildIndex/contentIndex.
 */
using System;
using UnityEngine;
[Serializable]
public class VideoPlayerWindow : kWindow {
public GameObject videoGameObject;
[HideInInspector]
public float videoAspectRatio;
[HideInInspector]
public float screenRectAspectRatio;
public int xmlChildIndex;
public int contentIndex;
private int lastXmlChildIndex;
private int lastContentIndex;
private VideoPlayerBar videoPlayerBar;
private Texture videoTexture;
private float tempWidth;
private float tempHeight;
private int newWindowContentWidth;
private int newWindowContentHeight;
private int newMaximizedWindowContentWidth;
private int newMaximizedWindowContentHeight;
private bool switchToFullScreen;
private float timeParameter;
private float currentSkinSize;
private bool showPlayerBar;
private Rect lastRect;
private GUIStyle videoStyle;
private float elapsedTimeBetweenClicks;
private float lastClickTime;
private float currentClickTime;
public VideoPlayerWindow() {
// -1 marks that no transition has run yet, so FullScreenOff sizes the window directly and clicks
// are accepted.
this.timeParameter = -1;
this.showPlayerBar = true;
this.videoStyle = new GUIStyle();
}
public virtual Rect GetContentRect() {
return this.contentRect;
}
public override void OnDisable() {
base.OnDisable();
if (this.videoPlayerBar) this.videoPlayerBar.OnVideoPlayerWindowDisable();
}
public override void Awake() {
kService.events.AddToReceivers(this.gameObject, MessageSendingMethod.Send, false);
}
public virtual void Start() {
this.videoTexture = (this.videoGameObject.GetComponent(typeof(Renderer)) as Renderer).material.mainTexture;
// Multiplying by 1f avoids integer division. For example, 1280x720 gives about 1.78.
this.videoAspectRatio = (this.videoTexture.width * 1f / this.videoTexture.height);
this.videoPlayerBar = this.GetComponent(typeof(VideoPlayerBar)) as VideoPlayerBar;
// A disabled component gets no Update or OnGUI callbacks, but its Content can still be called
// directly from DrawVideoWindowGUI.
this.videoPlayerBar.enabled = false;
this.currentSkinSize = kGlobals.skinSize;
}
public override void OnGUI() {
var fullScreenState = true;
base.OnGUI();
// For example, a 1920-wide screen gives 960 at aspect 1.78, which is 540 high after rounding.
this.tempWidth = kScreen.rect.width * 1f / 2;
this.tempHeight = (this.tempWidth / this.videoAspectRatio);
this.newWindowContentWidth = Mathf.RoundToInt(this.tempWidth);
this.newWindowContentHeight = Mathf.RoundToInt(this.tempHeight);
if (this.currentSkinSize != kGlobals.skinSize) {
// A skin size change while in full screen drops back to windowed mode and restarts the shrink
// animation from 0.
if (this.switchToFullScreen == fullScreenState) {
this.switchToFullScreen = false;
this.timeParameter = 0;
}
this.currentSkinSize = kGlobals.skinSize;
}
}
public override void Content(Rect rect, bool isRTL, Event @event) {
if (this.lastXmlChildIndex != this.xmlChildIndex || this.lastContentIndex != this.contentIndex) this.ContentIndexChanged();
// The maximized content size is the whole screen minus content padding and, for height, the
// header.
this.newMaximizedWindowContentWidth = Mathf.RoundToInt((kScreen.rect.width - this.contentStyle.padding.left - this.contentStyle.padding.right));
this.newMaximizedWindowContentHeight = Mathf.RoundToInt((kScreen.rect.height - this.headerRect.height - this.contentStyle.padding.top - this.contentStyle.padding.bottom));
this.CalculateVideoStyle(rect);
this.SpectateEventForFullScreenSwitch(rect);
if (!this.switchToFullScreen) this.FullScreenOff(); else this.FullScreenOn();
this.DrawVideoWindowGUI(rect, isRTL, @event);
}
public virtual void CalculateVideoStyle(Rect rect) {
var outerRect = this.windowRect;
// outerRect.height becomes the window's chrome height, so the ratio describes the screen area that
// content can fill. For example, 1920x1080 with 80 of chrome gives 1.92, which is wider than 1.78,
// so the video is fitted by height.
outerRect.height -= rect.height;
this.screenRectAspectRatio = ((kScreen.rect.width * 1f) / (kScreen.rect.height - outerRect.height));
this.videoStyle.normal.background = this.videoTexture as Texture2D;
if (this.screenRectAspectRatio > this.videoAspectRatio) {
this.videoStyle.fixedWidth = (rect.height * this.videoAspectRatio);
this.videoStyle.fixedHeight = rect.height;
}
else {
this.videoStyle.fixedWidth = rect.width;
this.videoStyle.fixedHeight = (rect.width / this.videoAspectRatio);
}
}
public virtual void SpectateEventForFullScreenSwitch(Rect rect) {
// Only left-button presses count, and they are ignored while a transition is between 0 and 1.
if (Event.current.type == EventType.MouseDown && Event.current.button == 0) if (this.timeParameter == -1 || this.timeParameter > 1) this.SetUpFullScreenSwitcher(rect);
}
public virtual void SetUpFullScreenSwitcher(Rect rect) {
// On the very first click lastClickTime is still 0, so no interval is measured and the click
// cannot toggle.
if (this.lastClickTime != 0) {
this.currentClickTime = Time.realtimeSinceStartup;
this.elapsedTimeBetweenClicks = (this.currentClickTime - this.lastClickTime);
}
this.lastClickTime = Time.realtimeSinceStartup;
// Two presses less than 0.2 s apart, with the second inside the content rect, count as a
// double-click and start a transition.
if (this.elapsedTimeBetweenClicks != 0 && this.elapsedTimeBetweenClicks < 0.2f)
if (rect.Contains(Event.current.mousePosition)) {
this.switchToFullScreen = !this.switchToFullScreen;
this.timeParameter = 0;
}
}
public virtual void FullScreenOff() {
if (this.timeParameter < 1 && this.timeParameter != -1) {
// A rate of 0.9 per second makes a transition last about 1.1 s. Here the size is lerped from
// maximized back to normal.
this.timeParameter += (Time.deltaTime * 0.9f);
base.ResizeToContentSize(Mathf.FloorToInt(Mathf.Lerp(this.newMaximizedWindowContentWidth, this.newWindowContentWidth, this.timeParameter)), Mathf.FloorToInt(Mathf.Lerp(this.newMaximizedWindowContentHeight, this.newWindowContentHeight, this.timeParameter)));
}
else base.ResizeToContentSize(this.newWindowContentWidth, this.newWindowContentHeight);
}
public virtual void FullScreenOn() {
if (this.timeParameter < 1) {
this.timeParameter += (Time.deltaTime * 0.9f);
// The window slides toward the screen's top-left corner only while both x and y still differ from
// it.
if (this.windowRect.y != kScreen.rect.top && this.windowRect.x != kScreen.rect.left) {
this.windowRect.y = Mathf.Lerp(this.windowRect.y, kScreen.rect.top, this.timeParameter);
this.windowRect.x = Mathf.Lerp(this.windowRect.x, kScreen.rect.left, this.timeParameter);
}
base.ResizeToContentSize(Mathf.FloorToInt(Mathf.Lerp(this.newWindowContentWidth, this.newMaximizedWindowContentWidth, this.timeParameter)), Mathf.FloorToInt(Mathf.Lerp(this.newWindowContentHeight, this.newMaximizedWindowContentHeight, this.timeParameter)));
}
else base.ResizeToContentSize(this.newMaximizedWindowContentWidth, this.newMaximizedWindowContentHeight);
}
public virtual void DrawVideoWindowGUI(Rect rect, bool isRTL, Event @event) {
GUILayout.BeginVertical();
GUILayout.FlexibleSpace();
GUILayout.BeginHorizontal();
GUILayout.FlexibleSpace();
GUILayout.Box("", this.videoStyle);
// GetLastRect returns valid values only during Repaint, so other events reuse the rect stored from
// the last repaint.
if (Event.current.type == EventType.Repaint) this.lastRect = GUILayoutUtility.GetLastRect();
if (this.showPlayerBar) this.videoPlayerBar.Content(this.lastRect, isRTL, @event, this.windowRect, this.headerRect);
GUILayout.FlexibleSpace();
GUILayout.EndHorizontal();
GUILayout.FlexibleSpace();
GUILayout.EndVertical();
}
public override void Update() {
base.Update();
// The player bar is hidden while a full-screen transition is animating.
if (this.timeParameter > 1 || this.timeParameter == -1) showPlayerBar = true; else showPlayerBar = false;
}
private void GetWindowTitle() {
// The placeholder title stays unless a lookup succeeds. Exceptions from a missing node or
// attribute are swallowed, and the second, deeper lookup overrides the first when it succeeds.
this.title = kConstants.STRING_TRIPLE_DOTS;
XMLNode node = null;
try {
node = this.GetNode(false);
this.title = ("" + node.attributes["cim"]);
if (k.data.IsRightToLeft()) this.title = kConverter.TextToRTL(this.title);
}
catch (Exception) {
}
try {
node = this.GetNode(true);
this.title = ("" + node.attributes["cim"]);
if (k.data.IsRightToLeft()) this.title = kConverter.TextToRTL(this.title);
}
catch (Exception) {
}
}
private XMLNode GetNode(bool includeChildren) {
var node = kData.language.dataXML.children[this.xmlChildIndex];
if (includeChildren && node != null && node.children.Length > 0) {
var childCount = node.children.Length;
// The check does not depend on i, so the first pass decides. The result is the child at
// contentIndex when it exists, otherwise the parent node.
for (var i = 0; i < childCount; i++) if (node.children.Length > this.contentIndex) {
node = node.children[this.contentIndex];
break;
}
}
return node;
}
public virtual void ContentIndexChanged() {
// Recording the indices stops Content from refreshing the title again until either index changes.
this.lastXmlChildIndex = this.xmlChildIndex;
this.lastContentIndex = this.contentIndex;
this.GetWindowTitle();
}
public override void OnLanguageChanged(object[] @params) {
// The language handler refreshes the title only once the window reports it is initialized.
if (this.initialized) this.GetWindowTitle();
}
}
