/*
 * Shows a centred popup window with an optional message and up to three buttons (yes, no, cancel),
 * built on kWindow and sized to fit its content on every GUI pass. UpdateText stores the message
 * as given, converts the title and button labels for right-to-left languages, and clears
 * textUpdated. On the next Content call the skin styles are fetched again, the message is wrapped
 * once, and the cached sizes are reset. Content then lays out the message, a separator and the
 * button row, adds up their widths and resizes the window on Repaint. Button presses go to
 * k.windowDialogManager together with a button constant.
 */
using UnityEngine;
using System;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/WindowDialog")]
public class kWindowDialog : kWindow
{
	/// <summary>
	/// Sent with the dialog-closed event in Hide, so listeners can tell which dialog was closed.
	/// </summary>
	public string windowId = string.Empty;

	private string dialogMsg;

	/// <summary>
	/// Set once the message has been wrapped and cleared by UpdateText, so a style or language
	/// refresh does not wrap already wrapped text a second time.
	/// </summary>
	private bool dialogMsgSet;

	private string yesButton;

	private string noButton;

	private string cancelButton;

	/// <summary>
	/// Unscaled width. Content multiplies it by kGlobals.skinSize, so 250 at a skin size of 1.5
	/// becomes 375.
	/// </summary>
	private float minWidth = 250;

	private float maxButtonWidth = 50;

	private float maxButtonHeight;

	private bool maxButtonUpdated;

	private float dialogWidth;

	private float dialogHeight;

	/// <summary>
	/// Starts true, so the message is measured only after UpdateDialogSize clears it. Until then
	/// dialogWidth stays 0 and the width comes from the header, minWidth and the buttons.
	/// </summary>
	private bool dialogSizeUpdated = true;

	private bool textUpdated;

	private bool origContentHeightSet;

	private float origContentHeight;

	/// <summary>
	/// newWidth and newHeight are recomputed on every Content call but applied only on Repaint.
	/// </summary>
	private int newWidth;

	private int newHeight;

	private GUIStyle labelStyle;

	private GUIStyle buttonStyle;

	private GUIStyle separatorHorizontalStyle;

	private GUIStyle separatorVerticalStyle;

	private string labelStyleName = "Window Dialog Label";

	private string buttonStyleName = "Window Dialog Button";

	private string separatorHorizontalStyleName = "Window Dialog Separator Horizontal";

	private string separatorVerticalStyleName = "Window Dialog Separator Vertical";

	private string lexikonId;

	public virtual string GetLexikonId()
	{
		return lexikonId;
	}

	public virtual void SetLexikonId(string lexikonId)
	{
		this.lexikonId = lexikonId;
	}

	/// <summary>
	/// Dialog defaults are set before base.Awake runs. The component starts disabled, so nothing is
	/// drawn until it is shown.
	/// </summary>
	public override void Awake()
	{
		enabled = false;
		closable = false;
		iconType = WindowIconType.None;
		customIconStyle = new CustomIconStyleStruct();
		titleAlign = WindowTitleAlign.Center;
		windowType = WindowType.Header;
		left = 0;
		top = 0;
		width = 250;
		height = 70;
		horizontalAlign = HorizontalAlign.Center;
		verticalAlign = VerticalAlign.Center;
		horizontalOffset = 0;
		verticalOffset = 0;
		popupScale = 0.8f;
		popupSpeed = 15;
		draggable = true;
		base.Awake();
		SkinSizeMultiply();
		Initialize();
	}

	public virtual void SetMinWidth(int _width)
	{
		minWidth = (float)_width;
	}

	/// <summary>
	/// Only a close caused by a button raises DoWindowDialogClosed, and it fires before the base
	/// class hides the window.
	/// </summary>
	public override void Hide(bool _disableAfterHide, bool _closedWithButton)
	{
		if (_closedWithButton)
		{
			k.events.DoWindowDialogClosed(windowId);
		}
		base.Hide(_disableAfterHide, _closedWithButton);
	}

	/// <summary>
	/// Alignment is computed before Show, so the popup opens at the position worked out from the
	/// current window size.
	/// </summary>
	public virtual void ShowDialog()
	{
		AlignToScreen();
		Show();
	}

	public override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Restores centred alignment each time the component becomes enabled.
	/// </summary>
	public virtual void OnEnable()
	{
		horizontalAlign = HorizontalAlign.Center;
		verticalAlign = VerticalAlign.Center;
	}

	public override void OnDisable()
	{
		base.OnDisable();
	}

	public override void OnSkinChanged()
	{
		textUpdated = false;
	}

	public override void OnLanguageChanged()
	{
		textUpdated = false;
	}

	public virtual void SetDialogMsg(string _dialogMsg)
	{
		dialogMsg = _dialogMsg;
	}

	public virtual string GetDialogMsg()
	{
		return dialogMsg;
	}

	/// <summary>
	/// Convert.ToString turns a null cancel into an empty string, which then hides the cancel
	/// button. The message is not converted here because wrapping needs the label style, which
	/// Content fetches.
	/// </summary>
	public virtual void UpdateText(string titleMsg, string dialog, string yes, string no, object cancel)
	{
		dialogMsg = dialog;
		dialogMsgSet = false;
		if (kService.data.IsRightToLeft())
		{
			title = kConverter.TextToRTL(titleMsg);
			yesButton = kConverter.TextToRTL(yes);
			noButton = kConverter.TextToRTL(no);
			cancelButton = kConverter.TextToRTL(Convert.ToString(cancel));
		}
		else
		{
			title = titleMsg;
			yesButton = yes;
			noButton = no;
			cancelButton = Convert.ToString(cancel);
		}
		textUpdated = false;
	}

	/// <summary>
	/// Makes the next Repaint in Content measure the message again and refresh the styles.
	/// </summary>
	public virtual void UpdateDialogSize()
	{
		dialogSizeUpdated = false;
		textUpdated = false;
		dialogWidth = 0;
	}

	public override void Content(Rect rect, bool isRTL, Event e)
	{
		int buttonsWidth = 0;
		// Records the content height from the first call only.
		if (!origContentHeightSet)
		{
			origContentHeight = rect.height;
			origContentHeightSet = true;
		}
		if (!textUpdated)
		{
			labelStyle = GUI.skin.GetStyle(labelStyleName);
			buttonStyle = GUI.skin.GetStyle(buttonStyleName);
			separatorVerticalStyle = GUI.skin.GetStyle(separatorVerticalStyleName);
			separatorHorizontalStyle = GUI.skin.GetStyle(separatorHorizontalStyleName);
			UpdateMinimumHeaderWidth(rect, isRTL, e);
			textUpdated = true;
			maxButtonUpdated = false;
			maxButtonWidth = 50;
			maxButtonHeight = 0;
			dialogWidth = 0;
			if (!dialogMsgSet && dialogMsg != string.Empty)
			{
				dialogMsgSet = true;
				// The wrap width is the larger of the header minimum and the scaled minWidth,
				// capped at 90% of the screen. For example, header 200, minWidth 250, skin 1 and
				// an 800 px screen give 250; a skin of 3 gives 750, capped to 720.
				float wrapWidth = Mathf.Clamp(Mathf.Max(minimumHeaderWidth, minWidth * kGlobals.skinSize), 0, (float)Screen.width * 0.9f);
				if (k.data.IsRightToLeft())
				{
					dialogMsg = kConverter.TextToRTL(dialogMsg, wrapWidth, labelStyle);
				}
				else
				{
					dialogMsg = kConverter.WordWrap(dialogMsg, wrapWidth, labelStyle);
				}
			}
			// Runs on every style refresh, not only when the message is wrapped.
			dialogMsg = dialogMsg.Trim();
		}
		GUILayout.BeginArea(rect);
		GUILayout.BeginVertical();
		float contentMaxWidth;
		float contentMinWidth;
		if (dialogMsg != string.Empty)
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			labelStyle.wordWrap = true;
			GUILayout.Label(dialogMsg, labelStyle, GUILayout.MaxWidth((float)Screen.width * 0.9f));
			labelStyle.wordWrap = false;
			// Measures only on Repaint, because GUILayoutUtility.GetLastRect returns real layout
			// rectangles only after the Layout pass.
			if (!dialogSizeUpdated && e.type == EventType.Repaint)
			{
				Rect lastRect = GUILayoutUtility.GetLastRect();
				labelStyle.CalcMinMaxWidth(new GUIContent(dialogMsg), out contentMinWidth, out contentMaxWidth);
				dialogWidth = contentMinWidth;
				dialogHeight = lastRect.height;
				dialogSizeUpdated = true;
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Box(string.Empty, separatorHorizontalStyle);
		}
		GUILayout.BeginHorizontal();
		// The separator width is floored and added once for each separator drawn between buttons.
		int separatorWidth = Mathf.FloorToInt(separatorVerticalStyle.fixedWidth);
		// In right-to-left mode the order is cancel, no, yes. A separator is drawn before a button
		// only when an earlier button was drawn.
		if (k.data.IsRightToLeft())
		{
			if (!kUtils.StringEmpty(cancelButton))
			{
				if (GUILayout.Button(cancelButton, buttonStyle, GUILayout.MinHeight(maxButtonHeight)))
				{
					k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_CANCELBUTTON);
				}
				buttonStyle.CalcMinMaxWidth(new GUIContent(cancelButton), out contentMinWidth, out contentMaxWidth);
				buttonsWidth += Mathf.FloorToInt(contentMinWidth);
			}
			if (!kUtils.StringEmpty(noButton))
			{
				if (!kUtils.StringEmpty(cancelButton))
				{
					DrawSeparator();
					buttonsWidth += separatorWidth;
				}
				if (GUILayout.Button(noButton, buttonStyle, GUILayout.MinHeight(maxButtonHeight)))
				{
					k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_NOBUTTON);
				}
				buttonStyle.CalcMinMaxWidth(new GUIContent(noButton), out contentMinWidth, out contentMaxWidth);
				buttonsWidth += Mathf.FloorToInt(contentMinWidth);
			}
			if (!kUtils.StringEmpty(yesButton))
			{
				if (!kUtils.StringEmpty(cancelButton) || !kUtils.StringEmpty(noButton))
				{
					DrawSeparator();
					buttonsWidth += separatorWidth;
				}
				if (GUILayout.Button(yesButton, buttonStyle, GUILayout.MinHeight(maxButtonHeight)))
				{
					k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_YESBUTTON);
				}
				buttonStyle.CalcMinMaxWidth(new GUIContent(yesButton), out contentMinWidth, out contentMaxWidth);
				buttonsWidth += Mathf.FloorToInt(contentMinWidth);
			}
		}
		else
		{
			// Left-to-right order is yes, no, cancel, with the same separator rule.
			if (!kUtils.StringEmpty(yesButton))
			{
				if (GUILayout.Button(yesButton, buttonStyle, GUILayout.MinHeight(maxButtonHeight)))
				{
					k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_YESBUTTON);
				}
				buttonStyle.CalcMinMaxWidth(new GUIContent(yesButton), out contentMinWidth, out contentMaxWidth);
				buttonsWidth += Mathf.FloorToInt(contentMinWidth);
			}
			if (!kUtils.StringEmpty(noButton))
			{
				if (!kUtils.StringEmpty(yesButton))
				{
					DrawSeparator();
					buttonsWidth += separatorWidth;
				}
				if (GUILayout.Button(noButton, buttonStyle, GUILayout.MinHeight(maxButtonHeight)))
				{
					k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_NOBUTTON);
				}
				buttonStyle.CalcMinMaxWidth(new GUIContent(noButton), out contentMinWidth, out contentMaxWidth);
				buttonsWidth += Mathf.FloorToInt(contentMinWidth);
			}
			if (!kUtils.StringEmpty(cancelButton))
			{
				if (!kUtils.StringEmpty(yesButton) || !kUtils.StringEmpty(noButton))
				{
					DrawSeparator();
					buttonsWidth += separatorWidth;
				}
				if (GUILayout.Button(cancelButton, buttonStyle, GUILayout.MinHeight(maxButtonHeight)))
				{
					k.windowDialogManager.ProcessButtonPress(this, kConstants.WDIALOG_CANCELBUTTON);
				}
				buttonStyle.CalcMinMaxWidth(new GUIContent(cancelButton), out contentMinWidth, out contentMaxWidth);
				buttonsWidth += Mathf.FloorToInt(contentMinWidth);
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.EndArea();
		// Takes the largest candidate width. With header 180, minWidth 250 at skin 1, buttons
		// 60+2+60=122 and dialogWidth 300, the result is 300.
		newWidth = (int)Mathf.Max(minimumHeaderWidth, minWidth * kGlobals.skinSize, buttonsWidth, dialogWidth);
		// Button style height plus the label height of the message, where the message part is 0
		// when the message is empty.
		newHeight = Mathf.FloorToInt(buttonStyle.CalcHeight(new GUIContent(string.Empty), maxButtonWidth) + ((!(dialogMsg != string.Empty)) ? 0f : labelStyle.CalcHeight(new GUIContent(dialogMsg), maxButtonWidth)));
		// Resizing only on Repaint keeps the window size the same between the Layout and Repaint
		// passes of one frame.
		if (e.type == EventType.Repaint)
		{
			ResizeToContentSize(newWidth, newHeight);
		}
	}

	public override void Main()
	{
	}

	/// <summary>
	/// Draws a vertical separator at the style's fixed width, centred by flexible space above and
	/// below it.
	/// </summary>
	private void DrawSeparator()
	{
		GUILayout.BeginVertical(GUILayout.Width(separatorVerticalStyle.fixedWidth));
		GUILayout.FlexibleSpace();
		GUILayout.Box(string.Empty, separatorVerticalStyle);
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
	}
}
