/*
 * Gathers the program's service components into static fields so any code can reach one through
 * the class name, as kVirtualJoystick does with k.skinManager when it loads skin textures. Each
 * field is static, so every instance of k and of its subclasses shares it, and each stays null
 * until code assigns it at run time. Main is virtual with an empty body and does nothing unless a
 * subclass overrides it.
 */
using UnityEngine;
using System;

/// <summary>
/// AddComponentMenu lists this component under that path in the Unity editor's Add Component menu;
/// Serializable only affects instance fields, and every field k declares here is static.
/// </summary>
[AddComponentMenu("Teltatix Assets NG/Service/Static/k")]
[Serializable]
public class k : kAsset
{
	/// <summary>
	/// Unity never serializes static fields, so NonSerialized changes nothing here; assigning this
	/// slot through any instance or subclass replaces it for every reader at once.
	/// </summary>
	[NonSerialized]
	public static kAnaglyph anaglyph;
	[NonSerialized]
	public static kAnimations animations;
	[NonSerialized]
	public static kAudioListener audioListener;
	[NonSerialized]
	public static kCameraManager cameraManager;
	[NonSerialized]
	public static CameraSensorInterface cameraSensorInterface;
	[NonSerialized]
	public static kConstants constants;
	[NonSerialized]
	public static kContrast contrast;
	[NonSerialized]
	public static kContrastBar contrastBar;
	[NonSerialized]
	public static kControl control;
	[NonSerialized]
	public static kControlBar controlBar;
	[NonSerialized]
	public static kControlButtons controlButtons;
	[NonSerialized]
	public static kControlIcons controlIcons;
	[NonSerialized]
	public static kConverter converter;
	[NonSerialized]
	public static kData data;
	[NonSerialized]
	public static kDataSource dataSource;
	[NonSerialized]
	public static DbInitData dbinitData;
	[NonSerialized]
	public static kDownloadManager downloadManager;
	[NonSerialized]
	public static XMLData xmlData;
	[NonSerialized]
	public static ConfigData configData;
	[NonSerialized]
	public static LanguageData languageData;
	[NonSerialized]
	public static kDragDrop dragDrop;
	[NonSerialized]
	public static kDrawTool drawTool;
	[NonSerialized]
	public static kEvents events;
	[NonSerialized]
	public static kExecuteInEditMode executeInEditMode;
	[NonSerialized]
	public static kExportPage exportPage;
	[NonSerialized]
	public static kExternal external;
	[NonSerialized]
	public static kFps fps;
	[NonSerialized]
	public static kFpsClickArrow fpsClickArrow;
	/// <summary>
	/// kVirtualJoystick reads skinSize as a static of the kGlobals type itself, not through this
	/// slot, so leaving globals null does not stop that scaling.
	/// </summary>
	[NonSerialized]
	public static kGlobals globals;
	[NonSerialized]
	public static kGUIManager guiManager;
	[NonSerialized]
	public static JsonDataConverter jsonDataConverter;
	[NonSerialized]
	public static kHacks hacks;
	[NonSerialized]
	public static kHelpPage helpPage;
	[NonSerialized]
	public static kHTML html;
	[NonSerialized]
	public static kImageDrop imageDrop;
	[NonSerialized]
	public static kInfos infos;
	[NonSerialized]
	public static kInfoPage infoPage;
	[NonSerialized]
	public static kInput input;
	[NonSerialized]
	public static kJson json;
	[NonSerialized]
	public static LanguageElementConnections languageElementConnections;
	[NonSerialized]
	public static kLinks links;
	[NonSerialized]
	public static kLoader loader;
	[NonSerialized]
	public static kLog log;
	[NonSerialized]
	public static kLogMessages logMessages;
	[NonSerialized]
	public static kLogProjectData logProjectData;
	[NonSerialized]
	public static kLogUsers logUsers;
	[NonSerialized]
	public static kMenuButton menuButton;
	[NonSerialized]
	public static kMenuButtonBar menuButtonBar;
	[NonSerialized]
	public static TelriLiaJsonInspector telriLiaJsonInspector;
	[NonSerialized]
	public static GalvoDexSceneAccessManager galvoDexSceneAccessManager;
	[NonSerialized]
	public static kObjects objects;
	[NonSerialized]
	public static kPageManager pageManager;
	[NonSerialized]
	public static kPerformance performance;
	[NonSerialized]
	public static kPlatform platform;
	[NonSerialized]
	public static kPopupMenu popupMenu;
	[NonSerialized]
	public static kRelatedPage relatedPage;
	[NonSerialized]
	public static kRender render;
	[NonSerialized]
	public static kScenes scenes;
	[NonSerialized]
	public static kScreen screen;
	[NonSerialized]
	public static kScreenshotTool screenshotTool;
	/// <summary>
	/// self and service share the type kService but are two independent slots; assigning one leaves
	/// the other unchanged, and code reading one sees nothing set on the other.
	/// </summary>
	[NonSerialized]
	public static kService self;
	[NonSerialized]
	public static ServiceData serviceData;
	[NonSerialized]
	public static kSettingsPage settingsPage;
	[NonSerialized]
	public static kService service;
	[NonSerialized]
	public static kSiteLock siteLock;
	[NonSerialized]
	public static kSkinManager skinManager;
	[NonSerialized]
	public static kSounds sounds;
	[NonSerialized]
	public static kSubmenu submenu;
	[NonSerialized]
	public static kSystemInfo systemInfo;
	[NonSerialized]
	public static kTemporary temporary;
	[NonSerialized]
	public static kTextToSpeech textToSpeech;
	[NonSerialized]
	public static kTestMode testMode;
	[NonSerialized]
	public static kTextGame textGame;
	[NonSerialized]
	public static kTextGameWindow textGameWindow;
	[NonSerialized]
	public static kTextHint textHint;
	[NonSerialized]
	public static kTextManager textManager;
	[NonSerialized]
	public static kThumbnail thumbnail;
	[NonSerialized]
	public static kToolBar toolBar;
	[NonSerialized]
	public static kToolButtons toolButtons;
	[NonSerialized]
	public static kUtils utils;
	[NonSerialized]
	public static kVersionInfo versionInfo;
	/// <summary>
	/// A slot holds a single reference, so only one kVirtualJoystick can be reached through it at a
	/// time.
	/// </summary>
	[NonSerialized]
	public static kVirtualJoystick virtualJoystick;
	[NonSerialized]
	public static kVR vr;
	[NonSerialized]
	public static kWatermark watermark;
	[NonSerialized]
	public static kWindowDialogManager windowDialogManager;
	[NonSerialized]
	public static kWindowManager windowManager;
	[NonSerialized]
	public static kXML xml;
	[NonSerialized]
	public static kZoom zoom;
	/// <summary>
	/// zoomBar is the last slot; no code in this class reads or writes any of these fields itself.
	/// </summary>
	[NonSerialized]
	public static kZoomBar zoomBar;
	
	/*
	 * 	Main function
	 */
	
	public virtual void Main()
	{
		
	}
}
