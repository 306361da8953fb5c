using System.Collections;
using UnityEngine;

/// <summary>
/// The frame of every IMGUI window and player bar. The window sits in kScreen.rect by its horizontal
/// and vertical alignment and offsets (None keeps left/top), is kept inside it, can be dragged (a
/// dragged window keeps its place: its alignment becomes None), and is drawn at its depth through
/// the subclass's WindowFunc, Header, Content and Footer. Show fades it in from popupScale to full
/// size, Hide fades it out and, when asked, disables it at the end.
/// </summary>
[System.Serializable]
public class kCustomWindow : kAsset
{
	public int width = 300;
	public int height = 200;
	public int left;
	public int top;
	public HorizontalAlign horizontalAlign = HorizontalAlign.Center;
	public VerticalAlign verticalAlign = VerticalAlign.Center;
	public int horizontalOffset;
	public int verticalOffset;
	public bool draggable = true;
	public int depth;
	/// <summary>The scale that a window pops up from and shrinks to.</summary>
	public float popupScale = 0.9f;
	/// <summary>How fast the scale reaches its target (the part of the way covered per second).</summary>
	public float popupSpeed = 10f;
	/// <summary>Alpha change per second while fading.</summary>
	public float alphaFadeSpeed = 4f;

	[System.NonSerialized]
	public Rect windowRect;
	[System.NonSerialized]
	public bool initialized;
	[System.NonSerialized]
	public int internalId;
	[System.NonSerialized]
	public bool isDragged;
	[System.NonSerialized]
	public float currentAlpha = 1f;
	[System.NonSerialized]
	public float currentScale = 1f;
	[System.NonSerialized]
	public Vector2 pivotPoint;
	[System.NonSerialized]
	public GUIFadingState fadingState = GUIFadingState.None;
	[System.NonSerialized]
	public bool disableAfterHide;

	protected int origWidth;
	protected int origHeight;
	protected int lastWidth;
	protected int lastHeight;
	/// <summary>Set by Hide, cleared by Show: a hidden window does not come back when it stops being force hidden.</summary>
	protected bool hidden;
	protected bool forceHidden;
	/// <summary>Whether the window has sized itself since Awake (else Initialize takes its size as set from outside).</summary>
	protected bool sizeSet;

	private static int lastInternalId = 1000;

	public virtual void Awake()
	{
		origWidth = width;
		origHeight = height;
		lastWidth = width;
		lastHeight = height;
		internalId = ++lastInternalId;
		kWindowManager.AddWindow(this);
		UpdateWindowRect();
	}

	/// <summary>Sizes the window for the skin, places it on the screen and marks it ready to be drawn.</summary>
	public override void Initialize()
	{
		base.Initialize();
		if (internalId == 0) internalId = ++lastInternalId;
		kWindowManager.AddWindow(this);
		if (!sizeSet && !initialized)
		{
			origWidth = width;
			origHeight = height;
		}
		SkinSizeMultiply();
		AlignToScreen();
		pivotPoint = windowRect.center;
		initialized = true;
		EndInitialization();
	}

	/// <summary>A window starts once the skin is there; then it runs its fade and its popup scale.</summary>
	public virtual void Update()
	{
		if (!initialized && k.skinManager && k.skinManager.IsInitialized()) Initialize();

		switch (fadingState)
		{
			case GUIFadingState.FadingIn:
				currentAlpha = Mathf.MoveTowards(currentAlpha, 1f, Time.deltaTime * alphaFadeSpeed);
				currentScale = Mathf.Lerp(currentScale, 1f, Mathf.Clamp01(Time.deltaTime * popupSpeed));
				if (currentAlpha >= 1f)
				{
					currentAlpha = 1f;
					currentScale = 1f;
					fadingState = GUIFadingState.None;
				}
				break;
			case GUIFadingState.FadingOut:
				currentAlpha = Mathf.MoveTowards(currentAlpha, 0f, Time.deltaTime * alphaFadeSpeed);
				currentScale = Mathf.Lerp(currentScale, popupScale, Mathf.Clamp01(Time.deltaTime * popupSpeed));
				if (currentAlpha <= 0f)
				{
					currentAlpha = 0f;
					currentScale = popupScale;
					fadingState = GUIFadingState.None;
					if (disableAfterHide) enabled = false;
				}
				break;
		}

		// A force hidden window stays transparent; when it may be seen again it fades back in.
		if (IsForceHidden())
		{
			currentAlpha = 0f;
			forceHidden = true;
		}
		else if (forceHidden)
		{
			forceHidden = false;
			if (!hidden && fadingState == GUIFadingState.None && currentAlpha < 1f) fadingState = GUIFadingState.FadingIn;
		}
	}

	public virtual void OnDisable()
	{
		if (isDragged && k.input) k.input.SetGUIDragging(false);
		isDragged = false;
		fadingState = GUIFadingState.None;
	}

	public virtual void OnDestroy()
	{
		kWindowManager.RemoveWindow(this);
	}

	/// <summary>The frame: the window drawn at its depth, alpha and popup scale, kept inside the screen.</summary>
	public virtual void OnGUI()
	{
		if (!initialized) return;
		if (k.skinManager) GUI.skin = k.skinManager.GetCurrentGUISkin();
		GUI.depth = depth;
		Color color = GUI.color;
		color.a = currentAlpha;
		GUI.color = color;
		GUIUtility.ScaleAroundPivot(Vector2.one * currentScale, pivotPoint);
		StickToScreen();
		windowRect = GUI.Window(internalId, windowRect, WindowFunc, string.Empty, GetCurrentWindowStyle());
		KeepOnScreen();
		if (Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint && windowRect.Contains(Event.current.mousePosition)) Event.current.Use();
		color = GUI.color;
		color.a = 1f;
		GUI.color = color;
	}

	/// <summary>Draws the header, footer and content parts; the whole window is the drag handle.</summary>
	protected virtual void WindowFunc(int windowID)
	{
		bool isRTL = k.data && k.data.IsRightToLeft();
		GUIDrawHeader(isRTL, Event.current);
		GUIDrawFooter(isRTL, Event.current);
		GUIDrawContent(isRTL, Event.current);
		if (draggable) GUI.DragWindow(new Rect(0, 0, windowRect.width, windowRect.height));
	}

	protected virtual void GUIDrawHeader(bool isRTL, Event @event)
	{
		Header(new Rect(0, 0, windowRect.width, 0), isRTL, @event);
	}

	protected virtual void GUIDrawContent(bool isRTL, Event @event)
	{
		GUIStyle style = GetCurrentContentStyle();
		Rect rect = new Rect(style.padding.left, style.padding.top, windowRect.width - style.padding.horizontal, windowRect.height - style.padding.vertical);
		GUILayout.BeginArea(rect);
		Content(new Rect(0, 0, rect.width, rect.height), isRTL, @event);
		GUILayout.EndArea();
	}

	protected virtual void GUIDrawFooter(bool isRTL, Event @event)
	{
		Footer(new Rect(0, windowRect.height, windowRect.width, 0), isRTL, @event);
	}

	protected virtual void Header(Rect rect, bool isRTL, Event @event)
	{
	}

	public virtual void Content(Rect rect, bool isRTL, Event @event)
	{
	}

	protected virtual void Footer(Rect rect, bool isRTL, Event @event)
	{
	}

	protected virtual GUIStyle GetCurrentWindowStyle()
	{
		return GUI.skin.window;
	}

	protected virtual GUIStyle GetCurrentContentStyle()
	{
		return GUIStyle.none;
	}

	protected virtual GUIStyle GetCurrentFooterStyle()
	{
		return GUIStyle.none;
	}

	/// <summary>What the window's frame adds around its content: the content style's padding.</summary>
	protected virtual Vector2 GetContentSizeOffset()
	{
		GUIStyle style = GetCurrentContentStyle();
		return new Vector2(style.padding.horizontal, style.padding.vertical);
	}

	/// <summary>Sizes the window so that its content gets the wanted size; only a change resizes.</summary>
	protected virtual void ResizeToContentSize(int newContentWidth, int newContentHeight)
	{
		Vector2 offset = GetContentSizeOffset();
		int newWidth = Mathf.FloorToInt(newContentWidth + offset.x);
		int newHeight = Mathf.FloorToInt(newContentHeight + offset.y);
		if (width != newWidth || height != newHeight) SetSize(newWidth, newHeight);
	}

	/// <summary>True while the window must not be seen whatever its fade (e.g. it has nothing to show).</summary>
	protected virtual bool IsForceHidden()
	{
		return false;
	}

	/// <summary>Run when the window is shown: a force hidden window stays transparent.</summary>
	public virtual IEnumerator CheckIfForceHidden()
	{
		yield return null;
		if (IsForceHidden()) currentAlpha = 0f;
	}

	/// <summary>Enables the window and fades it in, popping it up from popupScale.</summary>
	public virtual void Show()
	{
		hidden = false;
		disableAfterHide = false;
		if (!enabled || currentAlpha <= 0f)
		{
			currentAlpha = 0f;
			currentScale = popupScale;
		}
		enabled = true;
		if (currentAlpha < 1f || fadingState == GUIFadingState.FadingOut) fadingState = GUIFadingState.FadingIn;
		if (gameObject.activeInHierarchy) StartCoroutine(CheckIfForceHidden());
	}

	/// <summary>Fades the window out and disables it.</summary>
	public virtual void Hide()
	{
		Hide(true, false);
	}

	/// <summary>Fades the window out; with _disableAfterHide it is disabled at the end of the fade.</summary>
	public virtual void Hide(bool _disableAfterHide, bool _closedWithButton)
	{
		disableAfterHide = _disableAfterHide;
		// A window already fading out is not hidden (nor announced) again.
		if (!enabled || fadingState == GUIFadingState.FadingOut) return;
		hidden = true;
		if (currentAlpha > 0f) fadingState = GUIFadingState.FadingOut;
		else
		{
			fadingState = GUIFadingState.None;
			if (disableAfterHide) enabled = false;
		}
		// A window kept enabled (e.g. hidden to switch its content) does not go away: no announcement.
		if (disableAfterHide && k.events) k.events.DoWindowHide(this);
	}

	public virtual GUIFadingState GetFadingState()
	{
		return fadingState;
	}

	/// <summary>Sets the window's size and rebuilds its rect; the width before is kept in lastWidth.</summary>
	public virtual void SetSize(int newWidth, int newHeight)
	{
		sizeSet = true;
		lastWidth = width;
		lastHeight = height;
		width = newWidth;
		height = newHeight;
		UpdateWindowRect();
	}

	public virtual void SetWidth(int newWidth)
	{
		SetSize(newWidth, height);
	}

	/// <summary>Puts the window at a place of the screen; it keeps that place (no alignment).</summary>
	public virtual void SetPosition(int newLeft, int newTop)
	{
		horizontalAlign = HorizontalAlign.None;
		verticalAlign = VerticalAlign.None;
		left = newLeft;
		top = newTop;
		UpdateWindowRect();
	}

	/// <summary>The size for the skin size, from the size the window was made with.</summary>
	public virtual void SkinSizeMultiply()
	{
		SetSize(Mathf.FloorToInt(origWidth * kGlobals.skinSize), Mathf.FloorToInt(origHeight * kGlobals.skinSize));
	}

	protected virtual void UpdateWindowRect()
	{
		windowRect = new Rect(left, top, width, height);
	}

	/// <summary>Places the window in kScreen.rect by its alignment and offsets; None keeps left or top.</summary>
	public virtual void AlignToScreen()
	{
		VirtualScreenRect screen = kScreen.rect;
		switch (horizontalAlign)
		{
			case HorizontalAlign.Left: left = screen.Left(horizontalOffset); break;
			case HorizontalAlign.Center: left = screen.HorzCenter(width) + horizontalOffset; break;
			case HorizontalAlign.Right: left = screen.Right(width + horizontalOffset); break;
		}
		switch (verticalAlign)
		{
			case VerticalAlign.Top: top = screen.Top(verticalOffset); break;
			case VerticalAlign.Center: top = screen.VertCenter(height) + verticalOffset; break;
			case VerticalAlign.Bottom: top = screen.Bottom(height + verticalOffset); break;
		}
		UpdateWindowRect();
	}

	/// <summary>
	/// Before drawing: a window that GUI dragged away from its place keeps the new place, any other
	/// follows its alignment (the screen or its size may have changed). The popup pivot is its centre.
	/// </summary>
	public virtual void StickToScreen()
	{
		if (initialized && (Mathf.FloorToInt(windowRect.x) != left || Mathf.FloorToInt(windowRect.y) != top)) SetMoved(true);
		AlignToScreen();
		pivotPoint = windowRect.center;
	}

	/// <summary>
	/// After drawing: a window that GUI dragged keeps its new place; the window is kept inside
	/// kScreen.rect (a window larger than it keeps its left/top edge inside).
	/// </summary>
	protected virtual void KeepOnScreen()
	{
		if (initialized && (Mathf.FloorToInt(windowRect.x) != left || Mathf.FloorToInt(windowRect.y) != top)) SetMoved(true);
		VirtualScreenRect screen = kScreen.rect;
		float x = Mathf.Max(screen.left, Mathf.Min(windowRect.x, screen.right - windowRect.width));
		float y = Mathf.Max(screen.top, Mathf.Min(windowRect.y, screen.bottom - windowRect.height));
		windowRect = new Rect(x, y, windowRect.width, windowRect.height);
		left = Mathf.FloorToInt(x);
		top = Mathf.FloorToInt(y);
	}

	/// <summary>A moved window stays where it was put: its alignment becomes None at its current place.</summary>
	public virtual void SetMoved(bool moved)
	{
		if (!moved) return;
		horizontalAlign = HorizontalAlign.None;
		verticalAlign = VerticalAlign.None;
		left = Mathf.FloorToInt(windowRect.x);
		top = Mathf.FloorToInt(windowRect.y);
	}

	/// <summary>Whether the pointer is over this visible window (GUI coordinates, y down).</summary>
	public virtual bool IsMouseOverWindow()
	{
		return IsPointOverWindow(kUtils.ReverseY(Input.mousePosition));
	}

	/// <summary>Whether a touch is over this visible window.</summary>
	public virtual bool IsTouchOverWindow()
	{
		for (int i = 0; i < Input.touchCount; i++)
			if (IsPointOverWindow(kUtils.ReverseY((Vector3)Input.GetTouch(i).position))) return true;
		return false;
	}

	protected virtual bool IsPointOverWindow(Vector2 guiPoint)
	{
		return enabled && initialized && currentAlpha > 0f && windowRect.Contains(guiPoint);
	}

	/// <summary>The skin changed: the size follows the new skin size.</summary>
	public virtual void OnSkinChanged()
	{
		SkinSizeMultiply();
	}

	/// <summary>The language changed (the message form); handed to the no-argument form.</summary>
	public virtual void OnLanguageChanged(object[] _params)
	{
		OnLanguageChanged();
	}

	/// <summary>The texts change size with the language: the window is placed again.</summary>
	public virtual void OnLanguageChanged()
	{
		if (initialized) AlignToScreen();
	}
}
