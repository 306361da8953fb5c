/*
 * Base on-screen player bar built on a custom window. It tracks a Downloading, Paused or Playing
 * state, a time and a length, and draws a skinned window whose inner content subclasses supply
 * through Content. After uptime seconds of counted play it hides itself. It reappears through
 * ResetVisibility when a touch begins or the mouse is over it while it fades out. Enabling resets
 * the player, and both enabling and disabling report to the draw tool whether a player is visible.
 */
using UnityEngine;
using System;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/Player")]
public class kPlayer : kCustomWindow {

	public bool fixedHeight = true;
	public bool hideWhenPaused = false;
	public bool showLabel = true;
	public bool showButton = true;
	public float uptime = 2.0f;

	protected PlayerState state = PlayerState.Downloading;
	protected float currentTime;
	protected float startTime;
	protected bool isGUIChanged;

	protected float time;
	protected float lastTime;
	protected float length = 1.0f;
	protected float lastLength = 1.0f;
	protected bool lastFixedHeight;
	protected bool lastHideWhenPaused;

	protected Rect clickRect = kConstants.NULLRECT;
	protected Rect contentRect = kConstants.NULLRECT;
	protected PlayerState stateOnFocusLost = PlayerState.Paused;

	private Color tempColor;

	public override void Awake() {
		base.Awake();
	}

	public virtual void Reset() {
		// At skin size 1 the default is 400 by 45 pixels, bottom-centred with 5 pixel offsets. At
		// skinSize 1.5 the height becomes 67, because 67.5 is floored.
		width = Mathf.FloorToInt(400 * kGlobals.skinSize);
		height = Mathf.FloorToInt(45 * kGlobals.skinSize);
		draggable = false;
		horizontalAlign = HorizontalAlign.Center;
		verticalAlign = VerticalAlign.Bottom;
		horizontalOffset = Mathf.FloorToInt(5 * kGlobals.skinSize);
		verticalOffset = Mathf.FloorToInt(5 * kGlobals.skinSize);
	}

	public override void Update() {

		// Changing fixedHeight at runtime re-runs SetSize, so the height switches between the
		// skin's fixed value and the stored one.
		if (lastFixedHeight != fixedHeight) {
			SetSize(width, height);
			lastFixedHeight = fixedHeight;
		}

		// The auto-hide timer runs only while time flows, uptime is positive and no fade is in
		// progress. startTime stays 0 after ResetUptimeTimer, so with uptime 2 the bar hides after
		// 2 counted seconds of Playing. Paused time counts only when hideWhenPaused is set.
		if (!(Time.timeScale <= 0 || uptime <= 0 || fadingState != GUIFadingState.None)) {
			if (state == PlayerState.Playing || (state == PlayerState.Paused && hideWhenPaused)) {
				currentTime += Time.deltaTime;
				if (currentTime - startTime >= uptime) {
					HideAndKeepEnabled();
				}
			}
		}

		// A single new touch brings the bar back, unless it is set to disable after hiding.
		if (Input.touchCount == 1) {
			if (Input.GetTouch(0).phase == TouchPhase.Began && !disableAfterHide) {
				ResetVisibility();
			}
		}

		base.Update();
	}

	public override void Show() {
		ResetUptimeTimer();
		base.Show();
	}

	public virtual void HideAndDisable() {
		Hide(true, false);
	}

	public virtual void HideAndKeepEnabled() {
		Hide(false, false);
	}

	public virtual void ResetPlayer() {
		ResetUptimeTimer();
		time = 0;
		lastTime = 0;
		length = 0;
		lastLength = 0;
		isGUIChanged = false;
		state = PlayerState.Downloading;
	}

	public override void SetSize(int newWidth, int newHeight) {

		if (fixedHeight) {
			// If the skin or style lookup throws, the exception is swallowed and the requested
			// height is kept.
			try {
				newHeight = Mathf.FloorToInt(kService.skinManager.GetCurrentGUISkin().GetStyle("Player").fixedHeight);
			} catch(Exception) {}
		}

		// The minimums scale with skin size, so at skinSize 2 any width below twice
		// PLAYER_MINIMUM_WIDTH is raised to that value.
		if (newWidth < (kConstants.PLAYER_MINIMUM_WIDTH * kGlobals.skinSize)) newWidth = Mathf.FloorToInt(kConstants.PLAYER_MINIMUM_WIDTH * kGlobals.skinSize);
		if (newHeight < (kConstants.PLAYER_MINIMUM_HEIGHT * kGlobals.skinSize)) newHeight = Mathf.FloorToInt(kConstants.PLAYER_MINIMUM_HEIGHT * kGlobals.skinSize);

		width = newWidth;
		height = newHeight;
		UpdateWindowRect();
		KeepOnScreen();
		AlignToScreen();
	}

	public virtual void Play() {
		SetState(PlayerState.Playing);
	}

	protected virtual void UnmuteSound() {
		// Only an exactly muted volume is raised, to 0.25. Any non-zero volume is left unchanged.
		if (kGlobals.volume == 0) k.control.SetVolume(0.25f);
	}

	public virtual void Pause() {
		SetState(PlayerState.Paused);
	}

	public virtual void Rewind() {}

	public virtual void Stop() {
		// Rewind is empty here, so Stop only pauses unless a subclass overrides Rewind.
		Pause();
		Rewind();
	}

	public virtual PlayerState GetState() {
		return state;
	}

	public virtual void ResetUptimeTimer() {
		startTime = 0;
		currentTime = 0;
	}

	public virtual void SetTime(float _time) {
		time = _time;
		lastTime = _time;
	}

	public virtual float GetTime() {
		return time;
	}

	public virtual float GetLength() {
		return length;
	}

	public virtual bool IsPlaying() {
		return state == PlayerState.Playing;
	}

	public virtual bool IsPaused() {
		return state == PlayerState.Paused;
	}

	public virtual bool IsDownloading() {
		return state == PlayerState.Downloading;
	}

	public virtual bool IsGUIChanged() {
		return isGUIChanged;
	}

	public virtual bool IsOpaque() {
		return (currentAlpha >= 1.0f);
	}

	public virtual void ResetVisibility() {
		if (!IsOpaque()) fadingState = GUIFadingState.FadingIn;
		ResetUptimeTimer();
	}

	public override void SkinSizeMultiply() {
		height = Mathf.FloorToInt(origHeight * kGlobals.skinSize);
		width = Mathf.FloorToInt(origWidth * kGlobals.skinSize);
		SetSize(width, height);
	}

	public virtual void SetState(PlayerState _state) {
		state = _state;
	}

	protected virtual void SetLength(float _length) {
		length = _length;
		lastLength = length;
	}

	protected virtual GUIStyle GetCurrentButtonStyle(bool isRTL) {
		GUIStyle curStyle = GUIStyle.none;
		if (state == PlayerState.Downloading) curStyle = GUI.skin.GetStyle("Player Button Download");
		else if (state == PlayerState.Paused) curStyle = GUI.skin.GetStyle("Player Button Play");
		else if (state == PlayerState.Playing) curStyle = GUI.skin.GetStyle("Player Button Pause");
		return curStyle;
	}

	protected virtual string FormatTime(float _time) {

		float secs = _time * 100.0f;
		// Converts seconds to minutes and whole seconds by way of hundredths. For example, 125.7
		// becomes 12570, which gives 2 minutes and floor(570 / 100) = 5 seconds, shown as 2:05.
		int minutes = Mathf.FloorToInt(secs / 6000);
		int seconds = Mathf.FloorToInt((secs % 6000) / 100.0f);

		return string.Format("{0:0}:{1:00}", minutes, seconds);
	}

	protected override void UpdateWindowRect() {
		base.UpdateWindowRect();
		clickRect = new Rect(kScreen.rect.left, windowRect.y, kScreen.rect.width, windowRect.height);
	}

	public override void OnGUI() {

		if (!initialized) return;

		GUI.skin = kService.skinManager.GetCurrentGUISkin();
		GUI.depth = depth;

		tempColor = GUI.color;
		tempColor.a = currentAlpha;
		GUI.color = tempColor;

		GUIUtility.ScaleAroundPivot(Vector2.one * currentScale, pivotPoint);
		StickToScreen();

		GUIStyle originalStyle = GUI.skin.GetStyle("Player");
		// When fixedHeight is off, this copy with fixedHeight 0 lets the window rect decide the
		// height, and the shared skin style is left unchanged.
		GUIStyle resizableStyle = new GUIStyle(originalStyle);
		resizableStyle.fixedHeight = 0;

		windowRect = GUI.Window(internalId, windowRect, WindowFunc, string.Empty, !fixedHeight ? resizableStyle : originalStyle);

		// Hovering over a bar that is fading out cancels the fade and restarts the uptime timer.
		if (fadingState == GUIFadingState.FadingOut && !disableAfterHide && windowRect.Contains(Event.current.mousePosition)) {
			ResetVisibility();
		}

		KeepOnScreen();

		// Input events inside the window, other than layout and repaint, are consumed so that GUI
		// drawn later does not react to them too. Alpha is then reset to 1 for that later GUI.
		if (Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint && windowRect.Contains(Event.current.mousePosition)) Event.current.Use();

		tempColor = GUI.color;
		tempColor.a = 1.0f;
		GUI.color = tempColor;
	}

	protected override void WindowFunc(int windowID) {

		bool isRTL = kService.data.IsRightToLeft();

		tempColor = GUI.color;
		tempColor.a = currentAlpha;
		GUI.color = tempColor;

		if (isDragged && !IsMouseOverWindow()) {
			isDragged = false;
			kService.input.SetGUIDragging(false);
		}
		if (isDragged) SetMoved(true);

		GUILayout.BeginArea(new Rect(0, 0, windowRect.width, windowRect.height));
		GUIDrawContent(isRTL, Event.current);
		GUILayout.EndArea();

		if (draggable && Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint) {
			Rect rect = new Rect(0, 0, windowRect.width, windowRect.height);
			// Dragging counts only for a single touch that produces a MouseDrag inside the window.
			isDragged = Input.touchCount == 1 && Event.current.type == EventType.MouseDrag && rect.Contains(Event.current.mousePosition);
			kService.input.SetGUIDragging(isDragged);
			GUI.DragWindow(rect);
		}
	}

	protected override void GUIDrawContent(bool isRTL, Event @event) {
		GUILayout.BeginHorizontal(string.Empty, "Player Content");
		Content(isRTL, @event);
		GUILayout.EndHorizontal();
		// This is read right after Content, so IsGUIChanged reports whether any control inside it
		// changed during this pass.
		isGUIChanged = GUI.changed;
	}

	protected virtual void Content(bool isRTL, Event @event) {}

	protected virtual void DoButtonClick() {}

	public virtual void OnEnable() {
		ResetPlayer();
		if (k.drawTool) k.drawTool.SetHasVisiblePlayer(true);
	}

	public override void OnDisable() {
		base.OnDisable();
		if (k.drawTool) k.drawTool.SetHasVisiblePlayer(false);
	}

	public override void OnSkinChanged() {
		SkinSizeMultiply();
	}

	public virtual void Main() {}
}
