/*
 * Holds one control-bar entry (a button, image or separator) built from a JSON object, with its
 * icons, thumbnail, popup children and layout flags. JsonToObject parses the fields, snapshots
 * type, style and visibility into the orig fields, loads textures, and recursively builds popup
 * children that link back through parent. UpdateType and UpdateStyle later override from newer
 * JSON or revert to those snapshots. SetText, SetVisible and SetState change what is displayed and
 * reset rect to kConstants.NULLRECT. The string/enum converters map JSON strings to enums and
 * back, and CalcButtonFixed measures the text and icons against skin styles to set isFixed.
 */
using LitJson;
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using BralaVel;

[Serializable()]
public class ControlButtonStruct {
	//AUTOVARS---START
	[NonSerialized]
	public string id = string.Empty;
	[NonSerialized]
	public string text = kConstants.STRING_TRIPLE_DOTS;
	[NonSerialized]
	public string rawText = kConstants.STRING_TRIPLE_DOTS;
	[NonSerialized]
	public ControlButtonType type = ControlButtonType.None;
	[NonSerialized]
	public ControlButtonStyle style = ControlButtonStyle.None;
	[NonSerialized]
	public ControlButtonImageStyle imageStyle = ControlButtonImageStyle.None;
	[NonSerialized]
	public ControlSeparatorStyle separatorStyle = ControlSeparatorStyle.None;
	[NonSerialized]
	public int order = 0;
	[NonSerialized]
	public bool toggle = false;
	[NonSerialized]
	public bool visible = false;
	[NonSerialized]
	public bool state = false;
	[NonSerialized]
	public string infoId = string.Empty;
	[NonSerialized]
	public ControlButtonStruct parent = null;
	[NonSerialized]
	public ControlButtonStruct[] popupButtons = new ControlButtonStruct[0];
	[NonSerialized]
	public bool isPopupButton = false;
	[NonSerialized]
	public bool isFixed = false;
	[NonSerialized]
	public bool hasIcon = false;
	[NonSerialized]
	public bool hasPopupButtons = false;
	[NonSerialized]
	public UnityEngine.Texture2D iconDisabled = null;
	[NonSerialized]
	public UnityEngine.Texture2D iconEnabled = null;
	[NonSerialized]
	public UnityEngine.Texture2D iconExpand = null;
	[NonSerialized]
	public UnityEngine.Texture2D iconCollapse = null;
	[NonSerialized]
	public UnityEngine.Texture2D thumbnail = null;
	[NonSerialized]
	public UnityEngine.Rect rect = kConstants.NULLRECT;
	[NonSerialized]
	public bool expandable = false;
	[NonSerialized]
	public bool expanded = false;
	[NonSerialized]
	public string serviceLangId = string.Empty;
	//AUTOVARS---END

	private ControlButtonType origType = ControlButtonType.None;
	/// <summary>
	/// Snapshots taken in JsonToObject; UpdateType and UpdateStyle fall back to them when newer
	/// JSON lacks the key.
	/// </summary>
	private ControlButtonStyle origStyle = ControlButtonStyle.None;
	private ControlButtonImageStyle origImageStyle = ControlButtonImageStyle.None;
	public ControlSeparatorStyle origSeparatorStyle = ControlSeparatorStyle.None;
	private bool origVisible = true;
	/// <summary>
	/// Types IsButton accepts; Separator and None are left out, so SetText and SetState ignore
	/// those entries.
	/// </summary>
	private ControlButtonType[] buttonTypes = {ControlButtonType.Button, ControlButtonType.ButtonFixed, ControlButtonType.ButtonStretched, ControlButtonType.Image};

	[NonSerialized]
	public bool forceHidden = false;

	//No-arg constructor
	public ControlButtonStruct() { }

  //Constructor
  public ControlButtonStruct(string _id, string _text, ControlButtonType _type, ControlButtonStyle _style, ControlSeparatorStyle _separatorStyle, int _order, bool _toggle, bool _visible, bool _state, string _infoId) {}

	//Json to ControlButton object
	virtual public void JsonToObject(string _id, JsonData jsonData) {
		// A null jsonData leaves every field unchanged.
		if (jsonData != null) {
			// Any exception reading "type", "style", "order", "visible" or "toggle" is caught
			// below and logged; fields assigned before the failing read keep their new values and
			// origVisible is not updated.
			try {
				id = _id;
				type = ButtonTypeToEnum(kJson.JsonToString(jsonData["type"]));
				origType = type;
				if (type == ControlButtonType.Separator) {
					// Separators read "style" as a separator style only; all other types parse the
					// same "style" string twice below, once as an image style and once as a button
					// style, and a string matching neither list leaves that field None.
					separatorStyle = SeparatorStyleToEnum(kJson.JsonToString(jsonData["style"]));
					origSeparatorStyle = separatorStyle;
					order = kJson.JsonToInt(jsonData["order"]);
					visible = kJson.JsonToBoolean(jsonData["visible"]);
				} else {
					imageStyle = ButtonImageStyleToEnum(kJson.JsonToString(jsonData["style"]));
					style = ButtonStyleToEnum(kJson.JsonToString(jsonData["style"]));
					origStyle = style;
					origImageStyle = imageStyle;
					// Because of the short-circuit, a Related-style entry is always a toggle and
					// its "toggle" key is never read, so it may be absent.
					toggle = (style == ControlButtonStyle.Related) || kJson.JsonToBoolean(jsonData["toggle"]);
					order = kJson.JsonToInt(jsonData["order"]);
					visible = kJson.JsonToBoolean(jsonData["visible"]);
					//NOTE: infoId may not be present data but is not required
					try {
						infoId = kJson.JsonToString(jsonData["infoId"]);
					} catch(Exception _err) {
						//Do nothing
					}
					// Optional keys are only read when present, so missing ones keep their
					// defaults instead of raising.
					if(kJson.JsonContainsKey(jsonData, "expandable")) expandable = kJson.JsonToBoolean(jsonData["expandable"]);
					if(kJson.JsonContainsKey(jsonData, "serviceLangId")) serviceLangId = kJson.JsonToString(jsonData["serviceLangId"]);
					// Must run after id, type, style and expandable are set, since LoadIcons
					// builds its resource paths and choices from them.
					LoadIcons();
					LoadThumbnail();
					//Child popup button objects
					if(kJson.JsonContainsKey(jsonData, "popupButtons")) {
						// Each child is parsed recursively with its own key, so children may carry
						// popups of their own; isPopupButton and parent are only set after the
						// child's parse returns.
						foreach(KeyValuePair<string, JsonData> popupButtonJsonData in jsonData["popupButtons"]) {
							ControlButtonStruct popupButtonObj = new ControlButtonStruct();
							popupButtonObj.JsonToObject(popupButtonJsonData.Key, popupButtonJsonData.Value);
							popupButtonObj.isPopupButton = true;
							popupButtonObj.parent = this;
							popupButtons = (ControlButtonStruct[]) RuntimeServices.AddArrays(typeof(ControlButtonStruct), popupButtons, new ControlButtonStruct[] {popupButtonObj});
						}
						// An empty "popupButtons" object leaves hasPopupButtons false.
						if(popupButtons.Length > 0) hasPopupButtons = true;
					}
				}
				// Reached only when the whole parse succeeded.
				origVisible = visible;
			} catch(Exception _err) {
				Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT);
			}
		}
	}

	/// <summary>
	/// Only entries of the types in buttonTypes, Image included, accept text; separators ignore the
	/// call.
	/// </summary>
	virtual public void SetText(string _text) {
		if(IsButton()) {
			rawText = _text;
			if(k.data.IsRightToLeft()) _text = kConverter.TextToRTL(_text, this);
			text = _text;
			// Runs after text is assigned, because CalcButtonFixed measures the converted text.
			CalcButtonFixed();
			ResetRect();
			// Image entries are exempt, so an image with placeholder text stays visible; other
			// buttons are marked forceHidden and hidden.
			if(kUtils.StringsEqual(_text, kConstants.STRING_TRIPLE_DOTS) && type != ControlButtonType.Image) {
				forceHidden = true;
				SetVisible(false);
			}
		}
	}

	virtual public void SetVisible(bool _visible) {
		// A Button whose text is still the placeholder stays hidden even on SetVisible(true);
		// separators and images always take the argument.
		if(type != ControlButtonType.Separator && type != ControlButtonType.Image && kUtils.StringsEqual(text, kConstants.STRING_TRIPLE_DOTS)) visible = false;
		else visible = _visible;
		ResetRect();
	}

	/// <summary>
	/// state later selects the enabled or disabled icon width in CalcButtonFixed; this method does
	/// not recompute isFixed.
	/// </summary>
	virtual public void SetState(bool _state) {
		if(IsButton()) {
			state = _state;
			ResetRect();
		}
	}

	virtual public void ResetRect() {
		rect = kConstants.NULLRECT;
	}

	virtual public void ReloadIcons() {
		LoadIcons();
	}

	/// <summary>
	/// True for Button, ButtonFixed, ButtonStretched and Image.
	/// </summary>
	virtual public bool IsButton() {
		return Array.IndexOf(buttonTypes, type) > -1;
	}

	/// <summary>
	/// Linear scan; an empty array gives false.
	/// </summary>
	virtual public bool IsButtonTypeInArray(ControlButtonType controlButtonType, ControlButtonType[] array) {
		int i;
		for(i = 0; i < array.Length; i++) if(controlButtonType == array[i]) return true;
		return false;
	}

	virtual public bool IsSeparator() {
		return type == ControlButtonType.Separator;
	}

	virtual public void UpdateType(JsonData jsonData) {
		// A present key overrides type, an absent one restores origType; icons and isFixed are not
		// recomputed here.
		if(kJson.JsonContainsKey(jsonData, "type")) type = ButtonTypeToEnum(kJson.JsonToString(jsonData["type"]));
		else type = origType;
	}

	virtual public void UpdateStyle(JsonData jsonData) {
		if(kJson.JsonContainsKey(jsonData, "style")) {
			// An empty "style" string keeps the current style, yet imageStyle is still re-parsed
			// from it and becomes None unless it matches an image style.
			if(kJson.JsonToString(jsonData["style"]) != string.Empty) style = ButtonStyleToEnum(kJson.JsonToString(jsonData["style"]));
			imageStyle = ButtonImageStyleToEnum(kJson.JsonToString(jsonData["style"]));
		} else {
			style = origStyle;
			imageStyle = origImageStyle;
		}
		// Runs in every branch, so icons follow the style just chosen.
		ReloadIcons();
	}

	virtual public void UpdateVisible(JsonData jsonData, string id) {
		// When "visible" is absent nothing changes, forceHidden included.
		if(kJson.JsonContainsKey(jsonData, "visible")) {
			forceHidden = false;
			// QuizGame buttons stay hidden while k.control.IsQuizAvailable() is false or
			// k.siteLock.hijacked is set, and OtherGame buttons while hijacked is set, whatever
			// the JSON says. Unlike SetVisible, visible is assigned directly, so neither the
			// placeholder-text rule nor ResetRect runs here.
			if((style == ControlButtonStyle.QuizGame && (!k.control.IsQuizAvailable() || k.siteLock.hijacked)) || (style == ControlButtonStyle.OtherGame && k.siteLock.hijacked)) visible = false;
			else visible = kJson.JsonToBoolean(jsonData["visible"]);
		}
	}

	virtual public ControlButtonType ButtonTypeToEnum(string typeString) {
		ControlButtonType type = ControlButtonType.None;
		// Matching ignores surrounding spaces and letter case.
		string typeStringProcessed = typeString.Trim().ToLower();
		if(typeStringProcessed == kConstants.CB_TYPE_BUTTON) type = ControlButtonType.Button;
		else if(typeStringProcessed == kConstants.CB_TYPE_BUTTON_FIXED) type = ControlButtonType.ButtonFixed;
		else if(typeStringProcessed == kConstants.CB_TYPE_BUTTON_STRETCHED) type = ControlButtonType.ButtonStretched;
		else if(typeStringProcessed == kConstants.CB_TYPE_SEPARATOR) type = ControlButtonType.Separator;
		else if(typeStringProcessed == kConstants.CB_TYPE_IMAGE) type = ControlButtonType.Image;
		else type = ControlButtonType.Button;
		return type;
	}

	virtual public string ButtonTypeToString(ControlButtonType typeEnum) {
		string returnString = string.Empty;
		switch(typeEnum) {
			case ControlButtonType.Button:
				returnString = kConstants.CB_TYPE_BUTTON;
				break;
			case ControlButtonType.ButtonFixed:
				returnString = kConstants.CB_TYPE_BUTTON_FIXED;
				break;
			case ControlButtonType.ButtonStretched:
				returnString = kConstants.CB_TYPE_BUTTON_STRETCHED;
				break;
			case ControlButtonType.Separator:
				returnString = kConstants.CB_TYPE_SEPARATOR;
				break;
			case ControlButtonType.Image:
				returnString = kConstants.CB_TYPE_IMAGE;
				break;
			default:
				// None maps to the button string, so None does not survive a round trip and comes
				// back as Button.
				returnString = kConstants.CB_TYPE_BUTTON;
				break;
		}
		return returnString;
	}

	virtual public ControlButtonStyle ButtonStyleToEnum(string styleString) {
		ControlButtonStyle style = ControlButtonStyle.None;
		string styleStringProcessed = styleString.Trim().ToLower();
		if(styleStringProcessed == kConstants.CB_STYLE_NARRANIM) style = ControlButtonStyle.NarrAnim;
		else if(styleStringProcessed == kConstants.CB_STYLE_NARRATION) style = ControlButtonStyle.Narration;
		else if(styleStringProcessed == kConstants.CB_STYLE_ANIMATION) style = ControlButtonStyle.Animation;
		else if(styleStringProcessed == kConstants.CB_STYLE_QUIZGAME) style = ControlButtonStyle.QuizGame;
		else if(styleStringProcessed == kConstants.CB_STYLE_OTHERGAME) style = ControlButtonStyle.OtherGame;
		else if(styleStringProcessed == kConstants.CB_STYLE_TIMELINE) style = ControlButtonStyle.Timeline;
		else if(styleStringProcessed == kConstants.CB_STYLE_WALKING) style = ControlButtonStyle.Walking;
		else if(styleStringProcessed == kConstants.CB_STYLE_GLOBE) style = ControlButtonStyle.Globe;
		else if(styleStringProcessed == kConstants.CB_STYLE_RELATED) style = ControlButtonStyle.Related;
		else if(styleStringProcessed == kConstants.CB_STYLE_CUSTOM) style = ControlButtonStyle.Custom;
		// Unlike types, unknown style strings stay None, and LoadIcons then loads no icons for a
		// non-image entry.
		return style;
	}

	virtual public string ButtonStyleToString(ControlButtonStyle styleEnum) {
		string returnString = string.Empty;
		switch(styleEnum) {
			case ControlButtonStyle.NarrAnim:
				returnString = kConstants.CB_STYLE_NARRANIM;
				break;
			case ControlButtonStyle.Narration:
				returnString = kConstants.CB_STYLE_NARRATION;
				break;
			case ControlButtonStyle.Animation:
				returnString = kConstants.CB_STYLE_ANIMATION;
				break;
			case ControlButtonStyle.QuizGame:
				returnString = kConstants.CB_STYLE_QUIZGAME;
				break;
			case ControlButtonStyle.OtherGame:
				returnString = kConstants.CB_STYLE_OTHERGAME;
				break;
			case ControlButtonStyle.Timeline:
				returnString = kConstants.CB_STYLE_TIMELINE;
				break;
			case ControlButtonStyle.Walking:
				returnString = kConstants.CB_STYLE_WALKING;
				break;
			case ControlButtonStyle.Globe:
				returnString = kConstants.CB_STYLE_GLOBE;
				break;
			case ControlButtonStyle.Related:
				returnString = kConstants.CB_STYLE_RELATED;
				break;
			case ControlButtonStyle.Custom:
				returnString = kConstants.CB_STYLE_CUSTOM;
				break;
		}
		// None yields an empty string.
		return returnString;
	}

	virtual public ControlButtonImageStyle ButtonImageStyleToEnum(string styleString) {
		ControlButtonImageStyle style = ControlButtonImageStyle.None;
		string styleStringProcessed = styleString.Trim().ToLower();
		if(styleStringProcessed == kConstants.CB_IMAGE_STYLE_NORMAL) style = ControlButtonImageStyle.Normal;
		else if(styleStringProcessed == kConstants.CB_IMAGE_STYLE_SEPARATED) style = ControlButtonImageStyle.Separated;
		// Only the two image-style constants are recognised; anything else gives None.
		return style;
	}

	virtual public string ButtonImageStyleToString(ControlButtonImageStyle styleEnum) {
		string returnString = string.Empty;
		switch(styleEnum) {
			case ControlButtonImageStyle.Normal:
				returnString = kConstants.CB_IMAGE_STYLE_NORMAL;
				break;
			case ControlButtonImageStyle.Separated:
				returnString = kConstants.CB_IMAGE_STYLE_SEPARATED;
				break;
		}
		return returnString;
	}

	virtual public ControlSeparatorStyle SeparatorStyleToEnum(string styleString) {
		ControlSeparatorStyle style = ControlSeparatorStyle.None;
		string styleStringProcessed = styleString.Trim().ToLower();
		if(styleStringProcessed == kConstants.CB_SEPARATOR_STYLE_SPACE) style = ControlSeparatorStyle.Space;
		else if(styleStringProcessed == kConstants.CB_SEPARATOR_STYLE_LINE) style = ControlSeparatorStyle.Line;
		else style = ControlSeparatorStyle.Space;
		return style;
	}

	virtual public string SeparatorStyleToString(ControlSeparatorStyle styleEnum) {
		string returnString = string.Empty;
		switch(styleEnum) {
			case ControlSeparatorStyle.Space:
				returnString = kConstants.CB_SEPARATOR_STYLE_SPACE;
				break;
			case ControlSeparatorStyle.Line:
				returnString = kConstants.CB_SEPARATOR_STYLE_LINE;
				break;
			default:
				returnString = kConstants.CB_SEPARATOR_STYLE_SPACE;
				break;
		}
		return returnString;
	}

	//Core

	void LoadIcons() {
		string path = string.Empty;
		SkinStruct skin = kSkinManager.skin;
		if(type != ControlButtonType.Image) {
			// With style None no icons are loaded, and existing icons and hasIcon are left as they
			// were.
			if(style != ControlButtonStyle.None) {
				try {
					// Custom icons come from Resources by id; other styles use the enum name, so
					// Narration builds a path ending in the prefix, a space and Narration.
					if(style == ControlButtonStyle.Custom) {
						path = kConstants.SKIN_GUI_CONTROL_BUTTON_ICONS + "/" + kConstants.CB_IMAGE_PREFIX + " " + id;
						iconDisabled = (UnityEngine.Texture2D) UnityEngine.Resources.Load(path + " " + kConstants.DISABLED, typeof(UnityEngine.Texture2D));
						iconEnabled = (UnityEngine.Texture2D) UnityEngine.Resources.Load(path + " " + kConstants.ENABLED, typeof(UnityEngine.Texture2D));
					} else if(kService.skinManager.developmentSkin) {
						path = kConstants.SKIN_GUI_CONTROL_BUTTON_ICONS + "/" + kService.skinManager.developmentSkinPrefix + kConstants.CB_IMAGE_PREFIX + " " + style.ToString();
						iconDisabled = (UnityEngine.Texture2D) UnityEngine.Resources.Load(path + " " + kConstants.DISABLED, typeof(UnityEngine.Texture2D));
						iconEnabled = (UnityEngine.Texture2D) UnityEngine.Resources.Load(path + " " + kConstants.ENABLED, typeof(UnityEngine.Texture2D));
					} else {
						path = skin.prefix + kConstants.CB_IMAGE_PREFIX + " " + style.ToString();
						iconDisabled = k.skinManager.LoadAsset(path + " " + kConstants.DISABLED, typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
						iconEnabled = k.skinManager.LoadAsset(path + " " + kConstants.ENABLED, typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
					}
				} catch(Exception _err) {}
				hasIcon = iconDisabled != null && iconEnabled != null;
			}
			// CalcButtonFixed reads iconExpand or iconCollapse when expandable, so both are loaded
			// here for such entries.
			if(expandable) {
				iconExpand = k.skinManager.LoadTextureFromSkin("GUI Text Game Window Button Compact");
				iconCollapse = k.skinManager.LoadTextureFromSkin("GUI Text Game Window Button Full");
			}
		} else {
			try {
				path = kConstants.SKIN_GUI_CONTROL_BUTTON_IMAGES + "/" + kConstants.CB_ICON_PREFIX + " " + id;
				// Image entries first try a folder named after the current skin base id and size,
				// then fall back to the generic path; the negation relies on a missing Unity
				// texture testing false.
				iconDisabled = (UnityEngine.Texture2D) UnityEngine.Resources.Load(kConstants.SKIN_GUI_CONTROL_BUTTON_IMAGES + "/" + k.skinManager.GetCurrentSkinBaseId() + k.skinManager.GetCurrentSkinSize() + "/" + kConstants.CB_ICON_PREFIX + " " + id + " " + kConstants.DISABLED, typeof(UnityEngine.Texture2D));
				if(!iconDisabled) iconDisabled = (UnityEngine.Texture2D) UnityEngine.Resources.Load(path + " " + kConstants.DISABLED, typeof(UnityEngine.Texture2D));
				iconEnabled = (UnityEngine.Texture2D) UnityEngine.Resources.Load(kConstants.SKIN_GUI_CONTROL_BUTTON_IMAGES + "/" + k.skinManager.GetCurrentSkinBaseId() + k.skinManager.GetCurrentSkinSize() + "/" + kConstants.CB_ICON_PREFIX + " " + id + " " + kConstants.ENABLED, typeof(UnityEngine.Texture2D));
				if(!iconEnabled) iconEnabled = (UnityEngine.Texture2D) UnityEngine.Resources.Load(path + " " + kConstants.ENABLED, typeof(UnityEngine.Texture2D));
			} catch(Exception _err) {
				Debug.Log(_err);
			}
			hasIcon = iconDisabled != null && iconEnabled != null;
		}
	}

	virtual public void LoadThumbnail() {
		// An empty id skips loading and leaves thumbnail as it was.
		if(!kUtils.StringEmpty(id)) {
			try {
				// In a bundle scene the thumbnail comes from the first ThumbnailImageData object
				// found; if none exists the call throws and the catch below sets thumbnail to
				// null.
				if(k.dataSource.IsBundleScene()) thumbnail = ((ThumbnailImageData) UnityEngine.Object.FindObjectOfType(typeof(ThumbnailImageData))).GetThumbnailById(id);
				else thumbnail = (UnityEngine.Texture2D) UnityEngine.Resources.Load(kConstants.SKIN_GUI_CONTROL_BUTTON_THUMBNAILS + "/" + kConstants.THUMBNAIL_PREFIX + " " + id, typeof(UnityEngine.Texture2D));
				// The requested size is the thumbnail constant times kGlobals.skinSize, floored; a
				// width constant of 100 with skinSize 1.5 requests 150.
				if(thumbnail) k.screen.AsyncScaleThumbnail(this, UnityEngine.Mathf.FloorToInt(kConstants.THUMBNAIL_WIDTH * kGlobals.skinSize), UnityEngine.Mathf.FloorToInt(kConstants.THUMBNAIL_HEIGHT * kGlobals.skinSize));
			} catch(Exception _err) {
				thumbnail = null;
			}
		}
	}
	
	/// <summary>
	/// ButtonFixed is always fixed and Image and ButtonStretched never are; other types are
	/// measured, and without a current GUI skin isFixed is left unchanged.
	/// </summary>
	void CalcButtonFixed() {
		switch(type) {
			case ControlButtonType.ButtonFixed:
				isFixed = true;
				break;
			case ControlButtonType.Image:
			case ControlButtonType.ButtonStretched:
				isFixed = false;
				break;
			default:
				UnityEngine.GUISkin guiSkin = k.skinManager.GetCurrentGUISkin();
				if(guiSkin) {
					UnityEngine.GUIStyle buttonStyle = guiSkin.GetStyle("Control Button Fixed Disabled");
					UnityEngine.GUIStyle labelStyle = guiSkin.GetStyle("Control Button Label");
					UnityEngine.GUIStyle iconStyle = guiSkin.GetStyle("Control Button Icon");
					UnityEngine.GUIStyle expandIconStyle = guiSkin.GetStyle("Control Button Expand Icon");
					// labelStyle belongs to the skin, so its font size is saved here and restored
					// after measuring to keep the enlargement from lingering in it.
					int originalFontSize = labelStyle.fontSize;
					//Bump up the label font size
					if(kData.language.id == kConstants.LANGUAGE_JA || kData.language.id == kConstants.LANGUAGE_ZH || kData.language.id == kConstants.LANGUAGE_KO) {
						// Japanese, Chinese and Korean labels are measured with the size passed
						// through kUtils.IncreaseByPercent with 20 and rounded, in normal font
						// style.
						labelStyle.fontSize = UnityEngine.Mathf.RoundToInt(kUtils.IncreaseByPercent(labelStyle.fontSize, 20));
						labelStyle.fontStyle = UnityEngine.FontStyle.Normal;
					}

					//Start with fixed width
					int width = buttonStyle.padding.left + buttonStyle.padding.right;
					//Plus the size of the text
					width += UnityEngine.Mathf.FloorToInt(labelStyle.margin.left + labelStyle.margin.right + labelStyle.CalcSize(new UnityEngine.GUIContent(text)).x);
					//Plus the size of the icon
					if(hasIcon) {
						width += iconStyle.margin.left + iconStyle.margin.right;
						// hasIcon guarantees both icons exist; the pressed state measures the
						// enabled icon.
						width += state ? iconEnabled.width : iconDisabled.width;
					}
					//Plus the size of the expand icon
					if(expandable) {
						// An expanded entry measures the collapse icon, a collapsed one the expand
						// icon.
						width += expanded ? iconCollapse.width : iconExpand.width;
						width += expandIconStyle.padding.horizontal;
						width += expandIconStyle.margin.horizontal;
					}

					// Fixed when the total fits within fixedWidth; for example padding 10+10,
					// label margins 4+4 and text 80 give 108, and an icon with margins 2+2 and
					// width 24 brings it to 136, so a fixedWidth of 120 makes the button not
					// fixed.
					isFixed = width > buttonStyle.fixedWidth ? false : true;

					//Reset the label font size
					labelStyle.fontSize = originalFontSize;
				}
				break;
		}
	}
}
