/*
 * Gathers the string keys, resource paths, JSON values, sizes and limits that the other scripts
 * share into one class. The const members are compiled into the code that reads them. The Rect and
 * the arrays are static readonly, because C# allows no const of those types.
 */
using UnityEngine;

/// <summary>The names, file names, resource paths, sizes and limits that the scripts share.</summary>
[System.Serializable]
public class kConstants : kAsset
{
	// strings and text
	public const string NEWLINE = "\n";
	public const string STRING_TRIPLE_DOTS = "...";
	public const string ENABLED = "enabled";
	public const string DISABLED = "disabled";
	/// <summary>
	/// All four values are zero, giving a rect with no position and no area.
	/// </summary>
	public static readonly Rect NULLRECT = new Rect(0, 0, 0, 0);
	/// <summary>
	/// Ten entries, so valid indices run from 0 to 9; index 2 gives C.
	/// </summary>
	public static readonly string[] QUIZ_ABC_LETTERS = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J" };
	/// <summary>
	/// ISO 639-1 codes for Japanese, Chinese and Korean.
	/// </summary>
	public const string LANGUAGE_JA = "ja";
	public const string LANGUAGE_ZH = "zh";
	public const string LANGUAGE_KO = "ko";

	// XML parsing
	public const string XML_TAG_START = "<";
	public const string XML_TAG_END = ">";
	public const char XML_SLASH = '/';
	public const string XML_SPACE = " ";
	/// <summary>
	/// Joined as name, XML_BEGIN_QUOTE, value and XML_QUOTE, these pieces spell an attribute such
	/// as lang="ja".
	/// </summary>
	public const string XML_BEGIN_QUOTE = "=\"";
	public const string XML_QUOTE = "\"";

	// HTML: block-closing tags put each block on its own line; inline tags become [x] while other tags
	// are stripped; digits and signs in sub/sup tags become sub/superscript characters (same order).
	public static readonly string[] HTML_CLOSING_TAGS = { "</p>", "</h1>", "</h2>", "</h3>", "</h4>", "</div>", "</li>" };
	/// <summary>
	/// HTML_TAGS and HTML_UNITY_TAGS are parallel arrays of eight, where entry i of one pairs with
	/// entry i of the other: &lt;strong&gt; at index 4 becomes [b] and &lt;em&gt; at index 6
	/// becomes [i]. Both arrays must keep the same length and order.
	/// </summary>
	public static readonly string[] HTML_TAGS = { "<b>", "</b>", "<i>", "</i>", "<strong>", "</strong>", "<em>", "</em>" };
	public static readonly string[] HTML_UNITY_TAGS = { "[b]", "[/b]", "[i]", "[/i]", "[b]", "[/b]", "[i]", "[/i]" };
	/// <summary>
	/// All three strings hold twelve characters matched by position: the digit 3 sits at index 3
	/// here and so picks index 3 of HTML_SUBS or HTML_SUPS, while + and - sit at indices 10 and 11.
	/// </summary>
	public const string HTML_CHARS = "0123456789+-";
	public const string HTML_SUBS = "\u2080\u2081\u2082\u2083\u2084\u2085\u2086\u2087\u2088\u2089\u208A\u208B";
	public const string HTML_SUPS = "\u2070\u00B9\u00B2\u00B3\u2074\u2075\u2076\u2077\u2078\u2079\u207A\u207B";

	// data and protocols
	public const string FILENAME_DBINIT = "dbinit";
	public const string JSON_SETTINGS = "settings";
	public const string JSON_SETTINGS_MENU_CONTENT_DIRECTORIES = "menuContentDirectories";
	/// <summary>
	/// Both template values are paths with no file extension.
	/// </summary>
	public const string JSONDATACONVERTER_PASSED_TELRILIAJSON_TEMPLATE = "Data/passedJsonTemplate";
	public const string JSONDATACONVERTER_PASSED_TELRILIAJSON_SERVICE_TEMPLATE = "Data/passedJsonServiceTemplate";
	/// <summary>
	/// Each protocol prefix ends with its double slash, so a host or path follows it directly.
	/// </summary>
	public const string PROTOCOL_HTTP = "http://";
	public const string PROTOCOL_HTTPS = "https://";
	public const string PROTOCOL_FILE = "file://";
	/// <summary>
	/// These strings are PlayerPrefs keys, and a value saved under a key is read back only with
	/// that same key, so renaming a key leaves the values stored under the old name unreadable.
	/// </summary>
	public const string PLAYERPREFS_BASE_URL = "baseUrl";
	public const string PLAYERPREFS_AUTH_BASE_URL = "authBaseUrl";
	public const string PLAYERPREFS_LAST_TELRILIA_SESSION_ID = "lastSessionId";
	public const string PLAYERPREFS_PROXY_SERVER = "proxyServer";
	public const string PLAYERPREFS_PROXY_USERNAME = "proxyUsername";
	public const string PLAYERPREFS_PROXY_PASSWORD = "proxyPassword";

	// bundles and the render player
	public const string BUNDLE_SUB_DIR = "/Bundles";
	public const string BUNDLE_DIRECTORY_ANDROID = "/Android";
	public const string BUNDLE_EXT_ANDROID = ".unity3d";
	public const string BUNDLE_MAINBUNDE = "_main";
	public const string BUNDLE_MAINBUNDE_DIR = "/Main";
	public const string BUNDLE_LANGTEXT = "_langtext";
	public const string BUNDLE_LANGTEXT_DIR = "/LangText";
	public const string BUNDLE_LANGNARRS = "_langnarr_";
	public const string BUNDLE_LANGNARRS_DIR = "/LangNarr";
	public const string BUNDLE_PROJECTASSET = "_asset";
	public const string BUNDLE_PROJECTASSETS_DIR = "/Assets";
	public const string RENDERPLAYER_UNIQUE_NAME = "RenderPlayer";
	public const string RENDERPLAYER_VERSION_ID = "rpv";
	public const string RENDERPLAYER_ERROR_ID_ACCESS_TIMED_OUT = "errorAccessTimedOut";
	public const string GALVODEX_INIT_M3D_APP_URL = "/m3d/app/init";

	// skin resources
	public const string SKIN_TESTMODE = "Skins/TestMode";
	public const string SKIN_GUI_MISC = "Skins/GUI/Misc";
	public const string SKIN_GUI_CONTROL_BUTTON_ICONS = "Skins/GUI/ControlButtonIcons";
	public const string SKIN_GUI_CONTROL_BUTTON_IMAGES = "Skins/GUI/ControlButtonImages";
	public const string SKIN_GUI_CONTROL_BUTTON_THUMBNAILS = "Skins/GUI/ControlButtonThumbnails";
	public const string SKIN_TEXTURES_JOYSTICK = "Skins/Textures/Joystick";
	public const string CB_ICON_PREFIX = "icon";
	public const string CB_IMAGE_PREFIX = "image";
	public const string THUMBNAIL_PREFIX = "thumbnail";
	public const int THUMBNAIL_WIDTH = 110;
	public const int THUMBNAIL_HEIGHT = 80;
	/// <summary>
	/// BUTTON_TEXTURE_NEXT and QUIZ_BUTTON_TEXTURE_NEXT hold the same value, next, under separate
	/// names.
	/// </summary>
	public const string BUTTON_TEXTURE_NEXT = "next";
	public const string QUIZ_BUTTON_TEXTURE_PREFIX = "quiz";
	public const string QUIZ_BUTTON_TEXTURE_CORRECT = "correct";
	public const string QUIZ_BUTTON_TEXTURE_WRONG = "wrong";
	public const string QUIZ_BUTTON_TEXTURE_NEXT = "next";
	public const string QUIZ_BUTTON_TEXTURE_WAITING = "waiting";
	public const string QUIZ_BUTTON_TEXTURE_RESTART = "restart";

	// control buttons (the values read from the JSON)
	public const string CB_TYPE_BUTTON = "button";
	public const string CB_TYPE_BUTTON_FIXED = "buttonfixed";
	public const string CB_TYPE_BUTTON_STRETCHED = "buttonstretched";
	public const string CB_TYPE_SEPARATOR = "separator";
	public const string CB_TYPE_IMAGE = "image";
	public const string CB_STYLE_NARRANIM = "narranim";
	public const string CB_STYLE_NARRATION = "narration";
	public const string CB_STYLE_ANIMATION = "animation";
	public const string CB_STYLE_QUIZGAME = "quizgame";
	public const string CB_STYLE_OTHERGAME = "othergame";
	public const string CB_STYLE_TIMELINE = "timeline";
	public const string CB_STYLE_WALKING = "walking";
	public const string CB_STYLE_GLOBE = "globe";
	public const string CB_STYLE_RELATED = "related";
	public const string CB_STYLE_CUSTOM = "custom";
	public const string CB_IMAGE_STYLE_NORMAL = "normal";
	public const string CB_IMAGE_STYLE_SEPARATED = "separated";
	public const string CB_SEPARATOR_STYLE_SPACE = "space";
	public const string CB_SEPARATOR_STYLE_LINE = "line";

	// windows, dialogs and the player bar
	public const int DEFAULT_WINDOW_WIDTH = 1024;
	public const int DEFAULT_WINDOW_HEIGHT = 768;
	/// <summary>
	/// The three dialog button indices are 0, 1 and 2, and they must stay distinct for a result to
	/// name exactly one button.
	/// </summary>
	public const int WDIALOG_YESBUTTON = 0;
	public const int WDIALOG_NOBUTTON = 1;
	public const int WDIALOG_CANCELBUTTON = 2;
	/// <summary>
	/// These are floats, 320 by 40, so they compare with Rect sizes without a cast.
	/// </summary>
	public const float PLAYER_MINIMUM_WIDTH = 320f;
	public const float PLAYER_MINIMUM_HEIGHT = 40f;
	public const string FPS_CURRENT = "FPS";
	public const string FPS_AVERAGE = "Average FPS";

	// cameras
	public const string LOADER_CAMERA_OBJECT = "LoaderCamera";
	public const string FADER_CAMERA_OBJ = "FaderCamera";
	public const string CAMERA_FADER_SOLID_TEXTURE = "Textures/FaderSolid";
	public const float CAMERA_FADER_DEPTH = 100f;
	public const float CAMERA_FADER_MAX_ALPHA = 1f;
	public const float CAMERA_VR_FOV_ANIMATED = 90f;

	// joystick
	public const string JOYSTICK_PREFAB = "Prefabs/Joystick";
	public const string JOYSTICK_OBJECT = "Joystick";
	public const string JOYSTICK_STICK_OBJECT = "Stick";
	public const string JOYSTICK_BACKGROUND_OBJECT = "Background";
	public const string JOYSTICK_STICK_TEXTURE = "stick";
	public const string JOYSTICK_BACKGROUND_TEXTURE = "background";
	public const float JOYSTICK_STICK_DEPTH = 21f;
	public const float JOYSTICK_BG_DEPTH = 20f;
	public const string JOYSTICK_ALIGN_LEFT = "left";
	public const string JOYSTICK_ALIGN_CENTER = "center";
	public const string JOYSTICK_ALIGN_RIGHT = "right";

	// callout lines
	public const string SHADER_LINE = "Particles/Alpha Blended";
	public const string LINE_PREFAB_CONE = "Prefabs/LineCone";
	public const string LINE_PREFAB_DISC = "Prefabs/LineDisc";
	public const string LINE_PREFAB_SPHERE = "Prefabs/LineSphere";
	public const string LINE_PREFAB_RING = "Prefabs/LineRing";
	public const string LINE_OBJECT_CONE = "LineCone";
	public const string LINE_OBJECT_DISC = "LineDisc";
	public const string LINE_OBJECT_SPHERE = "LineSphere";
	public const string LINE_OBJECT_RING = "LineRing";

	// screen and performance
	public const float TABLET_MINIMUM_PHYSICAL_SCREEN_SIZE = 6.5f;
	/// <summary>
	/// As divisors, 1.5 turns a width of 1920 into 1280, and 2 turns it into 960.
	/// </summary>
	public const float PERFORMANCE_MEDIUM_RESOLUTION_DIVISOR = 1.5f;
	public const float PERFORMANCE_LOW_RESOLUTION_DIVISOR = 2f;
	/// <summary>
	/// The products are 2,073,600 and 921,600 pixels, well inside the int range.
	/// </summary>
	public const int QUALIY_SETTINGS_MEDIUM_PIXEL_COUNT = 1920 * 1080;
	public const int QUALIY_SETTINGS_LOW_PIXEL_COUNT = 1280 * 720;
}
