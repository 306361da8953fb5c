/*
 * Skinned window made of a header row, a content area and, for two window types, a footer. The
 * header holds an optional icon, a title and an optional close button. OnGUI fetches the styles
 * each frame and opens the window. WindowFunc then draws the header, then the footer, then the
 * content, each in its own GUILayout area that subclasses fill through Header, Content and Footer.
 * Pressing and releasing on the title sends it to text-to-speech. GetContentSizeOffset turns a
 * content size into a full window size.
 */
using UnityEngine;
using System;

[Serializable]
public class CustomIconStyleStruct {
	
	/// <summary>
	/// Icon styles used when iconType is Custom, chosen by reading direction.
	/// </summary>
	public GUIStyle LeftToRight;
	public GUIStyle RightToLeft;
	
	public CustomIconStyleStruct() {
		LeftToRight = new GUIStyle(GUIStyle.none);
		RightToLeft = new GUIStyle(GUIStyle.none);
	}
}

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/Window")]
public class kWindow : kCustomWindow {
	
	public bool closable = true;
	public WindowIconType iconType = WindowIconType.None;
	public CustomIconStyleStruct customIconStyle = new CustomIconStyleStruct();
	public WindowTitleAlign titleAlign = WindowTitleAlign.Side;
	public WindowType windowType = WindowType.Header;
	
	protected string title = string.Empty;
	protected string rawTitle = string.Empty;
	
	protected GUIStyle headerStyle;
	protected GUIStyle contentStyle;
	protected GUIStyle footerStyle;
	
	protected Rect headerRect;
	protected Rect contentRect;
	protected Rect footerRect;
	protected float minimumHeaderWidth;

	protected bool titleClicked;
	protected Rect titleRect;
	protected Rect closeRect;

	private Color tempColor;
	
	protected override GUIStyle GetCurrentWindowStyle() {
		
		// A type with no case here falls back to GUIStyle.none, as does every type when no skin is
		// loaded. The other style getters follow the same rule, so Header windows get no footer
		// style.
		GUIStyle curStyle = GUIStyle.none;
		GUISkin skin = kService.skinManager.GetCurrentGUISkin();
		
		if (skin != null) {
			switch(windowType) {
				case WindowType.Header: curStyle = skin.GetStyle("Window With Header"); break;
				case WindowType.HeaderAndFooter: curStyle = skin.GetStyle("Window With Header And Footer"); break;
				case WindowType.Quiz: curStyle = skin.GetStyle("Window Quiz"); break;
			}
		}
		
		return curStyle;
	}
	
	protected override GUIStyle GetCurrentContentStyle() {
		
		GUIStyle curStyle = GUIStyle.none;
		GUISkin skin = kService.skinManager.GetCurrentGUISkin();

		if (skin != null) {
			switch(windowType) {
				case WindowType.Header: curStyle = skin.GetStyle("Window Content"); break;
				case WindowType.HeaderAndFooter: curStyle = skin.GetStyle("Window Content With Footer"); break;
				case WindowType.Quiz: curStyle = skin.GetStyle("Window Content Quiz"); break;
			}
		}
		
		return curStyle;
	}
	
	protected override GUIStyle GetCurrentFooterStyle() {
		
		GUIStyle curStyle = GUIStyle.none;
		GUISkin skin = kService.skinManager.GetCurrentGUISkin();
		
		if (skin != null) {
			switch(windowType) {
				case WindowType.HeaderAndFooter: curStyle = skin.GetStyle("Window Footer"); break;
				case WindowType.Quiz: curStyle = skin.GetStyle("Window Footer Quiz"); break;
			}
		}
		
		return curStyle;
	}
	
	protected virtual GUIStyle GetCurrentIconStyle(bool isRTL) {
		
		GUIStyle curStyle = GUIStyle.none;
		GUISkin skin = kService.skinManager.GetCurrentGUISkin();
		
		if (skin != null) {
			switch(iconType) {
				case WindowIconType.Quiz: curStyle = skin.GetStyle("Window Icon Quiz"); break;
				case WindowIconType.OtherGame: curStyle = skin.GetStyle("Window Icon OtherGame"); break;
				case WindowIconType.TextGame: curStyle = skin.GetStyle("Window Icon TextGame"); break;
				case WindowIconType.Eye: curStyle = skin.GetStyle("Window Icon Eye"); break;
				// Custom icons come from the inspector struct and not from the skin, but they are
				// still used only when a skin is loaded.
				case WindowIconType.Custom: curStyle = !isRTL ? customIconStyle.LeftToRight : customIconStyle.RightToLeft; break;
			}
		}
		
		return curStyle;
	}
	
	protected override void ResizeToContentSize(int newContentWidth, int newContentHeight) {

		Vector2 offset = GetContentSizeOffset();
		
		int newWidth = Mathf.FloorToInt(newContentWidth + offset.x);
		int newHeight = Mathf.FloorToInt(newContentHeight + offset.y);
		
		// SetSize is skipped when the size is unchanged, so its layout and screen clamping do not
		// re-run.
		if (width != newWidth || height != newHeight) SetSize(newWidth, newHeight);
	}
	
	protected override Vector2 GetContentSizeOffset() {
		
		// The offset is everything the window adds around its content: horizontal content padding,
		// header height and padding, content padding, and footer height and padding for footer
		// types. Header and footer heights come from the last drawn rects, so the result is
		// accurate only after one GUI pass. Example: a 30 pixel header with 5 and 5 padding,
		// content padding 10 and 10 and no footer gives a vertical offset of 60.
		Vector2 offset = Vector2.zero;
		GUISkin skin = kService.skinManager.GetCurrentGUISkin();

		if (skin != null) {
			
			GUIStyle headerStyle = skin.GetStyle("Window Header");
			GUIStyle contentStyle = GetCurrentContentStyle();
			offset.x = contentStyle.padding.left + contentStyle.padding.right;
			
			switch(windowType) {
				case WindowType.HeaderAndFooter: {
					footerStyle = skin.GetStyle("Window Footer");
					offset.y = footerRect.height + footerStyle.padding.top + footerStyle.padding.bottom;
					break;
				}
				case WindowType.Quiz: {
					footerStyle = skin.GetStyle("Window Footer Quiz");
					offset.y = footerRect.height + footerStyle.padding.top + footerStyle.padding.bottom;
					break;
				}
			}
			
			offset.y += headerRect.height + headerStyle.padding.top + headerStyle.padding.bottom;
			offset.y += contentStyle.padding.top + contentStyle.padding.bottom;
		}
		
		return offset;
	}
	
	public override void Update() {
		
		base.Update();
		
		// Title handling stops here while windows are hidden globally; base.Update has already run
		// by this point.
		if (!kGlobals.windowsVisible) return;
		
		// A title click needs both the press and the release over the title, and a drag in between
		// cancels it. If rawTitle is empty it takes title before being spoken.
		if (!titleClicked && Input.GetButtonDown("Fire1") && IsMouseOverTitle()) {
			titleClicked = true;
		}
		
		if (titleClicked) {
			if (Input.GetButtonUp("Fire1")) {
				if (IsMouseOverTitle()) {
					if (kUtils.StringEmpty(rawTitle)) rawTitle = title;
					k.textToSpeech.GetSpeechByType(rawTitle, "WindowTitle");
				}
				titleClicked = false;
			}
			if (isDragged) titleClicked = false;
		}
	}

	public virtual bool IsMouseOverTitle() {
		// titleRect is relative to the header area, so the window position and the header's left
		// padding are added. headerStyle is set only in OnGUI, so a GUI pass must run first.
		// Input.mousePosition is measured from the bottom of the screen, which is why
		// kUtils.ReverseY is applied before the comparison.
		Rect realTitleRect = new Rect(windowRect.x + titleRect.x + headerStyle.padding.left, windowRect.y + titleRect.y, titleRect.width, titleRect.height);
		return enabled && realTitleRect.Contains(kUtils.ReverseY(Input.mousePosition));
	}
	
	public override void OnGUI() {
		
		if (!initialized || !kGlobals.windowsVisible) return;
		
		GUI.skin = kService.skinManager.GetCurrentGUISkin();
		GUI.depth = depth;
		
		tempColor = GUI.color;
		tempColor.a = currentAlpha;
		GUI.color = tempColor;
		
		GUIUtility.ScaleAroundPivot(Vector2.one * currentScale, pivotPoint);
		StickToScreen();

		// Cached each frame because WindowFunc, the draw methods and IsMouseOverTitle all read
		// these fields.
		headerStyle = GUI.skin.GetStyle("Window Header");
		contentStyle = GetCurrentContentStyle();
		footerStyle = GetCurrentFooterStyle();
		
		windowRect = GUI.Window(internalId, windowRect, WindowFunc, string.Empty, GetCurrentWindowStyle());
		KeepOnScreen();

		// Input over the window is consumed so that later GUI does not react to it, and alpha is
		// then reset for that GUI.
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
		
		// The footer is drawn before the content because the content height is computed from
		// footerRect.y.
		GUIDrawHeader(isRTL, Event.current);
		if (windowType == WindowType.HeaderAndFooter || windowType == WindowType.Quiz) GUIDrawFooter(isRTL, Event.current);
		GUIDrawContent(isRTL, Event.current);
		
		if (draggable && Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint) {
			// Only the header strip, headerStyle.fixedHeight tall, acts as the drag handle.
			Rect rect = new Rect(0, 0, windowRect.width, headerStyle.fixedHeight);
			isDragged = Input.touchCount == 1 && Event.current.type == EventType.MouseDrag && rect.Contains(Event.current.mousePosition);
			kService.input.SetGUIDragging(isDragged);
			GUI.DragWindow(rect);
		}
	}
	
	protected override void GUIDrawHeader(bool isRTL, Event @event) {
		
		// headerRect sits inside the header padding, and its height is the style's fixedHeight
		// minus the top and bottom padding.
		headerRect = new Rect(
							headerStyle.padding.left,
							headerStyle.padding.top, 
							windowRect.width - headerStyle.padding.left - headerStyle.padding.right,
							headerStyle.fixedHeight - headerStyle.padding.top - headerStyle.padding.bottom
					 	);
		
		GUILayout.BeginArea(headerRect);
		Header(new Rect(0, 0, headerRect.width, headerRect.height), isRTL, @event);
		GUILayout.EndArea();
	}
	
	protected override void GUIDrawContent(bool isRTL, Event @event) {
		
		// Content starts below the header and ends either at the top of the footer or at the
		// bottom of the window. Example without a footer: a window 300 high, a header fixedHeight
		// of 40 and content padding of 10 and 10 leave 300 - 40 - 20 = 240.
		contentRect = new Rect(
							contentStyle.padding.left, 
							headerRect.height + contentStyle.padding.top,	
							windowRect.width - contentStyle.padding.left - contentStyle.padding.right,
							(windowType == WindowType.HeaderAndFooter || windowType == WindowType.Quiz) ? 
								(footerRect.y - headerRect.height - contentStyle.padding.top - contentStyle.padding.bottom) :
								(windowRect.height - headerStyle.fixedHeight - contentStyle.padding.top - contentStyle.padding.bottom)
					  );
									

		GUILayout.BeginArea(contentRect);
		Content(new Rect(0, 0, contentRect.width, contentRect.height), isRTL, @event);
		GUILayout.EndArea();
	}
	
	protected override void GUIDrawFooter(bool isRTL, Event @event) {
		// The footer is pinned to the bottom edge: its y is the window height minus the bottom
		// padding and fixedHeight, plus the top padding.
		footerRect = new Rect(
							footerStyle.padding.left, 
							windowRect.height - footerStyle.padding.bottom - footerStyle.fixedHeight + footerStyle.padding.top,
							windowRect.width - footerStyle.padding.left - footerStyle.padding.right,
							footerStyle.fixedHeight - footerStyle.padding.top
					  );
		
		GUILayout.BeginArea(footerRect);
		Footer(new Rect(0, 0, footerRect.width, footerRect.height), isRTL, @event);
		GUILayout.EndArea();
	}
	
	protected virtual void UpdateMinimumHeaderWidth(Rect rect, bool isRTL, Event @event) {

		minimumHeaderWidth = 0;
		float iconWidth = 0;
		float closeButtonWidth = 0;
		
		GUIStyle iconStyle = GetCurrentIconStyle(isRTL);
		GUIStyle closeButtonStyle = GUI.skin.GetStyle("Window Close Button");
		
		// Icon and close widths include their horizontal margins, and each counts only when that
		// element is present.
		if (closable) closeButtonWidth = closeButtonStyle.fixedWidth + closeButtonStyle.margin.left + closeButtonStyle.margin.right;
		if (iconType != WindowIconType.None) iconWidth = iconStyle.fixedWidth + iconStyle.margin.left + iconStyle.margin.right;
		
		GUIStyle titleStyle = GUI.skin.GetStyle("Window Title Label");
		Vector2 titleSize = titleStyle.CalcSize(new GUIContent(title));
		
		minimumHeaderWidth += titleSize.x;
		
		if (iconType == WindowIconType.None) minimumHeaderWidth += !isRTL ? titleStyle.margin.left : titleStyle.margin.right;
		if (!closable) minimumHeaderWidth += !isRTL ? titleStyle.margin.right : titleStyle.margin.left;
		
		// Side alignment needs room for both the icon and the close button. Centered alignment
		// reserves twice the wider of the two, so the title fits between equal side spaces.
		// Example: a 100 pixel title with a 30 pixel icon and a 20 pixel close button needs 100 +
		// 60 before margins.
		switch(titleAlign) {
			case WindowTitleAlign.Side: {
				minimumHeaderWidth += iconWidth;
				minimumHeaderWidth += closeButtonWidth;
				break;
			}
			default: {
				minimumHeaderWidth += Mathf.Max(iconWidth, closeButtonWidth) * 2f;
				break;
			}
		}
		
		// Adding the gap between the window width and the header area width turns the header
		// minimum into a full window minimum.
		minimumHeaderWidth += width - rect.width;
	}
	
	protected override void Header(Rect rect, bool isRTL, Event @event) {

		UpdateMinimumHeaderWidth(rect, isRTL, @event);

		GUIStyle closeButtonStyle = GUI.skin.GetStyle("Window Close Button");
		if (closable) {
			// In left-to-right text the close button hugs the right edge, and in right-to-left
			// text the left edge. Clicking it calls Hide(true, true).
			closeRect = new Rect(!isRTL ? (rect.width - closeButtonStyle.fixedWidth - closeButtonStyle.margin.right) : closeButtonStyle.margin.left, closeButtonStyle.margin.top, closeButtonStyle.fixedWidth, closeButtonStyle.fixedHeight);
			if (GUI.Button(closeRect, string.Empty, closeButtonStyle)) Hide(true, true);
		}
		
		GUIStyle iconStyle = GetCurrentIconStyle(isRTL);
		Vector2 iconSize = iconStyle.CalcSize(new GUIContent(string.Empty));

		if (iconType != WindowIconType.None) {
			// The icon sits on the side opposite the close button.
			Rect iconRect = new Rect(!isRTL ? iconStyle.margin.left : (rect.width - iconStyle.margin.right - iconSize.x), iconStyle.margin.top, iconSize.x, iconSize.y);
			GUI.Box(iconRect, string.Empty, iconStyle);
		}
		
		GUIStyle titleStyle = GUI.skin.GetStyle("Window Title Label");
		Vector2 titleSize = titleStyle.CalcSize(new GUIContent(title));
		
		switch(titleAlign) {
			case WindowTitleAlign.Side: {
				// A side title follows the icon, or the title margin when there is no icon, and is
				// mirrored against it in RTL.
				if (iconType != WindowIconType.None)
					titleRect = new Rect(!isRTL ? iconStyle.margin.left + iconSize.x + iconStyle.margin.right : (rect.width - iconStyle.margin.right - iconSize.x - iconStyle.margin.left - titleSize.x), titleStyle.margin.top, titleSize.x, titleSize.y);
				else
					titleRect = new Rect(!isRTL ? titleStyle.margin.left : (rect.width - titleStyle.margin.right - titleSize.x), titleStyle.margin.top, titleSize.x, titleSize.y);

				GUI.Label(titleRect, title, titleStyle);
				break;
			}
			case WindowTitleAlign.Center: {
				
				// A centered title starts at the widest left reservation, or at true centre when
				// that is larger. For example, a rect 300 wide and a title 100 wide give x = 100,
				// but a 120 pixel icon block pushes it to 120.
				int btnLastRight = titleStyle.margin.left;
				
				if (iconType != WindowIconType.None) btnLastRight = Mathf.FloorToInt(iconStyle.fixedWidth + iconStyle.margin.left + iconStyle.margin.right);

				if (closable) btnLastRight = Mathf.FloorToInt(Mathf.Max(btnLastRight, closeButtonStyle.fixedWidth + closeButtonStyle.margin.left + closeButtonStyle.margin.right));
				
				btnLastRight = Mathf.FloorToInt(Mathf.Max(btnLastRight, (rect.width * 0.5f) - (titleSize.x * 0.5f)));
				
				titleRect = new Rect(btnLastRight, titleStyle.margin.top, titleSize.x, titleSize.y);
				GUI.Label(titleRect, title, titleStyle);
				break;
			}
		}
	}

	public override void Content(Rect rect, bool isRTL, Event _event) {}
	
	protected override void Footer(Rect rect, bool isRTL, Event @event) {}
	
	public virtual void SetClosable(object[] @params) {
		// Message-style overload that reads only params[0], converted with Convert.ToBoolean.
		bool _closable = Convert.ToBoolean(@params[0]);
		SetClosable(_closable);
	}
	
	public virtual void SetClosable(bool _closable) {
		closable = _closable;
	}

	public virtual void Main() {}
}
