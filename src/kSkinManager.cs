/*
 * Initialize picks a skin id and starts LoadSkin as a coroutine. LoadSkin fills the static
 * SkinStruct, may wait for a bundle download, builds both GUISkins and only then calls
 * EndInitialization, so the manager counts as initialized only once the skins exist.
 * GetCurrentGUISkin rebuilds lazily whenever either skin is missing or kGlobals.skinSize no longer
 * matches the size they were built at. SetOptimalSkinSize changes that size and rebuilds at once.
 * Skin art lookups try the bundle, then Resources by name, then Resources under the misc folder.
 */
using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// The GUI skin. The skin id is kGlobals.skinId, else dbinit's or the service's settings/skin, else
/// "Default"; its base id drops a size suffix ("Default125" -> "Default"). The GUISkin is a plain
/// skin made here with the named styles that the windows and bars ask for, sized by
/// kGlobals.skinSize (one for left-to-right and one for right-to-left texts). Skin art comes from
/// the skin's asset bundle when the service's skins/&lt;id&gt;/bundle names one, else from Resources
/// (a development skin, its files named with developmentSkinPrefix).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/Skin Manager")]
public class kSkinManager : kAsset
{
	/// <summary>
	/// This is static, so every kSkinManager and any other code reading kSkinManager.skin share one
	/// current skin; each LoadSkin resets and refills it.
	/// </summary>
	public static SkinStruct skin = new SkinStruct();

	public string defaultSkinId = "Default";
	/// <summary>The skin sizes that SetOptimalSkinSize chooses from.</summary>
	public float[] skinSizes = new float[] { 1f, 1.25f, 1.5f, 2f };

	/// <summary>
	/// Stays true until LoadSkin copies skin.isDevelopment into it, which is set from whether a
	/// bundle was actually loaded.
	/// </summary>
	[System.NonSerialized]
	public bool developmentSkin = true;
	[System.NonSerialized]
	public string developmentSkinPrefix = string.Empty;

	/// <summary>
	/// Holds the kGlobals.skinSize that the current GUISkins were made at, which GetCurrentGUISkin
	/// compares against. Starting at -1 means a positive skin size never matches before the first
	/// build.
	/// </summary>
	private float builtSkinSize = -1f;

	public override void Initialize()
	{
		base.Initialize();
		// EndInitialization is not called here but at the end of LoadSkin, after any bundle
		// download, so managers waiting on this one start only after the GUISkins exist.
		StartCoroutine(LoadSkin(ChooseSkinId()));
	}

	protected virtual string ChooseSkinId()
	{
		string id = kGlobals.skinId;
		// Each source is used only while the id is still empty, so kGlobals.skinId wins over
		// dbinit, which wins over the service data. For example, an empty skinId with a dbinit
		// settings/skin of "Dark125" yields "Dark125".
		if (kUtils.StringEmpty(id) && kData.dbinit != null && kJson.JsonContainsKey(kData.dbinit, "settings/skin")) id = kJson.JsonToString(kData.dbinit["settings"]["skin"]);
		if (kUtils.StringEmpty(id) && kData.service != null && kJson.JsonContainsKey(kData.service, "settings/skin")) id = kJson.JsonToString(kData.service["settings"]["skin"]);
		if (kUtils.StringEmpty(id)) id = defaultSkinId;
		return id;
	}

	/// <summary>Makes the skin current: its settings, its bundle if it has one, and the GUISkins.</summary>
	protected virtual IEnumerator LoadSkin(string id)
	{
		skin.Reset();
		// The full id goes to kGlobals.skinId, while skin.id keeps the base. "Default125" gives
		// skin.id "Default", a default prefix of "Default " and kGlobals.skinId "Default125".
		skin.id = GetSkinBaseId(id);
		skin.prefix = skin.id + " ";
		kGlobals.skinId = id;
		JsonData settings = null;
		// Settings are looked up by the base id, so every size variant of a skin shares one
		// skins/<id> entry.
		if (kData.service != null && kJson.JsonContainsKey(kData.service, "skins/" + skin.id)) settings = kData.service["skins"][skin.id];
		skin.settings = settings;
		// A prefix in the settings replaces the default "<base id> " prefix used for texture and
		// skin names.
		if (settings != null && kJson.JsonContainsKey(settings, "prefix")) skin.prefix = kJson.JsonToString(settings["prefix"]);
		// The bundle is only fetched when both the download manager and the data source exist;
		// otherwise assetBundle stays unset and the skin is a development one.
		if (settings != null && kJson.JsonContainsKey(settings, "bundle") && k.downloadManager && k.dataSource)
		{
			DownloadStruct download = k.downloadManager.CreateDownload(k.dataSource.GetFileUrl(kJson.JsonToString(settings["bundle"])));
			// The coroutine pauses here until the download finishes. On an error the failure is
			// logged, no bundle is set, and art then comes from Resources.
			yield return StartCoroutine(download.WaitForDownload());
			if (string.IsNullOrEmpty(download.error)) skin.assetBundle = download.assetBundle;
			else Debug.LogWarning("kSkinManager: the skin bundle of " + skin.id + " was not loaded: " + download.error);
		}
		skin.isDevelopment = !skin.assetBundle;
		developmentSkin = skin.isDevelopment;
		developmentSkinPrefix = skin.prefix;
		// Building after assetBundle is set lets BuildSkin's texture lookups read art from the
		// bundle.
		BuildSkins();
		skin.hasLoaded = true;
		EndInitialization();
	}

	/// <summary>The GUISkin for the current language's direction, made at the current skin size.</summary>
	public virtual GUISkin GetCurrentGUISkin()
	{
		// This is a lazy rebuild: a changed kGlobals.skinSize or a missing skin remakes both
		// GUISkins before one is returned.
		if (!skin.skinLTR || !skin.skinRTL || builtSkinSize != kGlobals.skinSize) BuildSkins();
		// Without k.data the left-to-right skin is returned.
		return (k.data && k.data.IsRightToLeft()) ? skin.skinRTL : skin.skinLTR;
	}

	/// <summary>A skin id without its size suffix: "Default125" and "Default_125" give "Default".</summary>
	public virtual string GetSkinBaseId(string skinId)
	{
		if (skinId == null) return string.Empty;
		// Digits are trimmed first, then separators. "Default_125" becomes "Default_" and then
		// "Default". Any trailing digits are dropped, and an all-digit id gives an empty string.
		return skinId.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9').TrimEnd('_', ' ', '-');
	}

	public virtual string GetCurrentSkinBaseId()
	{
		// Before LoadSkin has set skin.id, the base id is worked out from the same choice
		// Initialize would make.
		return kUtils.StringEmpty(skin.id) ? GetSkinBaseId(ChooseSkinId()) : skin.id;
	}

	/// <summary>The skin size in percent (1.25 gives 125), the suffix of the skin's size folders.</summary>
	public virtual int GetCurrentSkinSize()
	{
		// A size of 1.5 gives 150 and 2 gives 200.
		return Mathf.RoundToInt(kGlobals.skinSize * 100f);
	}

	/// <summary>An asset of the skin: from its bundle, else from Resources (as named, or under Skins/GUI/Misc).</summary>
	public virtual Object LoadAsset(string name, System.Type type)
	{
		Object asset = null;
		if (skin.assetBundle) asset = skin.assetBundle.Load(name, type);
		if (!asset) asset = Resources.Load(name, type);
		// This is the last fallback: the same name under the kConstants.SKIN_GUI_MISC folder in
		// Resources.
		if (!asset) asset = Resources.Load(kConstants.SKIN_GUI_MISC + "/" + name, type);
		return asset;
	}

	/// <summary>A texture of the skin by its name, with the skin's prefix.</summary>
	public virtual Texture2D LoadTextureFromSkin(string name)
	{
		// With prefix "Default ", asking for "Player Button Play" first tries "Default Player
		// Button Play" and then the plain name. Each try goes through LoadAsset's bundle and
		// Resources order.
		Texture2D texture = LoadAsset(skin.prefix + name, typeof(Texture2D)) as Texture2D;
		if (!texture) texture = LoadAsset(name, typeof(Texture2D)) as Texture2D;
		return texture;
	}

	/// <summary>
	/// The largest skin size whose design screen (1024x768 times the size) fits the screen; a change
	/// remakes the skin and is announced as a skin change.
	/// </summary>
	public virtual void SetOptimalSkinSize()
	{
		// The first entry is kept even if it does not fit, since only larger fitting sizes replace
		// it. With sizes {1, 1.25, 1.5, 2} on a 1600x1000 screen, 1.25 fits (1280x960) but 1.5
		// needs a height of 1152, so 1.25 is chosen.
		float optimal = skinSizes.Length > 0 ? skinSizes[0] : 1f;
		foreach (float size in skinSizes)
			if (Screen.width >= kConstants.DEFAULT_WINDOW_WIDTH * size && Screen.height >= kConstants.DEFAULT_WINDOW_HEIGHT * size && size > optimal) optimal = size;
		// An unchanged size returns before any rebuild or event.
		if (optimal == kGlobals.skinSize) return;
		kGlobals.skinSize = optimal;
		BuildSkins();
		// The skins are rebuilt before the event so listeners already get styles at the new size.
		if (k.events) k.events.DoSkinChanged();
	}

	/// <summary>Makes the two GUISkins at the current skin size.</summary>
	public virtual void BuildSkins()
	{
		// Recording the size first keeps GetCurrentGUISkin from rebuilding again at the same size.
		builtSkinSize = kGlobals.skinSize;
		skin.skinLTR = BuildSkin(skin.prefix + "Skin LTR", false);
		skin.skinRTL = BuildSkin(skin.prefix + "Skin RTL", true);
	}

	protected virtual GUISkin BuildSkin(string name, bool rightToLeft)
	{
		float s = kGlobals.skinSize;
		// At s = 1.25 the font is 13*1.25 = 16.25, which rounds to 16, and big is 18.75, which
		// rounds to 19.
		int font = Mathf.RoundToInt(13f * s);
		int big = Mathf.RoundToInt(15f * s);
		// Right-to-left skins anchor text to the right so lines start on the reading side.
		TextAnchor side = rightToLeft ? TextAnchor.MiddleRight : TextAnchor.MiddleLeft;
		TextAnchor upperSide = rightToLeft ? TextAnchor.UpperRight : TextAnchor.UpperLeft;
		GUISkin guiSkin = new GUISkin();
		guiSkin.name = name;
		SetStyle(guiSkin.label, font, upperSide, Pad(3), Pad(4), 0, 0, true);
		SetStyle(guiSkin.button, font, TextAnchor.MiddleCenter, Pad(6, 3), Pad(4), 0, 0, false);
		SetStyle(guiSkin.box, font, TextAnchor.UpperCenter, Pad(4), Pad(4), 0, 0, false);
		SetStyle(guiSkin.window, font, TextAnchor.UpperCenter, Pad(0), Pad(0), 0, 0, false);
		SetStyle(guiSkin.textField, font, upperSide, Pad(3), Pad(4), 0, 0, false);
		SetStyle(guiSkin.textArea, font, upperSide, Pad(3), Pad(4), 0, 0, true);
		SetStyle(guiSkin.toggle, font, upperSide, Pad(3), Pad(4), 0, 0, false);
		SetStyle(guiSkin.horizontalSlider, font, side, Pad(0), Pad(4), 0, 12 * s, false);
		SetStyle(guiSkin.horizontalSliderThumb, font, side, Pad(0), Pad(0), 10 * s, 12 * s, false);
		System.Collections.Generic.List<GUIStyle> styles = new System.Collections.Generic.List<GUIStyle>();
		// Every named style goes into styles, which becomes customStyles, so GUISkin.GetStyle
		// finds it by exactly this name.
		System.Action<string, int, TextAnchor, RectOffset, RectOffset, float, float, bool> add = (styleName, size, anchor, padding, margin, fixedWidth, fixedHeight, wrap) =>
		{
			GUIStyle style = new GUIStyle();
			style.name = styleName;
			SetStyle(style, size, anchor, padding, margin, fixedWidth, fixedHeight, wrap);
			styles.Add(style);
		};
		// The shared square size for window icons and quiz letters, for example 27.5 at s = 1.25.
		float icon = 22f * s;
		// window frames: the header strip, the content and footer paddings, the header's parts
		foreach (string frame in new string[] { "Window With Header", "Window With Header And Footer", "Window Quiz", "Panel Window" }) add(frame, font, TextAnchor.UpperLeft, Pad(0), Pad(0), 0, 0, false);
		add("Window Header", font, side, Pad(4), Pad(0), 0, 32f * s, false);
		add("Window Title Label", big, side, Pad(2), Pad(8, 4), 0, 0, false);
		add("Window Close Button", font, TextAnchor.MiddleCenter, Pad(0), Pad(4), icon, icon, false);
		foreach (string iconName in new string[] { "Window Icon Quiz", "Window Icon OtherGame", "Window Icon TextGame", "Window Icon Eye" }) add(iconName, font, TextAnchor.MiddleCenter, Pad(0), Pad(4), icon, icon, false);
		foreach (string content in new string[] { "Window Content", "Window Content With Footer", "Window Content Quiz" }) add(content, font, upperSide, Pad(8), Pad(0), 0, 0, false);
		add("Window Footer", font, side, Pad(8, 4), Pad(0), 0, 36f * s, false);
		add("Window Footer Quiz", font, side, Pad(8, 4), Pad(0), 0, 36f * s, false);
		add("Window Button Enabled", font, TextAnchor.MiddleCenter, Pad(4), Pad(0), 0, 0, true);
		add("Window Button Disabled", font, TextAnchor.MiddleCenter, Pad(4), Pad(0), 0, 0, true);
		// the message dialog
		add("Window Dialog Label", font, TextAnchor.MiddleCenter, Pad(4), Pad(4), 0, 0, false);
		add("Window Dialog Button", font, TextAnchor.MiddleCenter, Pad(8, 6), Pad(0), 0, 0, false);
		// Mathf.Max keeps separators at least one unit thick at sizes below 1.
		add("Window Dialog Separator Horizontal", font, TextAnchor.MiddleCenter, Pad(0), Pad(0, 4), 0, Mathf.Max(1f, s), false);
		add("Window Dialog Separator Vertical", font, TextAnchor.MiddleCenter, Pad(0), Pad(0), Mathf.Max(1f, s), 0, false);
		// panels
		add("Panel Window Submenu Icon", font, TextAnchor.MiddleCenter, Pad(0), Pad(0), 6f * s, 10f * s, false);
		add("Panel Window Separator", font, TextAnchor.MiddleCenter, Pad(0), Pad(0), 0, 2f * s, false);
		// player bars
		add("Player", font, side, Pad(6), Pad(0), 0, 40f * s, false);
		add("Player Content", font, side, Pad(0), Pad(0), 0, 0, false);
		foreach (string button in new string[] { "Player Button Download", "Player Button Play", "Player Button Pause" }) add(button, font, TextAnchor.MiddleCenter, Pad(0), Pad(2), 28f * s, 28f * s, false);
		foreach (string label in new string[] { "Player Label Time", "Player Label Slash", "Player Label Length" }) add(label, font, TextAnchor.MiddleCenter, Pad(2), Pad(2), 0, 0, false);
		add("Player Slider", font, side, Pad(0), Pad(8), 0, 12f * s, false);
		add("Player Slider Thumb", font, side, Pad(0), Pad(0), 10f * s, 12f * s, false);
		// quiz windows
		add("Quiz Game Question Label", big, upperSide, Pad(4), Pad(4), 0, 0, true);
		foreach (string state in new string[] { "Normal", "Correct", "Wrong" })
		{
			add("Quiz Game Answer Label " + state, font, side, Pad(4), Pad(2), 0, 0, true);
			add("Quiz Game Letter " + state, font, TextAnchor.MiddleCenter, Pad(4), Pad(2), icon, 0, false);
		}
		add("Quiz Game Button", font, TextAnchor.MiddleCenter, Pad(6, 4), Pad(2), 0, 0, true);
		add("Quiz Game Button Separator", font, TextAnchor.MiddleCenter, Pad(0), Pad(0), 0, Mathf.Max(1f, s), false);
		add("Quiz State Button", font, TextAnchor.MiddleCenter, Pad(0), Pad(2), 28f * s, 28f * s, false);
		add("Quiz State Button Separator", font, TextAnchor.MiddleCenter, Pad(0), Pad(0), Mathf.Max(1f, s), 28f * s, false);
		add("Quiz State Button Separator Light", font, TextAnchor.MiddleCenter, Pad(0), Pad(0), Mathf.Max(1f, s), 28f * s, false);
		add("Quiz Game Score Label", font, side, Pad(2), Pad(2), 0, 0, false);
		foreach (string score in new string[] { "Correct", "Wrong", "All" }) add("Quiz Game Score Icon " + score, font, TextAnchor.MiddleCenter, Pad(0), Pad(2), 16f * s, 16f * s, false);
		add("Evaluate Button Restart", font, TextAnchor.MiddleCenter, Pad(8, 4), Pad(4), 0, 30f * s, false);
		add("Evaluate Separator", font, TextAnchor.MiddleCenter, Pad(0), Pad(0, 4), 0, Mathf.Max(1f, s), false);
		add("Text Game Evaluation Icon", font, TextAnchor.MiddleCenter, Pad(0), Pad(0), 0, 64f * s, false);
		add("Text Game Button Selected", font, TextAnchor.MiddleCenter, Pad(6, 4), Pad(2), 0, 0, true);
		// labels
		add("Label Bold", font, upperSide, Pad(3), Pad(4), 0, 0, true);
		add("Label Red Bold", font, upperSide, Pad(3), Pad(4), 0, 0, true);
		add("Label Green Bold", font, upperSide, Pad(3), Pad(4), 0, 0, true);
		add("Label Black", font, upperSide, Pad(3), Pad(4), 0, 0, true);
		// control and tool bars, related scenes, games
		add("Control Bar", font, side, Pad(4), Pad(0), 0, 44f * s, false);
		add("Tool Bar", font, side, Pad(4), Pad(0), 0, 44f * s, false);
		add("Control Button Label", font, TextAnchor.MiddleCenter, Pad(6, 4), Pad(2), 0, 0, false);
		add("Control Button Icon", font, TextAnchor.MiddleCenter, Pad(0), Pad(2), 32f * s, 32f * s, false);
		add("Control Button Fixed Disabled", font, TextAnchor.MiddleCenter, Pad(6, 4), Pad(2), 0, 0, false);
		add("Control Button Expand Icon", font, TextAnchor.MiddleCenter, Pad(0), Pad(2), 16f * s, 16f * s, false);
		add("Related Label", font, upperSide, Pad(3), Pad(2), 0, 0, true);
		add("Related Image", font, TextAnchor.MiddleCenter, Pad(0), Pad(2), 110f * s, 80f * s, false);
		add("Chem Game Label", font, side, Pad(3), Pad(2), 0, 0, false);
		add("Chem Game Icon", font, TextAnchor.MiddleCenter, Pad(0), Pad(2), 32f * s, 32f * s, false);
		add("Chem Game Brush", font, TextAnchor.MiddleCenter, Pad(0), Pad(2), 32f * s, 32f * s, false);
		add("Chem Game Brush Color", font, TextAnchor.MiddleCenter, Pad(0), Pad(2), 24f * s, 24f * s, false);
		add("Gizmo Line Object", font, side, Pad(0), Pad(0), 0, 0, false);
		add("Gizmo Line Base Object", font, side, Pad(0), Pad(0), 0, 0, false);
		// This pass styles by name after all styles exist. "Label Red Bold" becomes both bold and
		// red, and "Quiz Game Score Icon Correct" gets green text as well as icon art.
		foreach (GUIStyle style in styles)
		{
			if (style.name.Contains("Bold") || style.name == "Window Title Label") style.fontStyle = FontStyle.Bold;
			if (style.name.Contains("Red") || style.name.EndsWith("Wrong")) style.normal.textColor = Color.red;
			if (style.name.Contains("Green") || style.name.EndsWith("Correct")) style.normal.textColor = Color.green;
			// icon buttons show their art: the skin's texture of that name, else a blank one
			if ((style.name.Contains("Icon") || style.name.Contains("Button")) && style.fixedWidth > 0 && style.fixedHeight > 0)
			{
				// Only styles with both fixed sizes set get here. The blank fallback texture
				// matches those sizes, for example 35x35 for a 28 button at s = 1.25.
				style.normal.background = LoadTextureFromSkin(style.name);
				if (!style.normal.background) style.normal.background = new Texture2D(Mathf.RoundToInt(style.fixedWidth), Mathf.RoundToInt(style.fixedHeight)) { name = style.name };
			}
		}
		// The custom styles are assigned once, after the name-based pass has changed them.
		guiSkin.customStyles = styles.ToArray();
		return guiSkin;
	}

	protected static void SetStyle(GUIStyle style, int fontSize, TextAnchor alignment, RectOffset padding, RectOffset margin, float fixedWidth, float fixedHeight, bool wordWrap)
	{
		style.fontSize = fontSize;
		style.alignment = alignment;
		style.padding = padding;
		style.margin = margin;
		style.fixedWidth = fixedWidth;
		style.fixedHeight = fixedHeight;
		style.wordWrap = wordWrap;
		// Only the normal state's text colour is set. The Red, Green, Wrong and Correct styles
		// override it afterwards in BuildSkin.
		style.normal.textColor = Color.black;
	}

	/// <summary>An offset at the skin size: all sides equal, or horizontal and vertical.</summary>
	protected static RectOffset Pad(int all)
	{
		return Pad(all, all);
	}

	protected static RectOffset Pad(int horizontal, int vertical)
	{
		// Rounding happens per axis at the current size, so Pad(8, 4) at s = 1.25 gives 10 left
		// and right and 5 top and bottom.
		int h = Mathf.RoundToInt(horizontal * kGlobals.skinSize);
		int v = Mathf.RoundToInt(vertical * kGlobals.skinSize);
		return new RectOffset(h, h, v, v);
	}
}
