/*
 * Loads content bundles into the running player, tears them down between loads and reports its
 * state to the host through externalCommunication. Load requests come in through LoadBundle,
 * OnExecuteRelated or the 3D-menu calls. If a LoaderObjectManager exists, the request first starts
 * a fade-out and is stored in pendingMessage, and OnCameraChanged replays it once the loader
 * camera is reached. The Do* coroutines then route to LoadFromTestServer in the Development mode
 * group, or otherwise build a JSON string for LoadBundleFromTelriLia. That coroutine parses the
 * JSON, resolves URLs and session data, downloads dbinit and the bundles, and finishes in
 * EndSuccessfullBundleLoadProcess, which updates history, dbinit overrides, the data source and
 * service initialization. ClearRunningScene runs at the start of each load and on quit, and the
 * loadingInProgress flag keeps two TelriLia loads from overlapping.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// Awake stores the instance in the static renderPlayer, so one active instance is expected;
/// CreateUrlSessionPostFix, the init request and the Get*Url methods read version and data-service
/// fields through that static rather than through this.
/// </summary>
[Serializable]
public class RenderPlayer : MonoBehaviour
{
	#region Static variables
	/// <summary>
	/// Set to this component in Awake and only while playing, so static readers see nothing until
	/// the first Awake has run.
	/// </summary>
	[NonSerialized]
	public static RenderPlayer renderPlayer;
	
	/// <summary>
	/// Found by type in Awake and used unguarded in Awake, DoLoadBundle and ClearRunningScene, so a
	/// RenderPlayerDevGUI must exist in the scene; its developmentBundleBaseUrl picks the
	/// related-image base and test-server URLs.
	/// </summary>
	[NonSerialized]
	public static RenderPlayerDevGUI devGUI;
	
	/// <summary>
	/// Start asks it for the offline bundle list without a null check, while ClearRunningScene
	/// checks it before asking it to clear offline bundles on the next action.
	/// </summary>
	[NonSerialized]
	public static RenderPlayerOfflineBundleManager offlineBundleManager;

	/// <summary>
	/// Prepare3DLoading creates the loader through it, a failed load calls its cleanup, and
	/// AddServiceInitDelayDummy attaches the delay component to its GameObject.
	/// </summary>
	[NonSerialized]
	public static RenderPlayerLoadingProgress loadingProgress;
	
	[NonSerialized]
	public static RenderPlayerProjectFilter projectFilter;
	
	[NonSerialized]
	public static RenderPlayerAssetBundleLoader assetBundleLoader;

	/// <summary>
	/// Found by type in Awake; every dbinit, init-request and test download goes through it, and
	/// proxy and secure-protocol settings are pushed to it.
	/// </summary>
	[NonSerialized]
	public static kDownloadManager downloadManager;
	#endregion


	#region New implementation
	[HideInInspector]
	public RenderPlayerMode playerMode = RenderPlayerMode.Unset;
	
	[HideInInspector]
	public string versionID = string.Empty;
	
	public string scriptVersion = string.Empty;
	
	public string versionNumberPrefix = string.Empty;
	
	public string versionNumber = string.Empty;

	public string buildNumber = string.Empty;
	
	/// <summary>
	/// When true, Start and ClearRunningScene enable the Camera on this object, and
	/// BundleLoadFailedDisplay does not show errors for ordinary failed loads.
	/// </summary>
	public bool useGUIServerLoader = false;
	
	public bool ignoreStartupHelp = false;

	/// <summary>
	/// Awake disables externalCommunication and shows loadFailedTestErrorId immediately when this
	/// is set, and BundleLoadFailedDisplay then shows every error regardless of mode.
	/// </summary>
	public bool loadFailedTestOn = false;
	
	public string loadFailedTestErrorId = "errorUnknown";
	
	/// <summary>
	/// Gates WriteLog only; direct RenderSharp.Debug.Log calls are always written.
	/// </summary>
	public bool debugMessages = false;
	
	/// <summary>
	/// Copied onto the JSON converter's print flag and the inspector's result printing before each
	/// TelriLia load finishes.
	/// </summary>
	public bool debugJsonConversion = false;

	[Space(10)]
	public bool returnToMenu3D = false;
	
	public string menu3DMainCategory = "MOZ";
	
	public string menu3DSubCategory = "tool";
	
	public string menu3DProjectID = "3dmenu";
	
	public string foldgombProjectID = "foldgomb";

	public string toolCategoryIDPart = "tool";

	/// <summary>
	/// IsBundleTool matches the current subcategory against these ids and also against
	/// toolCategoryIDPart as a lowercase substring.
	/// </summary>
	public string[] toolCategoryIDs = new string[] { "tool", "msTools" };
	
	/// <summary>
	/// Takes the old mainBundleName on every successful load, so the menu return logic and
	/// AddMenu3DDbinitOverride can tell which project preceded the current one.
	/// </summary>
	private string previousProjectID = string.Empty;
	private string currentMainCategory = string.Empty;
	private string currentSubCategory = string.Empty;

	/// <summary>
	/// Set after a load when the bundle counts as a tool, and cleared in Prepare3DLoading; Update
	/// keeps calling TurnOffIconsInMenu3D until that call succeeds and clears it.
	/// </summary>
	private bool needMenu3DIconHack = false;

	[Space(10)]
	public ServiceStartAction startAction = ServiceStartAction.Wait;
	
	public ServiceQuitAction quitAction = ServiceQuitAction.ExternalApplicationQuitEvent;
	
	public TelriLiaCommunicationMode telriLiaCommunicationMode = TelriLiaCommunicationMode.InternalService;

	public RuntimePlatform[] externalDataAccessModes = new RuntimePlatform[] {};

	[Space(10)]
	public bool useBundleCaching = true;
	
	/// <summary>
	/// Awake converts this to bytes for the cache limit: 150 becomes 150 * 1024 * 1024 = 157286400.
	/// </summary>
	public int bundleCacheSizeInMB = 150;
	
	[Space(10)]
	public bool forceGalvoDexStandAloneOpenResolution = false;
	
	public int galvoDexStandAloneResWidth = 980;
	
	public int galvoDexStandAloneResHeight = 610;
	
	private bool guiServerLoaderEnabled = false;
	
	/// <summary>
	/// Written only by SetBundleLoadFailedErrorId; a message that matches none of its patterns
	/// leaves the previous id in place.
	/// </summary>
	private string bundleLoadFailedErrorId = string.Empty;
	
	[Space(10)]
	public TextAsset[] dbInitOverrides = new TextAsset[] { };
	
	/// <summary>
	/// Its text is handed to ParseTelriLiaJsonIntoService together with the incoming JSON, and it
	/// is the last place searched for a skin.
	/// </summary>
	public TextAsset serviceJson;
	
	[Space(10)]
	public GameObject startupHelpPrefab;
	
	/// <summary>
	/// Bundle ids listed here never get the startup help prefab after a TelriLia load.
	/// </summary>
	private string[] startupHelpExclusions = new string[] {
		"christmas_2017",
	};

	public string galvoDexFreeViewCanvasResourcePath = "RenderPlayer/Prefabs/galvoDexFreeViewCanvas";
	
	/// <summary>
	/// May be instantiated lazily in ThereWasNoExternalOpen; whether it is active decides
	/// isExternalOpen in RunAsValdatroApp and which source GetBaseUrl and GetAuthBaseUrl use.
	/// </summary>
	public GalvoDexFreeViewManager galvoDexFreeViewCanvas;
	
	public VirtualCameraMenu virtualCameraMenu;
	
	public RenderPlayerBundleLoadFailed bundleLoadFailedDisplay;
	
	public RenderPlayerExternalCommunication externalCommunication;
	
	public InternalData internalDataService;
	
	/// <summary>
	/// ClearRunningScene destroys every root GameObject that is not in this array, so anything that
	/// must outlive a scene change has to be listed here as a root object, as
	/// ThereWasNoExternalOpen does for the free-view canvas.
	/// </summary>
	public GameObject[] keepTheseObjects = new GameObject[] {};
	
	public AssetBundleContainer[] customBundleLoading = new AssetBundleContainer[] {};
	
	/// <summary>
	/// Grown by AddBundleWWW and reset to empty by ClearRunningScene and LoadFromTestServer;
	/// LoadNarration searches it to skip narration bundles that are already loaded, and the version
	/// and timestamp getters read it.
	/// </summary>
	private RenderPlayerBundleWWW[] bundles = new RenderPlayerBundleWWW[] {};

	/// <summary>
	/// The instance of the main bundle from the last successful load; ClearRunningScene deactivates
	/// and destroys it.
	/// </summary>
	private GameObject bundleGameObject;

	[HideInInspector]
	public bool loadingInProgress = false;
	
	/// <summary>
	/// Awake sets this and platformDir to the Android constants, and every bundle URL built here
	/// ends with this extension.
	/// </summary>
	private string platformSpecificBundleExtension = string.Empty;

	[HideInInspector]
	public string platformDir = string.Empty;
	
	/// <summary>
	/// The id of the last successfully loaded bundle; narration URLs are built from it and the
	/// 3D-menu logic compares it with menu3DProjectID.
	/// </summary>
	private string mainBundleName = string.Empty;
	
	/// <summary>
	/// Compared with kGlobals.languageId on every frame by NarrationLoadHandler; ClearRunningScene
	/// empties it so that the next started scene loads its narration again.
	/// </summary>
	private string currentLang = string.Empty;
	
	[HideInInspector]
	public bool bundleRun = false;
	
	[HideInInspector]
	public string directory = string.Empty;
	
	[Space(10)]
	public string galvoDexOpenUrl = string.Empty;
	
	/// <summary>
	/// ThereWasNoExternalOpen replaces LANGUAGETEMPLATE in this with the two-letter system
	/// language, when one is found and useLanguageTemplate is set.
	/// </summary>
	public string galvoDexOpenUrlLangTemplate = string.Empty;
	
	public bool useLanguageTemplate = true;

	public float galvoDexMultiAppTestInSeconds = 1f;
	
	private float galvoDexMultiAppTestDelta = 0f;
	
	private string openTimeStamp = string.Empty;

	private string bundleUrl = string.Empty;
	
	private string onlineBundleUrl = string.Empty;
	
	/// <summary>
	/// The query string given to the data source and to asset bundle containers;
	/// CreateUrlSessionPostFix rebuilds it, and a telrilia_query may be appended to it afterwards.
	/// </summary>
	private string urlSessionPostFix = string.Empty;

	private string loginToken = null;
	
	private string sessionID = null;

	/// <summary>
	/// The session id stored the last time startup help was shown, read from PlayerPrefs at the
	/// start of each TelriLia load.
	/// </summary>
	private string lastSession = null;

	private string APP_OPEN_TIMESTAMP = "RENDERPLAYER_APPLICATION_OPEN_TIMESTAMP";

	[HideInInspector]
	public string FILE_PREFIX = "file://";
	
	[HideInInspector]
	public bool ignoreCachedBundleLoading = false;
	
	/// <summary>
	/// Left empty for file URLs whose folder has no bundle sub-directory, so bundle URLs built
	/// later skip that path segment.
	/// </summary>
	private string bundleDir = kConstants.BUNDLE_SUB_DIR;
	
	[HideInInspector]
	public bool localDriveModeOn = false;
	
	[HideInInspector]
	public string localDriveModePath = string.Empty;
	
	[HideInInspector]
	public bool offlineModeOn = false;
	
	private RenderPlayerServiceInitializationDelay serviceDelay;
	
	/// <summary>
	/// Holds one deferred method name and its parameters; a second request made before the loader
	/// camera is reached overwrites it, and OnCameraChanged sends it and then clears it.
	/// </summary>
	private GameObjectReSendMessageStruct pendingMessage = null;

	/// <summary>
	/// Set after a failed main load has shown its own error, so that the generic errorUnknown is
	/// not shown again over it.
	/// </summary>
	private bool hasErrorId = false;
	
	/// <summary>
	/// The JSON of the last accepted TelriLia load, replayed unchanged by ReloadScene.
	/// </summary>
	private string lastTelriLiaJson = string.Empty;
	
	private string lastBundleUrl = string.Empty;

	/// <summary>
	/// Entries are bundle URLs, optionally followed by "#" and a base64 payload that holds the init
	/// button; bundleUrlHistoryId points at the current entry.
	/// </summary>
	public string[] bundleUrlHistory = new string[] {};
	
	private int bundleUrlHistoryId = 0;
	
	/// <summary>
	/// Set by LoadPreviousBundle and cleared by UpdateBundleUrlHistory, so the next successful load
	/// moves the history index back instead of adding an entry.
	/// </summary>
	private bool goingBackInHistory = false;
	
	private string langId = string.Empty;
	
	private string fallbackLangId = string.Empty;

	/// <summary>
	/// Recomputed for each load from GalvoDexSceneAccessManager.IsUrlExcluded(bundleUrl), and read
	/// through GetUsingGalvodexApi.
	/// </summary>
	private bool useGalvodexApi = true;
	
	private bool kioskMode = false;

	/// <summary>
	/// Set when dbinit cannot be downloaded and cleared by ClearRunningScene; IsExternalDataMode
	/// returns its negation, so a missing dbinit switches loading to internal data and the
	/// language-text bundle.
	/// </summary>
	private bool forceInternalDataMode = false;
	
	private kDrawTool drawToolLoader;

	/// <summary>
	/// Filled from the load JSON, or from the dev base URL, and preferred by GetBaseUrl and
	/// GetAuthBaseUrl over every other source.
	/// </summary>
	private string baseUrlFromParams = string.Empty;
	
	private string authBaseUrlFromParams = string.Empty;
	
	[HideInInspector]
	public SceneStateManager sceneStateManager;

	#region Software dependencies
	/// <summary>
	/// The last URL segment of the bundle being loaded, returned by GetCurrentBundleId and emptied
	/// by ClearRunningScene.
	/// </summary>
	private string sceneId = string.Empty;
	
	private bool hijacked = false;
	
	private bool kidsMode = false;
	
	public bool useDevBaseUrl = false;
	#endregion
	#endregion


	#region Original variables
	private RenderPlayerBundleWWW mainBundle;
	
	private bool hasGalvodex = true;

	/// <summary>
	/// False only when a GalvoDex mobile load starts from the visible free-view canvas; it selects
	/// the origin value "app" or "browser", and decides whether CancelBundleLoading returns to the
	/// canvas or quits.
	/// </summary>
	private bool isExternalOpen = true;

	private string specialAccountUsername = string.Empty;
	
	private string specialAccountPassword = string.Empty;
	
	/// <summary>
	/// When the load JSON has no sceneState, EndSuccessfullBundleLoadProcess asks the host for a
	/// saved state.
	/// </summary>
	private bool hasSceneState = false;

	/// <summary>
	/// LoadFromTestServer records it only while it is still zero or less, so only the first
	/// measured duration is kept.
	/// </summary>
	private float wwwLoadTime = 0f;

	private float bundleLoadTime = 0f;

	private bool lastFocused = true;
	
	//Változók a TelriLia üzemmód állapotának mentéséhez
	private float timeScale = 1f;

	private float fixedDeltaTime = .02f;

	private Camera[] allActiveCameras = new Camera[] {};

	private bool telriliaMode = false;
	#endregion
	

	#region Getters
	public virtual bool GetUsingGalvodexApi()
	{
		// The Galvodex API is used only when the URL was not excluded, the mode is outside the
		// Development group and TelriLia mode is off by flag and by mode group.
		return useGalvodexApi && !IsInModeGroup(RenderPlayerModeGroups.Development) && !GetTelriliaMode();
	}

	public virtual bool GetKioskMode()
	{
		return kioskMode;
	}
	
	public virtual bool HasGalvodex()
	{
		return hasGalvodex;
	}
	
	public virtual bool GetKidsMode()
	{
		return kidsMode;
	}
	#endregion

	
	#region Setters
	public virtual void SetKioskMode(bool _kioskMode)
	{
		kioskMode = _kioskMode;
	}
	
	public virtual void SetKidsMode(bool _kidsMode)
	{
		kidsMode = _kidsMode;
	}
	#endregion


	#region Original functions
	public virtual IEnumerator TestInternet()
	{
		// Runs only in external data mode; a failed request to a fixed external page switches to
		// offline mode for the rest of the run and clears devGUI.levelUpdated.
		if (!IsExternalDataMode()) {
			var test = downloadManager.CreateDownload("http://www.google.com");
			yield return StartCoroutine(test.WaitForDownload());

			if (!string.IsNullOrEmpty(test.error)) {
				WriteLog("Nincs internet elérés offline mód, online módhoz újra kell indítani a programot!");
				offlineModeOn = true;
				devGUI.levelUpdated = false;
			}
		}
	}
	#endregion


	#region New functions
	public virtual void Awake()
	{
		// Guarded so that nothing here runs while the object is only in the editor and not
		// playing.
		if (Application.isPlaying) {
			renderPlayer = this;

			// Checks after one second whether an Android GalvoDex start had anything to open; see
			// GalvodexAndroidNoRunningReturnToWebsite.
			StartCoroutine(GalvodexAndroidNoRunningReturnToWebsite(true));

			// Creates a child SceneStateManager when none is assigned, so that ClearRunningScene
			// can always reset its JSON.
			if (sceneStateManager == null) {
				GameObject stateManagerObject = new GameObject("sceneStateManager");
				stateManagerObject.transform.parent = transform;
				sceneStateManager = stateManagerObject.AddComponent(typeof(SceneStateManager)) as SceneStateManager;
			}

			// Marks this run in PlayerPrefs so that IsOpenTimeStampChanged can later tell whether
			// another run overwrote the stamp.
			UpdateOpenTimeStamp();

			//Változók értékeinek felülírása
			devGUI = FindObjectOfType<RenderPlayerDevGUI>();
			downloadManager = FindObjectOfType<kDownloadManager>();

			//A rajzeszköz prefab példányosítás
			try {
				// Any exception here leaves drawToolLoader unset, and every later use of it checks
				// for that first.
				drawToolLoader = (Instantiate(Resources.Load("Prefabs/Draw Tool/DrawToolLoader", typeof(GameObject))) as GameObject).GetComponent(typeof(kDrawTool)) as kDrawTool;
				drawToolLoader.transform.parent = transform;
			} catch (Exception e) {}

			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			// With caching turned off in the inspector, every bundle load ignores the cache; file
			// and iOS app-group URLs also set this later, per load.
			ignoreCachedBundleLoading = !useBundleCaching;

			Caching.maximumAvailableDiskSpace = bundleCacheSizeInMB * 1024 * 1024;

			localDriveModePath = Application.persistentDataPath;
			// Drops trailing slashes, so "/data/app/" becomes "/data/app".
			localDriveModePath = localDriveModePath.TrimEnd("/"[0]);
			
			WriteLog("VERSION: " + versionID);
			WriteLog("localDriveModePath: " + localDriveModePath);
			
			platformSpecificBundleExtension = kConstants.BUNDLE_EXT_ANDROID;
			platformDir = kConstants.BUNDLE_DIRECTORY_ANDROID;

			// Even in development, the release-mode base URL is used and passed on to
			// externalCommunication.
			devGUI.developmentBundleBaseUrl = devGUI.developmentBundleBaseUrlReleaseMode;
			externalCommunication.SetDevelopmentBundleBaseUrl(devGUI.developmentBundleBaseUrl);
			
			// The test path disables external communication first, so the host cannot start a real
			// load while the error is on screen.
			if (loadFailedTestOn) {
				externalCommunication.enabled = false;
				useGUIServerLoader = false;

				BundleLoadFailedDisplay(true, loadFailedTestErrorId);
			}
		}
	}

	public virtual void Start()
	{
		if (Application.isPlaying) {
			// guiServerLoaderEnabled keeps the startup value, while CancelBundleLoading can later
			// set useGUIServerLoader itself.
			guiServerLoaderEnabled = useGUIServerLoader;

			//Offline Bundle-ök listája betöltése
			offlineBundleManager.LoadOfflineBundleList();

			if (useGUIServerLoader) GetComponent<Camera>().enabled = true;
			
			// Development modes download without secure-protocol forcing; TelriLia loads set the
			// forcing again from their JSON.
			if (IsInModeGroup(RenderPlayerModeGroups.Development) && downloadManager != null) {
				downloadManager.SetSecureProtocolForcing(false);
			}
		}
	}
	
	public virtual void OnApplicationQuit()
	{
		// Notifies the host before teardown; ClearRunningScene does all its destruction before its
		// single yield, so the scene is cleared before the downloaded files are deleted.
		if (externalCommunication) {
			externalCommunication.OnSendJsonMsgToTelriLia(new object[] {
				"{\"OnUnityExit\":{}}"
			});
		}

		SetResolutionSettingsBeforeClose();
		StartCoroutine(ClearRunningScene());

		if (downloadManager) {
			downloadManager.DeleteDownloadedFiles();
		}
	}

	/// <summary>
	/// Expects an ApplicationQuitEvent in _params[0]; a missing or empty array only logs a warning.
	/// </summary>
	public virtual IEnumerator OnExternalApplicationQuit(object[] _params)
	{
		if (_params != null && _params.Length > 0) {
			ApplicationQuitEvent @event = (ApplicationQuitEvent) _params[0];

			// GalvoDex mobile: when the app was opened from outside, the toolbar button shows the
			// quit dialog, and Escape or the dialog's yes button quits.
			if (playerMode == RenderPlayerMode.GalvoDex_Ios || playerMode == RenderPlayerMode.GalvoDex_Android || playerMode == RenderPlayerMode.GalvoDex_Android_Chinese) {
				if (externalCommunication.WasExternalOpening()) {
					if (@event == ApplicationQuitEvent.ToolBarExitButton && k.windowDialogManager) {
						k.windowDialogManager.ShowQuitWindowDialog();  
					} else if (@event == ApplicationQuitEvent.EscapeKeyCode || @event == ApplicationQuitEvent.QuitDialogWindowYes) {
						Application.Quit();
					}
				} else {
					// When opened from inside the app, the player returns to the free-view canvas:
					// portrait first, one frame for the orientation to apply, then the resolution
					// is reset and the scene cleared.
					if (@event == ApplicationQuitEvent.ToolBarExitButton || @event == ApplicationQuitEvent.EscapeKeyCode) {
						Screen.orientation = ScreenOrientation.Portrait;
						
						yield return new WaitForEndOfFrame();
						
						FindObjectOfType<kScreen>().SetResolution();
						
						StartCoroutine(ClearRunningScene());

						if (galvoDexFreeViewCanvas != null) {
							galvoDexFreeViewCanvas.gameObject.SetActive(true);
							galvoDexFreeViewCanvas.GetComponent<GalvoDexFreeViewManager>().OnExit3D();
						}
						
						SetVirtualCameraMenuVisible(false);
					}
				}
			} else if (playerMode != RenderPlayerMode.TelriLia_Windows) {
				if (returnToMenu3D) {
					// Leaving a project that was opened from the 3D menu reopens the menu; leaving
					// the menu itself resets the dev menu and both project ids.
					if (mainBundleName != menu3DProjectID && previousProjectID == menu3DProjectID) {
						this.OnExternalExecuteMenu3D(new object[] {});
					} else {
						if (mainBundleName == menu3DProjectID) {
							devGUI.SetDevelopmentMenuToMain();
							kService.fromMenu3D = false;
						}

						previousProjectID = string.Empty;
						mainBundleName = string.Empty;

						StartCoroutine(ClearRunningScene());
					}
				} else {
					StartCoroutine(ClearRunningScene());
				}
			}
		} else {
			RenderSharp.Debug.Log("FIGYELEM: OnExternalApplicationQuit(event : ApplicationQuitEvent) helytelen paraméterezés");
		}
	}

	/// <summary>
	/// Same return path as an in-app quit, but unconditional; the free-view canvas is either
	/// initialized with the preferred language or told which scene was quit, with _params passed
	/// through.
	/// </summary>
	public virtual IEnumerator OnQuitToApp(object[] _params)
	{
		Screen.orientation = ScreenOrientation.Portrait;
		
		yield return new WaitForEndOfFrame();
		
		FindObjectOfType<kScreen>().SetResolution();

		StartCoroutine(ClearRunningScene());
		SetVirtualCameraMenuVisible(false);
		
		galvoDexFreeViewCanvas.gameObject.SetActive(true);
		
		// The placeholder loading object is destroyed with a three-second delay.
		if (GameObject.Find("FakeUnityLoading")) Destroy(GameObject.Find("FakeUnityLoading"), 3);

		if (!galvoDexFreeViewCanvas.initialized) {
			StartCoroutine(galvoDexFreeViewCanvas.InitLangAndDoAction(GetPreferableLanguage(), _params, false));
		} else {
			StartCoroutine(galvoDexFreeViewCanvas.OnQuitFromScene(_params));
		}
	}
	
	/// <summary>
	/// _params[0] must be a RelatedStruct whose category has at least two "/" parts, for example
	/// "MOZ/tool" gives the main and sub category for the fade-out.
	/// </summary>
	public virtual void OnExecuteRelated(object[] _params)
	{
		RelatedStruct _related = _params[0] as RelatedStruct;

		LoaderObjectManager _lom = FindObjectOfType(typeof(LoaderObjectManager)) as LoaderObjectManager;
		
		if (_lom) {
			string[] _catParts = _related.category.Split("/"[0]);

			_lom.DoFadeOut(_catParts[0], _catParts[1], _related.id);
			
			// The load continues in DoExecuteRelated only when OnCameraChanged reaches the loader
			// camera.
			pendingMessage = new GameObjectReSendMessageStruct("DoExecuteRelated", _params);
		} else {
			StartCoroutine(DoExecuteRelated(_params));
		}
	}

	/// <summary>
	/// An optional string in _params[1] names the init button to start with; without it the init
	/// button is removed from the generated JSON.
	/// </summary>
	public virtual IEnumerator DoExecuteRelated(object[] _params)
	{
		RelatedStruct _related = _params[0] as RelatedStruct;

		string startButton = string.Empty;
		
		if (_params.Length > 1) {
			startButton = _params[1] as string;
		}

		yield return new WaitForEndOfFrame();

		// Development loads go straight to the test server, using category "main/sub" plus "/" as
		// the directory.
		if (IsInModeGroup(RenderPlayerModeGroups.Development)) {
			directory = _related.category + "/";
			
			//A bundlenév szerint betölti a fájlt - direktív szerint back-re vagy baseUrl-re
			StartCoroutine(LoadFromTestServer(_related.id));
		} else {
			string relatedBase = string.Empty;
			
			// relatedImgAddress comes from dbinit first and from the service data second; a value
			// without a protocol is prefixed with the data source base URL.
			if (kJson.JsonContainsKey(kData.dbinit, "settings/relatedImgAddress")) {
				relatedBase = kJson.JsonToString(kData.dbinit["settings"]["relatedImgAddress"]);
			} else if (kJson.JsonContainsKey(kData.service, "settings/relatedImgAddress")) {
				relatedBase = kJson.JsonToString(kData.service["settings"]["relatedImgAddress"]);
			}
			
			string baseUrl = k.dataSource.GetBaseUrl();
			
			if (!kUtils.HasProtocol(relatedBase)) {
				relatedBase = (baseUrl + relatedBase);
			}
			
			// If the current bundle came from the development server, related bundles are loaded
			// from there too.
			if (bundleUrl.StartsWith(devGUI.developmentBundleBaseUrl)) {
				relatedBase = devGUI.developmentBundleBaseUrl.TrimEnd("/"[0]);
			}
			
			JsonData valdatroJson = k.jsonDataConverter.ParseServiceStateIntoTelriLiaJson(kData.service, kData.dbinit, false, false);
			
			if (kUtils.StringEmpty(startButton)) {
				k.jsonDataConverter.RemoveInitButtonFromValdatroJson(valdatroJson);
			} else {
				k.jsonDataConverter.SetInitButton(valdatroJson, startButton);
			}
			
			string param = JsonMapper.ToJson(valdatroJson);
			// Splices bundleUrl in as the first key: for ToJson output {"a":1}, Substring(1,
			// Length-1) gives "a":1}, and the result is {"bundleUrl":"base/main/sub/id","a":1}.
			param = "{\"bundleUrl\":\"" + relatedBase + "/" + _related.category + "/" + _related.id + "\"," + param.Substring(1, param.Length - 1);

			RenderSharp.Debug.Log(param);
			
			StartCoroutine(LoadBundleFromTelriLia(param));
		}

		// Cleared after either branch starts its load coroutine, without waiting for that load to
		// finish.
		devGUI.levelUpdated = false;
	}
	
	public virtual void CheckAccessAndLoadBundle(object[] _params)
	{
		// Outside TelriLia, when the access manager uses the Galvodex API, it decides whether the
		// bundle may open and receives the same parameters.
		if (!kGlobals.telrilia && k.galvoDexSceneAccessManager.GetUsingGalvodexApi()) {
			StartCoroutine(k.galvoDexSceneAccessManager.RequestOpenBundle(_params));
		} else {
			LoadBundle(_params);
		}
	}

	/// <summary>
	/// _params holds the bundle URL, the scene id and, for DoLoadBundle, an optional base64
	/// parameter string.
	/// </summary>
	public virtual void LoadBundle(object[] _params)
	{
		string __bundleUrl = _params[0] as string;
		
		string __sceneId = _params[1] as string;

		LoaderObjectManager _lom = FindObjectOfType(typeof(LoaderObjectManager)) as LoaderObjectManager;
		
		if (_lom) {
			string mainCategory = string.Empty;
			
			string subCategory = string.Empty;
			
			// The two URL segments before the one equal to the scene id are the categories:
			// ".../MOZ/tool/abc" with id "abc" gives "MOZ" and "tool"; if no segment matches, both
			// stay empty.
			string[] __urlTokens = __bundleUrl.Split("/"[0]);

			for (int i = 0, _iSize = __urlTokens.Length; i < _iSize; i++) {
				if (kUtils.StringsEqual(__urlTokens[i], __sceneId) && i >= 2) {
					mainCategory = __urlTokens[i - 2];
					subCategory = __urlTokens[i - 1];
				}
			}

			_lom.DoFadeOut(mainCategory, subCategory, __sceneId);
			
			// The load continues in DoLoadBundle only when OnCameraChanged reaches the loader
			// camera.
			pendingMessage = new GameObjectReSendMessageStruct("DoLoadBundle", _params);
		} else {
			StartCoroutine(DoLoadBundle(_params));
		}
	}
	
	/// <summary>
	/// A login token takes precedence over the session id: with token "abc" the result is
	/// "?login_token=abc&amp;" followed by the version key and "prefix.version.build"; otherwise
	/// PHPSESSID and SID both carry the session id.
	/// </summary>
	public virtual string CreateUrlSessionPostFix()
	{
		string postFix = string.Empty;
		
		if (string.IsNullOrEmpty(loginToken)) {
			postFix = ("?PHPSESSID=" + sessionID + "&SID=" + sessionID);
		} else {
			postFix = ("?login_token=" + loginToken);
		}
		
		postFix += ("&" + kConstants.RENDERPLAYER_VERSION_ID + "=" + renderPlayer.versionNumberPrefix + "." + renderPlayer.versionNumber + "." + renderPlayer.buildNumber);
		
		return postFix;
	}
	
	public virtual string GetLoginToken()
	{
		return loginToken;
	}
	
	public virtual void SetLoginToken(string _loginToken)
	{
		// Both setters rebuild the postfix at once, which drops a telrilia_query that was appended
		// earlier.
		loginToken = _loginToken;
		
		SetUrlSessionPostFix(CreateUrlSessionPostFix());
	}
	
	public virtual void SetSessionID(string _sessionID)
	{
		sessionID = _sessionID;
		
		SetUrlSessionPostFix(CreateUrlSessionPostFix());
	}
	
	public virtual string GetSessionID()
	{
		return sessionID;
	}
	
	public virtual void SetSpecialAccount(object[] _params)
	{
		// _params must hold the username and then the password; non-string values become null.
		specialAccountUsername = _params[0] as string;
		specialAccountPassword = _params[1] as string;
	}
	
	public virtual string[] GetSpecialAccount()
	{
		return new string[] { specialAccountUsername, specialAccountPassword };
	}

	public virtual bool HasSpecialAccount()
	{
		// Counts as present when either the username or the password is non-empty.
		return !kUtils.StringEmpty(specialAccountUsername) || !kUtils.StringEmpty(specialAccountPassword);
	}
	
	/// <summary>
	/// The third parameter is base64 JSON; only locals/initButton is read from it, and a parse
	/// failure just leaves startButton empty.
	/// </summary>
	public virtual IEnumerator DoLoadBundle(object[] _params)
	{
		string __bundleUrl = _params[0] as string;
		
		//Az SCENE_ID kinyerése a páraméterezésből
		string __sceneId = _params[1] as string;
		
		//Event Bundle Param
		string __bundleParams = _params[2] as string;

		string startButton = string.Empty;
		
		if (!string.IsNullOrEmpty(__bundleParams)) {
			__bundleParams = kConverter.DecodeBase64(__bundleParams);
			
			JsonData _bundleParamsJson = null;
			
			try {
				_bundleParamsJson = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(__bundleParams));
			} catch (Exception e) {}
			
			if (_bundleParamsJson != null) {
				if (kJson.JsonContainsKey(_bundleParamsJson, "locals/initButton")) {
					startButton = kJson.JsonToString(_bundleParamsJson["locals"]["initButton"]);	
				}
			}
		}

		yield return new WaitForEndOfFrame();
		
		// Development: the two URL segments before the scene id become the test-server directory,
		// in the same way as in LoadBundle.
		if (IsInModeGroup(RenderPlayerModeGroups.Development)) {
			string[] __urlTokens = __bundleUrl.Split("/"[0]);

			for (int i = 0, _iSize = __urlTokens.Length; i < _iSize; i++) {
				if (kUtils.StringsEqual(__urlTokens[i], __sceneId) && i >= 2) {
					directory = __urlTokens[i - 2] + "/" + __urlTokens[i - 1] + "/";
				}
			}
			
			//A bundlenév szerint betölti a fájlt - direktív szerint back-re vagy baseUrl-re
			StartCoroutine(LoadFromTestServer(__sceneId));
		} else {
			JsonData valdatroJson = k.jsonDataConverter.ParseServiceStateIntoTelriLiaJson(kData.service, kData.dbinit, false, false);
			
			if (string.IsNullOrEmpty(startButton)) {
				k.jsonDataConverter.RemoveInitButtonFromValdatroJson(valdatroJson);
			} else {
				k.jsonDataConverter.SetInitButton(valdatroJson, startButton);
			}
			
			string param = JsonMapper.ToJson(valdatroJson);
			// Same splice as in DoExecuteRelated, with the passed URL used as it is.
			param = "{\"bundleUrl\":\"" + __bundleUrl + "\"," + param.Substring(1, param.Length - 1);
			
			RenderSharp.Debug.Log(param);
			
			StartCoroutine(LoadBundleFromTelriLia(param));
		}

		devGUI.levelUpdated = false;
	}
	
	public virtual void LoadPreviousBundle()
	{
		if (bundleUrlHistoryId > 0) {
			string[] tmp = bundleUrlHistory[bundleUrlHistoryId - 1].Split("#"[0]);
			string aTmp = tmp[0];
			aTmp = aTmp.Split("/"[0])[aTmp.Split("/"[0]).Length - 1];
			
			string _startButton = string.Empty;
			
			if (tmp.Length > 1) _startButton = tmp[tmp.Length - 1];
			
			object[] _params = new string[] { tmp[0], aTmp, _startButton };
			
			goingBackInHistory = true;
			
			this.CheckAccessAndLoadBundle(_params);
		}
	}
	
	/// <summary>
	/// No flag is set: when the loaded URL equals the next entry, UpdateBundleUrlHistory just
	/// advances the index.
	/// </summary>
	public virtual void LoadNextBundle()
	{
		if (bundleUrlHistoryId < bundleUrlHistory.Length - 1) {
			string[] tmp = bundleUrlHistory[bundleUrlHistoryId + 1].Split("#"[0]);
			string aTmp = tmp[0];
			aTmp = aTmp.Split("/"[0])[aTmp.Split("/"[0]).Length - 1];
			
			string _startButton = string.Empty;
			
			if (tmp.Length > 1) _startButton = tmp[tmp.Length - 1];
			
			object[] _params = new string[] { tmp[0], aTmp, _startButton };
			
			this.CheckAccessAndLoadBundle(_params);
		}
	}
	
	public virtual IEnumerator RequestForBundleHistory()
	{
		// Waits five frames before passing the history length and index to the toolbar.
		yield return StartCoroutine(kUtils.WaitFrames(5));
		
		k.toolBar.SetBundleHistory(bundleUrlHistory.Length, bundleUrlHistoryId);
	}

	public virtual void OnReady(object[] _params)
	{
	}

	public virtual void OnCameraChanged(object[] _params)
	{
		// Only _toCamera is used; the casts still require all five parameters with the expected
		// types.
		kCameraControl _fromCamera = _params[0] as kCameraControl;
		kCameraControl _toCamera = _params[1] as kCameraControl;
		CameraChangeMethod _method = (CameraChangeMethod) _params[2];
		FlyingStruct _flyingData = _params[3] as FlyingStruct;
		FadingStruct _fadingData = _params[4] as FadingStruct;
		
		// Reaching the loader camera means the fade-out has finished, so the request deferred by
		// LoadBundle, OnExecuteRelated or OnExternalExecuteMenu3D is sent now.
		if (_toCamera.name == kConstants.LOADER_CAMERA_OBJECT && pendingMessage != null) {
			gameObject.SendMessage(pendingMessage.functionName, pendingMessage.parameters, SendMessageOptions.DontRequireReceiver);
			pendingMessage = null;
		}
	}

	public virtual void OnDataLoadError(object[] _params)
	{
		// Errors are shown only if the scene has not started yet; _params[1] is the error text
		// that is mapped to an error id.
		string _errorMessage = _params[1] as string;
		
		//Ha nem volt sikeres a bundle betöltése, akkor megjelöljük sikertelenként - csak galvodex-nél jelenjen meg
		if (!kGlobals.sceneStarted) {
			if (!kUtils.StringEmpty(_errorMessage)) {
				this.SetBundleLoadFailedErrorIdFromWWWError(_errorMessage);
				this.BundleLoadFailedDisplay(false, bundleLoadFailedErrorId);
			} else {
				this.BundleLoadFailedDisplay(false, "errorUnknown");
			}
		}
		
		if (drawToolLoader) {
			drawToolLoader.Close();
		}
	}

	public virtual void OnExternalExecuteMenu3D(object[] _params)
	{
		LoaderObjectManager _lom = FindObjectOfType(typeof(LoaderObjectManager)) as LoaderObjectManager;
		
		if (_lom) {
			// The 3D menu always fades out toward the "3dmenu" loader and continues in
			// DoExternalExecuteMenu3D.
			StartCoroutine(_lom.DoFadeOut("3dmenu"));
			
			pendingMessage = new GameObjectReSendMessageStruct("DoExternalExecuteMenu3D", _params);
		} else {
			this.DoExternalExecuteMenu3D(_params);
		}
	}
	
	public virtual void DoExternalExecuteMenu3D(object[] _params)
	{
		// Builds the same RelatedStruct that OnExecuteRelated expects, with category
		// menu3DMainCategory/menu3DSubCategory and id menu3DProjectID.
		RelatedStruct _related = new RelatedStruct();
		_related.id = menu3DProjectID;
		_related.category = menu3DMainCategory + "/" + menu3DSubCategory;
		
		object[] _relatedParams = new RelatedStruct[] { _related };
		StartCoroutine(DoExecuteRelated(_relatedParams));
	}

	/// <summary>
	/// Everything before the final yield runs as soon as StartCoroutine is called, so callers can
	/// rely on the scene being empty right after starting it.
	/// </summary>
	public virtual IEnumerator ClearRunningScene()
	{
		//SceneState-meghívás
		if (sceneStateManager) {
			sceneStateManager.SetJson("{}");
		}
		sceneId = string.Empty;

		// Keeps the outgoing URL; LoadFromTestServer compares its path with this to decide whether
		// to keep the loaded bundle.
		lastBundleUrl = bundleUrl;

		forceInternalDataMode = false;

		WriteLog("ClearRunningScene");

		devGUI.GiveConsoleLogHandlingToPlayer();

		if (bundleGameObject) {
			bundleGameObject.SetActive(false);
			DestroyImmediate(bundleGameObject);
		}

		// Unload(true) also destroys objects created from each bundle, and the download behind
		// each bundle is disposed before its component is destroyed.
		RenderPlayerBundleWWW[] bundleWWWs = FindObjectsOfType(typeof(RenderPlayerBundleWWW)) as RenderPlayerBundleWWW[];
		
		for (int i = 0, _iSize = bundleWWWs.Length; i < _iSize; i++) {
			if (bundleWWWs[i].assetBundle) bundleWWWs[i].assetBundle.Unload(true);
			bundleWWWs[i].GetDownload().Dispose();
			Destroy(bundleWWWs[i]);
		}
		
		GC.Collect();

		bundles = new RenderPlayerBundleWWW[] {};

		//Scene komponensek eltávolítása
		GameObject[] objects = FindObjectsOfType<GameObject>();
		bool keep = false;
		
		for (int i = 0, _iSize = objects.Length; i < _iSize; i++) {
			keep = false;

			if (objects[i] && !objects[i].transform.parent) {
				for (int j = 0, _jSize = keepTheseObjects.Length; j < _jSize; j++) {
					if (objects[i] == keepTheseObjects[j]) {
						keep = true;
						break;
					}
				}

				if (!keep) {
					DestroyImmediate(objects[i]);
				}
			}
		}

		// Marks nothing as running, both here and in externalCommunication, and empties
		// currentLang so the next scene loads its narration again.
		SetBundleRun(false);
		currentLang = string.Empty;
		
		if (useGUIServerLoader) {
			GetComponent<Camera>().enabled = true;
			projectFilter.SetProjectFilter(string.Empty);
		}

		//Offline módban szükséges a bundlewww-k betöltésének előkézsítése
		if (offlineBundleManager) {
			offlineBundleManager.DoClearOfflineBundlesOnNextAction();
		}

		//Letöltések
		if (downloadManager != null) downloadManager.ClearDownloads();
		
		//A rajzeszöz bezárása
		if (drawToolLoader) {
			drawToolLoader.Close();
		}

		//Cache fenntartás
		if (downloadManager) {
			downloadManager.SetCacheMaintanceNeeded(true);
		}

		//Felesleges objektumok unloadolása
		yield return Resources.UnloadUnusedAssets();
	}
	
	//reload after the error - when quality was set
	public virtual void ReloadScene()
	{
		// Clears the guard and the loading flag so that LoadBundleFromTelriLia accepts the same
		// JSON again, after the error panel is hidden.
		loadingInProgress = false;
		SetBundleIsLoading(false);
		BundleLoadFailedHide();

		StartCoroutine(LoadBundleFromTelriLia(lastTelriLiaJson));
	}

	/// <summary>
	/// Runs at the start of each TelriLia load: if the current history entry is the scene still on
	/// screen, "#" plus base64 of {"locals":{"initButton":"id"}} is appended, so going back reopens
	/// at that button; repeated calls add more fragments, and only the last one is used later.
	/// </summary>
	public virtual void AddCurrentButtonToHistory()
	{
		if (bundleUrlHistory.Length > bundleUrlHistoryId) {
			string[] tmp = bundleUrlHistory[bundleUrlHistoryId].Split("/"[0]);
			string sceneId = tmp[tmp.Length - 1].Split("#"[0])[0];
			
			if (kUtils.StringsEqual(sceneId, k.data.GetSceneId()) && k.controlButtons.GetCurrentButton() != null) {
				bundleUrlHistory[bundleUrlHistoryId] += "#" + kConverter.EncodeBase64("{\"locals\":{\"initButton\":\"" + k.controlButtons.GetCurrentButton().id + "\"}}");
			}
		}
	}
	
	/// <summary>
	/// Averages two diagonal estimates in inches, one from Screen.dpi and one from the mean of
	/// xdpi, ydpi, densityDpi and Screen.dpi; outside Android the Java call throws and the fallback
	/// is used.
	/// </summary>
	public virtual float CheckScreenPhysicalSize()
	{
		float _retVal = 0f;
		
		float diagonalPixels = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
		
		try {
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject displayMetrics = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")
																			.Call<AndroidJavaObject>("getApplicationContext")
																					.Call<AndroidJavaObject>("getResources")
																							.Call<AndroidJavaObject>("getDisplayMetrics");
			
			float xdpi = displayMetrics.Get<float>("xdpi");
			float ydpi = displayMetrics.Get<float>("ydpi");
			int densityDpi = displayMetrics.Get<int>("densityDpi");

			float physicalSize1 = diagonalPixels / Screen.dpi;
			float physicalSize2 = diagonalPixels / ((xdpi + ydpi + densityDpi + Screen.dpi) * 0.25f);
			
			_retVal = (physicalSize1 + physicalSize2) * 0.5f;
		} catch (Exception e) {
			// Fallback example: 1920x1080 gives a diagonal of about 2202.9 pixels, and with an
			// unknown dpi of 0 it is divided by 160, giving about 13.77.
			_retVal = diagonalPixels / (Screen.dpi <= 1 ? 160.0f : Screen.dpi);
		}
		
		return _retVal;
	}

	/// <summary>
	/// The main load path; a call made while another load runs only logs, and each accepted call
	/// clears the scene first and stores its JSON for ReloadScene.
	/// </summary>
	public virtual IEnumerator LoadBundleFromTelriLia(string telriLiaJson)
	{
		string urlTmp = null;

		bool loadSuccess = false;
		
		bool streamingAssets = false;

		RenderPlayerBundleWWW langTextBundle = null;
		
		JsonData json = null;

		bool jsonError = false;
		
		string skin = string.Empty;
		
		string servicePath = string.Empty;
		
		// The dev flag fixes both base URLs before parsing, which makes the globals/baseUrl and
		// globals/authBaseUrl values below be ignored.
		string baseUrl = useDevBaseUrl ? "https://dev.eduportal.example" : string.Empty;

		string authBaseUrl = useDevBaseUrl ? "https://dev.eduportal.example" : string.Empty;

		if (useDevBaseUrl) {
			baseUrlFromParams = baseUrl;
			authBaseUrlFromParams = authBaseUrl;
		}

		if (!loadingInProgress) {
			// Must run before bundleUrl is replaced by the new value, so the init button is stored
			// on the entry that is being left.
			AddCurrentButtonToHistory();
			
			lastTelriLiaJson = telriLiaJson;
			kGlobals.telrilia = GetTelriliaMode();
			
			// Clearing happens synchronously before the flags are set, so only the new bundle's
			// objects remain in the scene.
			StartCoroutine(ClearRunningScene());
			
			loadingInProgress = true;
			SetBundleIsLoading(true);
			
			// Loaded scenes are allowed to rotate between the two landscape orientations only.
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;

			lastSession = PlayerPrefs.GetString(kConstants.PLAYERPREFS_LAST_TELRILIA_SESSION_ID);
			
			try {
				hijacked = false;

				//A passzolt String feldolgozása
				json = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(telriLiaJson));
				
				//A json-ből a bundle elérési útvonal kinyerése - .../SCENE_ID/index.html esetén .../SCENE_ID
				bundleUrl = ((IJsonWrapper) json["bundleUrl"]).GetString().Replace("/index.html", string.Empty);
				
				// A trailing "/index.html" has already been removed, so ".../SCENE_ID/index.html"
				// becomes ".../SCENE_ID".
				WriteLog("Bundle URL: " + bundleUrl);

				//Part of online bundle url
				if (((IDictionary) json).Contains("onlineBundleUrl")) {
					onlineBundleUrl = ((IJsonWrapper) json["onlineBundleUrl"]).GetString().Replace("/index.html", string.Empty);
					RenderSharp.Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!" + "RenderPlayer - onlineBundleUrl = " + onlineBundleUrl);
				}

				string _urlBase = bundleUrl.Replace(kConstants.PROTOCOL_HTTPS, string.Empty).Replace(kConstants.PROTOCOL_HTTP, string.Empty).Replace(kConstants.PROTOCOL_FILE, string.Empty).Split("/"[0])[0];
				// Flags URLs whose host contains none of the three expected domain fragments.
				if (_urlBase.IndexOf("eduportal.example") < 0 && _urlBase.IndexOf("eduportal-hu.example") < 0 && _urlBase.IndexOf("eduportal-cn.example") < 0) {
					hijacked = true;
				}

				if (useDevBaseUrl) {
					bundleUrl = bundleUrl.Replace("www.", string.Empty).Replace("eduportal.example", "dev.eduportal.example").Replace("eduportal-hu.example", "dev.eduportal.example").Replace("eduportal-cn.example", "dev.eduportal.example");
				}

				if (((IDictionary) json).Contains("sceneState")) {
					hasSceneState = true;
				} else {
					hasSceneState = false;
				}

				//Secure protocol forcing
				if (((IDictionary) json).Contains("ns")) {
					// "ns": true turns secure-protocol forcing off; without the key, forcing is
					// on.
					downloadManager.SetSecureProtocolForcing(!((IJsonWrapper) json["ns"]).GetBoolean());
				} else {
					downloadManager.SetSecureProtocolForcing(true);
				}

				//Kids mode
				if (kJson.JsonContainsKey(json, "globals/age_group")) {
					string ageGroup = kJson.JsonToString(json["globals"]["age_group"]);
					kidsMode = kUtils.StringsEqual(ageGroup, "kids");
				}

				// A non-empty locals/initButton turns kids mode off even when age_group is "kids".
				if (kJson.JsonContainsKey(json, "locals/initButton") && !string.IsNullOrEmpty(kJson.JsonToString(json["locals"]["initButton"]))) {
					kidsMode = false;
				}
				
				//A login_token kimentése
				if (((IDictionary) json).Contains("login_token")) {
					// Stored directly; the postfix includes it only when CreateUrlSessionPostFix
					// runs again, for example in the SetSessionID calls below.
					loginToken = ((IJsonWrapper) json["login_token"]).GetString();
				}

				//A sessionID kimentése
				if (((IDictionary) json).Contains("sessionID")) {
					// sessionID, bookSessionID and webSessionID are applied in this order, so the
					// last one present wins and the postfix is rebuilt each time.
					SetSessionID(((IJsonWrapper) json["sessionID"]).GetString());
				}
				
				//A bookSessionID kimentése
				if (((IDictionary) json).Contains("bookSessionID")) {
					SetSessionID(((IJsonWrapper) json["bookSessionID"]).GetString());
				}
				
				//A webSessionID kimentése
				if (((IDictionary) json).Contains("webSessionID")) {
					SetSessionID(((IJsonWrapper) json["webSessionID"]).GetString());
				}
				
				if (((IDictionary) json).Contains("telrilia_query")) {
					string query = ((IJsonWrapper) json["telrilia_query"]).GetString();
					
					// Appended with "&" when a postfix already exists and with "?" otherwise.
					if (urlSessionPostFix != string.Empty) {
						urlSessionPostFix += ("&telrilia_query=" + query);
					} else {
						urlSessionPostFix += ("?telrilia_query=" + query);
					}
				}
				
				if (((IDictionary) json).Contains("globals") && ((IDictionary) json["globals"]).Contains("skin")) {
					skin = kJson.JsonToString(json["globals"]["skin"]);
				}
				
				if (((IDictionary) json).Contains("globals")) {
					if (((IDictionary) json["globals"]).Contains("language")) langId = kJson.JsonToString(json["globals"]["language"]);
					if (((IDictionary) json["globals"]).Contains("fallbackLanguage")) fallbackLangId = kJson.JsonToString(json["globals"]["fallbackLanguage"]);
					
					// Params base URLs are used only when dev mode did not set them, and they are
					// also stored in PlayerPrefs.
					if (string.IsNullOrEmpty(baseUrl) && ((IDictionary) json["globals"]).Contains("baseUrl")) {
						baseUrl = kJson.JsonToString(json["globals"]["baseUrl"]);
						baseUrlFromParams = baseUrl;
						
						PlayerPrefs.SetString(kConstants.PLAYERPREFS_BASE_URL, baseUrl);
					}
					
					if (string.IsNullOrEmpty(authBaseUrl) && ((IDictionary) json["globals"]).Contains("authBaseUrl")) {
						authBaseUrl = kJson.JsonToString(json["globals"]["authBaseUrl"]);
						authBaseUrlFromParams = authBaseUrl;
						
						PlayerPrefs.SetString(kConstants.PLAYERPREFS_AUTH_BASE_URL, authBaseUrl);
					}
				}
				
				if (((IDictionary) json).Contains("servicePath")) servicePath = kJson.JsonToString(json["servicePath"]);
			} catch (Exception e1) {
				RenderSharp.Debug.Log(e1);
				// Any exception in parsing, including a missing bundleUrl key, skips the whole
				// load and leads to the errorUnknown display.
				jsonError = true;
			}
			
			if (!jsonError) {
				if (!string.IsNullOrEmpty(bundleUrl) && bundleUrl != string.Empty) {
					bundleUrl = bundleUrl.TrimEnd("/"[0]);

					// Decided per URL; GetUsingGalvodexApi also reads this value.
					useGalvodexApi = !GalvoDexSceneAccessManager.IsUrlExcluded(bundleUrl);

					if (bundleUrl.Contains("appdatapath://")) {
						bundleUrl = kConstants.PROTOCOL_FILE + Application.dataPath + "/" + bundleUrl.Replace("appdatapath://", string.Empty);
					}
					
					if (bundleUrl.Contains("streamingassets://")) {
						streamingAssets = true;
						bundleUrl = Application.streamingAssetsPath + "/" + bundleUrl.Replace("streamingassets://", string.Empty);
					}

					if (bundleUrl.Contains("file://")) {
						// Local folders are checked for the bundle sub-directory; jar: URLs, which
						// Directory.Exists cannot look into, keep it.
						if (System.IO.Directory.Exists(bundleUrl.Replace(FILE_PREFIX, string.Empty).Replace("file://", string.Empty) + kConstants.BUNDLE_SUB_DIR) || bundleUrl.Contains("jar:")) {
							bundleDir = kConstants.BUNDLE_SUB_DIR;
						} else {
							bundleDir = string.Empty;
						}
						
						// Bundles from local files are always loaded without the cache.
						ignoreCachedBundleLoading = true;
					}

					if (bundleUrl.Contains("iosappgroup://")) {
						RenderSharp.Debug.Log("IOS AppGroupos betöltés megkezdése");
						TelriLiaIosGroupManager iOSManager = gameObject.AddComponent (typeof(TelriLiaIosGroupManager)) as TelriLiaIosGroupManager;
						// The iOS app-group manager is added to this GameObject and resolves the
						// URL; caching is skipped for the result.
						bundleUrl = iOSManager.GetURL(bundleUrl);
						ignoreCachedBundleLoading = true;
					}
						
					string[] urlTokens = bundleUrl.Split("/"[0]);
					// The last URL segment is the bundle id: ".../MOZ/tool/abc" gives "abc".
					string bundleID = urlTokens[urlTokens.Length - 1];
					
					//SceneId láthatósága kívülre
					sceneId = bundleID;

					// Init request: the base URL comes from params, service or canvas, and the
					// auth URL falls back to the params value and then to the base URL.
					if (GetUsingGalvodexApi()) {
						//BaseUrl beállítása
						if (string.IsNullOrEmpty(baseUrl)) baseUrl = GetBaseUrl();
						
						//AuthBaseUrl beállítása
						if (string.IsNullOrEmpty(authBaseUrl)) {
							authBaseUrl = GetAuthBaseUrl();
							
							if (string.IsNullOrEmpty(authBaseUrl) && !string.IsNullOrEmpty(authBaseUrlFromParams)) {
								authBaseUrl = authBaseUrlFromParams;
							}
						}
						
						//ha nincs alapból beállítva, akkor a baseUrl-re állítjuk
						if (string.IsNullOrEmpty(authBaseUrl)) authBaseUrl = baseUrl;
						
						//The old GET - via URL
						string galvodexInitUrl = baseUrl;
						
						// When the base URL already ends with "/", the constant's first character
						// is dropped before it is appended.
						if (galvodexInitUrl.LastIndexOf("/") == (galvodexInitUrl.Length - 1)) {
							galvodexInitUrl += kConstants.GALVODEX_INIT_M3D_APP_URL.Substring(1, kConstants.GALVODEX_INIT_M3D_APP_URL.Length - 1);
						} else {
							galvodexInitUrl += kConstants.GALVODEX_INIT_M3D_APP_URL;
						}
						
						string galvodexInitUrlParams = string.Empty;
						
						galvodexInitUrlParams += "{";
						// The request body sends login_token when one is known, otherwise
						// session_id.
						galvodexInitUrlParams += (!string.IsNullOrEmpty(loginToken) ? "\"login_token\":\"" + loginToken + "\"" : "\"session_id\":\"" + sessionID + "\"");
						galvodexInitUrlParams += (",\"scene_id\":\"" + sceneId + "\"");
						galvodexInitUrlParams += (",\"version\":\"" + renderPlayer.versionNumberPrefix + "." + renderPlayer.versionNumber + "." + renderPlayer.buildNumber + "\"");
						galvodexInitUrlParams += (",\"platform\":\"" + GetPlatformFromPlayerMode(playerMode) + "\"");

						string origin = string.Empty;

						// origin is development, telrilia, app (opened from the free-view canvas)
						// or browser, in that order of priority.
						if (IsInModeGroup(RenderPlayerModeGroups.Development)) {
							origin = "development";
						} else if (GetTelriliaMode()) {
							origin = "telrilia";
						} else {
							origin = !isExternalOpen ? "app" : "browser";
						}

						galvodexInitUrlParams += (",\"origin\":\"" + origin + "\"");
						galvodexInitUrlParams += (",\"display_pixel_size\":\"" + Screen.currentResolution.width + "x" + Screen.currentResolution.height + "\"");
						galvodexInitUrlParams += (",\"display_physical_size\":\"" + GetScreenPhysicalSize() + "\"");
						galvodexInitUrlParams += (",\"window_size\":\"" + Screen.width + "x" + Screen.height + "\"");
						
						string deviceType = "desktop";
						
						// Tablet or phone depends only on GetScreenPhysicalSize compared with
						// kConstants.TABLET_MINIMUM_PHYSICAL_SCREEN_SIZE.
						deviceType = !IsDeviceTablet() ? "phone" : "tablet";
						
						galvodexInitUrlParams += (",\"device_type\":\"" + deviceType + "\"");
						
						galvodexInitUrlParams += "}";
						
						// The JSON object is sent base64-encoded as the whole query string.
						galvodexInitUrl += "?" + kConverter.EncodeBase64(galvodexInitUrlParams);

						CheckScreenPhysicalSize();
						
						//The GET proccess
						DownloadStruct www = downloadManager.CreateDownload(galvodexInitUrl, false);
						// Only the error is used: a failed request sets hasGalvodex to false, and
						// the load continues either way.
						yield return StartCoroutine(www.WaitForDownload());

						if (!string.IsNullOrEmpty(www.error)) {
							hasGalvodex = false;
						}
					}
					
					// Creates the loader screen and sets the categories before any bundle
					// download.
					Prepare3DLoading(bundleUrl, skin, bundleID);
					
					WriteLog("Valdatro bundle open: " + bundleUrl + "____________________");

					// dbinit decides the data mode: found means external data, missing means
					// internal data with a language-text bundle.
					DownloadStruct dbinitWWW = downloadManager.CreateDownload(bundleUrl + "/" + kConstants.FILENAME_DBINIT);
					
					RenderSharp.Debug.Log("TRYING TO LOAD DBINIT: " + bundleUrl + "/" + kConstants.FILENAME_DBINIT);

					yield return StartCoroutine(dbinitWWW.WaitForDownload());

					if (dbinitWWW.error != null) {
						RenderSharp.Debug.Log("DBINIT ERROR: " + bundleUrl + "/" + kConstants.FILENAME_DBINIT);

						string playPrefProxyServer = kConverter.DecodeBase64(PlayerPrefs.GetString(kConstants.PLAYERPREFS_PROXY_SERVER));
						string playPrefProxyUsername = kConverter.DecodeBase64(PlayerPrefs.GetString(kConstants.PLAYERPREFS_PROXY_USERNAME));
						string playPrefProxyPassword = kConverter.DecodeBase64(PlayerPrefs.GetString(kConstants.PLAYERPREFS_PROXY_PASSWORD));
						
						// A proxy authentication error with stored proxy credentials is retried
						// once with those settings; any other error, or a failed retry, forces
						// internal mode.
						if (!string.IsNullOrEmpty(dbinitWWW.error) && kUtils.StringsEqual(dbinitWWW.error, "errorProxyAuthenticationRequired") && !string.IsNullOrEmpty(playPrefProxyServer) && !string.IsNullOrEmpty(playPrefProxyUsername) && !string.IsNullOrEmpty(playPrefProxyPassword)) {
							downloadManager.SetProxySettings(playPrefProxyServer, playPrefProxyUsername, playPrefProxyPassword);
							dbinitWWW = downloadManager.CreateDownload(bundleUrl + "/" + kConstants.FILENAME_DBINIT, false);

							yield return StartCoroutine(dbinitWWW.WaitForDownload());

							if (dbinitWWW.error != null) {
								RenderSharp.Debug.Log("FORCING INTERNAL MODE - PROXY");
								forceInternalDataMode = true;
							}
						} else {
							RenderSharp.Debug.Log("FORCING INTERNAL MODE");
							forceInternalDataMode = true;
						}
					} else {
						RenderSharp.Debug.Log("HAS DBINIT: " + bundleUrl + "/" + kConstants.FILENAME_DBINIT);
					}

					// The language-text bundle is loaded only in internal mode, that is, when
					// dbinit was missing.
					if (!IsExternalDataMode()) {
						//LangText betöltése
						urlTmp = bundleUrl + bundleDir + platformDir + kConstants.BUNDLE_LANGTEXT_DIR + "/" + bundleID + kConstants.BUNDLE_LANGTEXT + platformSpecificBundleExtension;
						WriteLog("urlTmp(LangText): " + urlTmp);
						
						langTextBundle = RenderPlayerBundleWWW.GetWWW(bundleID + kConstants.BUNDLE_LANGTEXT, urlTmp);
						yield return StartCoroutine(langTextBundle.LoadRenderPlayerBundle(false));
						
						WriteLog("LangText result:\n" + langTextBundle.ResultLog());
					}

					// The main bundle loads in external mode, or in internal mode when the
					// language text loaded; if it fails, the failure display below runs.
					if (IsExternalDataMode() || !langTextBundle.loadFailed) {
						//mainBundle betöltése
						urlTmp = bundleUrl + bundleDir + platformDir + kConstants.BUNDLE_MAINBUNDE_DIR + "/" + bundleID + platformSpecificBundleExtension;
						WriteLog("urlTmp(MainBundle): " + urlTmp);
						
						mainBundle = RenderPlayerBundleWWW.GetWWW(bundleID, urlTmp);
						yield return StartCoroutine(mainBundle.LoadRenderPlayerBundle(true));
						
						WriteLog("MainBundle result:\n" + mainBundle.ResultLog());
						
						//Ha nem volt betöltési hiba, akkor kezdődhet a program dolga
						if (!mainBundle.loadFailed) {
							// Success requires both k.dbinitData and k.jsonDataConverter; the
							// incoming JSON is merged with serviceJson and passed as additive
							// dbinit data.
							if (k.dbinitData && k.jsonDataConverter) {
								if (!kUtils.StringEmpty(servicePath)) {
									k.service.SetServicePath(servicePath);
								}

								k.jsonDataConverter.printDebugMode = debugJsonConversion;
								k.telriLiaJsonInspector.SetPrintExecuteRequestResult(debugJsonConversion);
								
								EndSuccessfullBundleLoadProcess(mainBundle.bundleInstance, bundleID, k.jsonDataConverter.ParseTelriLiaJsonIntoService(json, serviceJson.text));
								
								loadSuccess = true;

								//Reset rotation
								Screen.orientation = ScreenOrientation.AutoRotation;
							} else {
								RenderSharp.Debug.Log("Nem létezik az egyik: k.dbinitdata, k.jsonDataConverter valami nem lett jól betöltve.");
								loadSuccess = false;
							}
						} else {
							RenderSharp.Debug.Log("MAIN BUNDLE LOAD FAILED");
						}
					}

					// Startup help appears without a session when the load succeeded, or for a
					// session id other than the stored one, which is then stored so it shows only
					// once per session.
					if (!kUtils.IsStringInArray(bundleID, startupHelpExclusions, false)) {
						if (string.IsNullOrEmpty(sessionID) && startupHelpPrefab && !ignoreStartupHelp && loadSuccess != false) {
							//Startup help display with TelriLia mode - like a startup project on online rendering mode
							Instantiate(startupHelpPrefab);
						} else if (lastSession != sessionID && startupHelpPrefab && !ignoreStartupHelp) {
							if (loadSuccess) {
								PlayerPrefs.SetString(kConstants.PLAYERPREFS_LAST_TELRILIA_SESSION_ID, sessionID);
								Instantiate(startupHelpPrefab);
							}
						}
					}
					
					// Cleans up the loader for this bundle and shows the mapped error, then marks
					// that an error was shown so errorUnknown does not follow.
					if (!loadSuccess) {
						loadingProgress.FailedToLoadCleanup(bundleID, true);
						BundleLoadFailedDisplay(loadSuccess, bundleLoadFailedErrorId);
						hasErrorId = true;
					}
				} else {
					RenderSharp.Debug.Log("TelriLiaLoad: Nem volt bundleUrl!");
				}
			} else {
				RenderSharp.Debug.Log("TelriLiaLoad: Nem megfelelően átadott Json paraméter!");
			}

			// The site lock receives the URL unless it came from streaming assets or offline mode
			// is active.
			if (k.siteLock && !streamingAssets && !kGlobals.offlineModeActive) k.siteLock.URLCheck(bundleUrl);

			// The data source gets the base URL, and the auth URL falls back to the base URL.
			if (k.dataSource && !string.IsNullOrEmpty(baseUrl)) {
				k.dataSource.SetBaseUrl(baseUrl);

				if (!string.IsNullOrEmpty(authBaseUrl)) {
					k.dataSource.SetAuthBaseUrl(authBaseUrl);
				} else {
					k.dataSource.SetAuthBaseUrl(baseUrl);
				}
			}
			
			// The guard is cleared whether the load succeeded or not, so a new load can start.
			loadingInProgress = false;
			SetBundleIsLoading(false);
			
			//Lekérdezzük hogy nem volt-e hiba loader-nél, ez kezeli a felhasználóbarát változatot - nincs bundle, nincs elérés stb
			if (!loadSuccess && !hasErrorId) BundleLoadFailedDisplay(loadSuccess, "errorUnknown");
		} else {
			// The call is rejected here; loadingInProgress stays set for the running load.
			RenderSharp.Debug.Log("TelriLiaLoad: Egy betöltés már fut!!!!");
		}

		// Only reachable with loadingInProgress still set when this call was rejected because a
		// load was running; it then shows errorUnknown if no error id was recorded and k.service
		// exists.
		if (!loadSuccess && loadingInProgress && !hasErrorId && k.service) BundleLoadFailedDisplay(loadSuccess, "errorUnknown");
	}

	/// <summary>
	/// On Android, the width and height are each divided by their own dpi: 1920x1080 at 400 dpi
	/// gives 4.8 and 2.7 inches, and the result is sqrt(23.04 + 7.29), about 5.51.
	/// </summary>
	public virtual float GetScreenPhysicalSize()
	{
		float _retVal = 0f;
		
		float diagonalPixels = Mathf.Sqrt(Screen.currentResolution.width * Screen.currentResolution.width + Screen.currentResolution.height * Screen.currentResolution.height);
		
		try {
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject displayMetrics = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")
			.Call<AndroidJavaObject>("getApplicationContext")
			.Call<AndroidJavaObject>("getResources")
			.Call<AndroidJavaObject>("getDisplayMetrics");
			
			float xdpi = displayMetrics.Get<float>("xdpi");
			float ydpi = displayMetrics.Get<float>("ydpi");
			int densityDpi = displayMetrics.Get<int>("density");
			
			float screenInInch = Mathf.Sqrt(Mathf.Pow((Screen.currentResolution.width * 1.0f / (xdpi * 1.0f)), 2) + Mathf.Pow((Screen.currentResolution.height * 1.0f / (ydpi * 1.0f)), 2));

			_retVal = screenInInch;
		} catch (Exception e) {
			_retVal = diagonalPixels / (Screen.dpi <= 1 ? 160.0f : Screen.dpi);
		}
		
		return _retVal;
	}
	
	public virtual bool IsDeviceTablet()
	{
		return GetScreenPhysicalSize() >= kConstants.TABLET_MINIMUM_PHYSICAL_SCREEN_SIZE;
	}

	/// <summary>
	/// Uses the part after the first underscore, lowercased: GalvoDex_Android_Chinese gives
	/// "android" and TelriLia_Windows gives "windows"; a name without an underscore is lowercased
	/// whole, so Unset gives "unset".
	/// </summary>
	public virtual string GetPlatformFromPlayerMode(RenderPlayerMode _playerMode)
	{
		string _platform = _playerMode.ToString();
		
		string[] _platformParts = _platform.Split("_"[0]);
		
		if (_platformParts.Length > 1) {
			_platform = _platformParts[1];
		}
		
		_platform = _platform.ToLower();

		return _platform;
	}
	
	/// <summary>
	/// Passes the session to the access manager and gives the data source the bundle path, the
	/// online path if there is one, the postfix and the access mode, which follows
	/// IsExternalDataMode.
	/// </summary>
	public virtual void SetupDataSourceBundleUrl(string bundleUrl)
	{
		//Session ID beállítása
		if (k.galvoDexSceneAccessManager && sessionID != null) {
			k.galvoDexSceneAccessManager.SetSessionId(sessionID);
		}
		
		//Adatelérés külső/belső meghatározása
		if (k.dataSource) {
			k.dataSource.SetBundlePath(bundleUrl);

			if (!kUtils.StringEmpty(onlineBundleUrl)) {
				k.dataSource.SetOnlineBundlePath(onlineBundleUrl);
			}
			
			k.dataSource.SetBundleUrlPostFix(urlSessionPostFix);
			
			if (IsExternalDataMode()) {
				k.dataSource.accessMode = DataAccessMode.External;
			} else {
				k.dataSource.accessMode = DataAccessMode.Internal;
			}
		}
	}

	public virtual void ClearBundleUrlHistory()
	{
		bundleUrlHistory = new string[] {};
	}

	/// <summary>
	/// Example with [A,B,C] at index 1: loading D truncates to [A,B] and appends D at index 2;
	/// loading C just advances to 2; a back load decrements the index; URLs are compared without
	/// their "#" fragments.
	/// </summary>
	public virtual void UpdateBundleUrlHistory()
	{
		if (!kUtils.StringEmpty(bundleUrl)) {
			//ha még nem volt elem
			if (bundleUrlHistory.Length == 0) {
				bundleUrlHistoryId = 0;
				bundleUrlHistory = (string[]) RuntimeServices.AddArrays(typeof(string), bundleUrlHistory, new string[] {
					bundleUrl
				});
			} else if (goingBackInHistory && bundleUrlHistoryId > 0) {
				bundleUrlHistoryId--;
			} else if (bundleUrlHistoryId == bundleUrlHistory.Length - 1 && !kUtils.StringsEqual(bundleUrl.Split("#"[0])[0], bundleUrlHistory[bundleUrlHistoryId].Split("#"[0])[0])) {
				bundleUrlHistoryId++;

				bundleUrlHistory = (string[]) RuntimeServices.AddArrays(typeof(string), bundleUrlHistory, new string[] {
					bundleUrl
				});
			} else if (bundleUrlHistory.Length > bundleUrlHistoryId + 1 && !kUtils.StringsEqual(bundleUrl.Split("#"[0])[0], bundleUrlHistory[bundleUrlHistoryId + 1].Split("#"[0])[0])) {
				bundleUrlHistory = kUtils.SubArray(bundleUrlHistory, 0, bundleUrlHistoryId + 1);
				bundleUrlHistoryId++;
				
				bundleUrlHistory = (string[]) RuntimeServices.AddArrays(typeof(string), bundleUrlHistory, new string[] {
					bundleUrl
				});
			} else if (bundleUrlHistoryId < bundleUrlHistory.Length - 1) {
				bundleUrlHistoryId++;
			}
			
			goingBackInHistory = false;
		}
	}

	public virtual void EndSuccessfullBundleLoadProcess(GameObject mainBundle, string bundleID)
	{
		EndSuccessfullBundleLoadProcess(mainBundle, bundleID, null);
	}

	public virtual void EndSuccessfullBundleLoadProcess(GameObject mainBundle, string bundleID, JsonData additiveDbInitJson)
	{
		// History is updated first, from the bundleUrl field that the finished load set.
		UpdateBundleUrlHistory();
		
		bundleGameObject = mainBundle;
		
		//A bundle betöltése sikeres, jelenítsük meg a scene-t
		SetBundleRun(true);
		
		// Shifts the project ids before AddMenu3DDbinitOverride, which needs both the previous and
		// the new id.
		previousProjectID = mainBundleName;
		mainBundleName = bundleID;
		
		SetExternalAudioNarrsWaitBundleLoad();
		
		// Additive dbinit order: inspector overrides, then the parsed TelriLia JSON, then the
		// 3D-menu starterId override.
		AddDBInitOverrides();

		if (!ReferenceEquals(additiveDbInitJson, null)) {
			k.dbinitData.additiveDbInitJsons = (JsonData[]) RuntimeServices.AddArrays(typeof(JsonData), k.dbinitData.additiveDbInitJsons, new JsonData[] {
				additiveDbInitJson
			});
		}

		AddMenu3DDbinitOverride(bundleID, previousProjectID);

		//8. Url beállítása
		this.SetupDataSourceBundleUrl(bundleUrl);
		
		//9. TestMode-os DebugConsole input megfelelő adatokkal való feltöltése és megnyitási esemény közz
		if (k.testMode) {
			string _loadedBundleUrl = this.bundleUrl;

			if (_loadedBundleUrl.Contains("://")) {
				_loadedBundleUrl = _loadedBundleUrl.Substring(_loadedBundleUrl.IndexOf("://") + 3).TrimStart("/"[0]).Split("/"[0])[0];
				_loadedBundleUrl = bundleUrl.Substring(0, bundleUrl.IndexOf("://") + 3) + _loadedBundleUrl;
			}

			k.systemInfo.AddSystemInfo("Version", versionNumberPrefix + "." + versionNumber + "." + buildNumber);
			k.systemInfo.AddSystemInfo("Script version", scriptVersion);
			k.systemInfo.AddSystemInfo("LoadBundleFrom", _loadedBundleUrl);
			
			k.testMode.AddVersionNote(this, "RenderPlayer", "Version: " + versionNumberPrefix + "." + versionNumber + " Build: " + buildNumber + " SV: " + scriptVersion + " | ExternalDataMode: " + IsExternalDataMode() + " | LoadBundleFrom: " + _loadedBundleUrl);
			k.testMode.AddVersionNote(bundleGameObject, "BundleMainAssetVersion", GetBundleMainAssetVersion(bundleID) + " | TimeStamp: " + GetBundleTimestamp(bundleID));
		}

		//Windows telrilia-nál nem szükséges az exit ikon a könyvon belül
		if (k.toolBar && playerMode == RenderPlayerMode.TelriLia_Windows) {
			k.toolBar.SetExitIconVisible(false);
		}

		if (k.testMode && IsInModeGroup(RenderPlayerModeGroups.Development)) {
			k.testMode.enabled = true;
		}

		//10. Szolgáltatás apparátus felépítése
		if (k.service) {
			k.service.startAction = startAction;
			k.service.quitAction = quitAction;
			k.service.telriLiaCommunicationMode = telriLiaCommunicationMode;

			// This object is registered as a broadcast receiver before k.service.Initialize runs.
			k.events.AddToReceivers(gameObject, MessageSendingMethod.Broadcast, false);

			k.service.Initialize();
		}

		// Without a sceneState in the load JSON, the host is asked for the saved state.
		if (!hasSceneState && k.events) {
			k.events.DoSendJsonMsgToTelriLia("{\"GetSavedState\":{}}");
		}
		
		// Inserts the delay step into the service initialization list, which EndServiceInitDelay
		// later releases.
		AddServiceInitDelayDummy();
		
		StartCoroutine(loadingProgress.FinishServiceDelayedCurrentProgress());

		// Tool bundles get their 3D-menu icons turned off once the controls report ready.
		needMenu3DIconHack = IsBundleTool();
	}
	
	public virtual void RunAsValdatroApp(string passedDbInit)
	{
		// In GalvoDex mobile modes, a visible free-view canvas means the load started inside the
		// app, so the canvas is hidden and isExternalOpen is cleared.
		if (playerMode == RenderPlayerMode.GalvoDex_Ios || playerMode == RenderPlayerMode.GalvoDex_Android || playerMode == RenderPlayerMode.GalvoDex_Android_Chinese) {
			if (galvoDexFreeViewCanvas == null || !galvoDexFreeViewCanvas.gameObject.activeInHierarchy) {
				isExternalOpen = true;
			} else if (galvoDexFreeViewCanvas != null) {
				galvoDexFreeViewCanvas.gameObject.SetActive(false);
				isExternalOpen = false;
			}
		}

		StartCoroutine(LoadBundleFromTelriLia(passedDbInit));
	}
	
	public virtual void ExecuteTelriLiaRequest(string json)
	{
		if (k.telriLiaJsonInspector)
			k.telriLiaJsonInspector.ExecuteRequestFunction(json);
	}

	//Lista a RenderPlayer által módosított dbInit komponensekről - csökkenti a scriptgenerálás során kapott warningokat
	public virtual void AddDBInitOverrides()
	{
		// Requires a DbInitData in the scene; each override TextAsset is parsed and appended in
		// array order.
		if (dbInitOverrides != null && dbInitOverrides.Length > 0) {
			DbInitData dbInit = FindObjectOfType(typeof(DbInitData)) as DbInitData;
			
			if (dbInit) {
				JsonData[] otherDbInitJson = null;
				
				for (int i = 0; i < dbInitOverrides.Length; i++) {
					otherDbInitJson = new JsonData[] { JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(dbInitOverrides[i].text)) };
					k.dbinitData.additiveDbInitJsons = (JsonData[]) RuntimeServices.AddArrays(typeof(JsonData), k.dbinitData.additiveDbInitJsons, otherDbInitJson);
				}
			}
		}
	}

	public virtual void AddMenu3DDbinitOverride(string projectID, string previousProjectID)
	{
		// Entering the 3D menu from another, non-empty project adds
		// {"settings":{"starterId":previousProjectID}} to the additive dbinit data.
		if (projectID == menu3DProjectID && previousProjectID != menu3DProjectID && previousProjectID != string.Empty) {
			JsonData[] _previousProjectIDDbInit = new JsonData[] { JsonMapper.ToObject<JsonData>("{\"settings\":{\"starterId\":\"" + previousProjectID + "\"}}") };
			k.dbinitData.additiveDbInitJsons = (JsonData[]) RuntimeServices.AddArrays(typeof(JsonData), k.dbinitData.additiveDbInitJsons, _previousProjectIDDbInit);
		}
	}
	
	/// <summary>
	/// Starts DoExecuteRelated directly, with category main/sub and the given bundle id, without a
	/// fade-out.
	/// </summary>
	public virtual void OpenSceneFrom3DMenu(string mainCategory, string subCategory, string bundleID)
	{
		RelatedStruct _related = new RelatedStruct();
		LoaderObjectManager _lom = FindObjectOfType(typeof(LoaderObjectManager)) as LoaderObjectManager;
		
		_related.id = bundleID;
		_related.category = mainCategory + "/" + subCategory;
		object[] _relatedParams = new RelatedStruct[] { _related };

		StartCoroutine(this.DoExecuteRelated(_relatedParams));
	}

	public virtual void Prepare3DLoading(string baseUrl, string skin, string projectId)
	{
		needMenu3DIconHack = false;

		// The skin comes from the load JSON, then the config files; anything containing "Flat"
		// becomes "Flat", and everything else, including null, becomes "Default".
		if (string.IsNullOrEmpty(skin)) {
			skin = GetSkinTypeFromConfigFiles ();
		}

		SetCurrentCategories(bundleUrl);
		
		if (skin != null && skin.Contains("Flat")) {
			skin = "Flat";
		} else {
			skin = "Default";
		}
		
		// The last argument is true only for the first load, while the history is still empty.
		loadingProgress.CreateLoader(skin, currentMainCategory, currentSubCategory, projectId, bundleUrlHistory.Length == 0);
		
		if (drawToolLoader) {
			// The draw tool's brush colour index is 0 for Default and 1 for Flat; size index 1 and
			// draw mode are set in both cases.
			if (skin == "Default") {
				drawToolLoader.SetBrushColorByColorIndex(0);
			} else if (skin == "Flat") {
				drawToolLoader.SetBrushColorByColorIndex(1);
			}
			
			drawToolLoader.SetBrushSizeByLineWidthIndex(1);
			drawToolLoader.DoSettingDrawMode(true, false);
		}

		//Kikapcsoltuk a GUI rendererünket, mert szükségtelen minden scene-nél
		GetComponent<Camera>().enabled = false;
	}
	
	//The main load method
	public virtual IEnumerator LoadFromTestServer(string bundleID)
	{
		// Development loader: fetches dbinit from the development server and loads the main bundle
		// from there, or from local folders if dbinit fails.
		float wwwStartTime = Time.realtimeSinceStartup;

		RenderPlayerBundleWWW mainBundle = null;

		//Ideiglenes LangText kiválasztása
		DownloadStruct dbinitWWW = null;
		
		string dbinitWWWPath = string.Empty;
		
		//mainBundle betöltése
		string mainBundleNameTmp = bundleID;
		string path = "file://" + System.IO.Directory.GetCurrentDirectory();
		
		//betöltési út teljes eleresi utja
		path = (path + "/" + mainBundleNameTmp + platformSpecificBundleExtension);

		localDriveModeOn = true;
		localDriveModePath = path;
		WriteLog("localDriveModeOn: " + localDriveModeOn + ", localDriveModePath: " + localDriveModePath);

		path = path.Replace(FILE_PREFIX, "");
		
		// The main bundle is reloaded unless bundles are already loaded and the local path equals
		// lastBundleUrl.
		if (bundles.Length == 0 || !kUtils.StringsEqual(path, lastBundleUrl)) {
			directory = directory.TrimEnd("/"[0]);
			
			//Állítsuk át a fájlelérési utat a szerverről
			string projectServerUrl = devGUI.developmentBundleBaseUrl + "/" + directory + "/" + mainBundleNameTmp;
			
			// The server URL is the development base URL, then directory, then bundleID, for
			// example base/MOZ/tool/abc.
			dbinitWWWPath = projectServerUrl + "/" + kConstants.FILENAME_DBINIT;

			bundleUrl = projectServerUrl;

			dbinitWWW = downloadManager.CreateDownload(dbinitWWWPath);
			yield return StartCoroutine(dbinitWWW.WaitForDownload());

			offlineModeOn = false;
			
			//Letöltési bajok esetén megjelenítés innré és tesztelés bejezése
			if (dbinitWWW.error != null) {
				// A failed dbinit shows the timed-out error and switches to offline loading below.
				BundleLoadFailedDisplay(true, kConstants.RENDERPLAYER_ERROR_ID_ACCESS_TIMED_OUT);
				offlineModeOn = true;
			} else {
				try {
					RenderSharp.Debug.Log(dbinitWWW.text);
					
					JsonData _json = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(dbinitWWW.text));
					
					//A lwdl becsomagolása
					if (kJson.JsonContainsKey(_json, kConstants.JSON_SETTINGS_MENU_CONTENT_DIRECTORIES)) {
						// A menuContentDirectories setting adds a LocalWebDataLoader rooted at
						// that path; parse errors are ignored.
						var _lwdl = new LocalWebDataLoader();
						
						_lwdl.localWebRootPath = (string) kJson.JsonToObject(_json[kConstants.JSON_SETTINGS][kConstants.JSON_SETTINGS_MENU_CONTENT_DIRECTORIES]);
						kUtils.AddComponent(gameObject, _lwdl);
					}
				} catch (Exception e) {}
			}
			
			if (!offlineModeOn) {
				//Hozzáadás a csomag listájához
				projectFilter.AddProjectToProjectListJson(System.IO.Path.GetFileName(bundleUrl), directory.Split("/"[0])[0]);
				
				//Projekt megnyitása szerverről
				foreach (RenderPlayerBundleWWW _bWWW in bundles)
					_bWWW.GetDownload().Dispose(); //összes pre-load lezárása
				
				bundles = new RenderPlayerBundleWWW[] {}; //a tömb újraformázása
				
				// Server loads close all earlier preloads and rebuild the postfix from the current
				// session.
				urlSessionPostFix = CreateUrlSessionPostFix();
				
				//mainBundle betöltése
				mainBundleNameTmp = bundleID + kConstants.BUNDLE_MAINBUNDE;
				
				// Server loads use the bundle id plus the BUNDLE_MAINBUNDE suffix, while the
				// offline paths below use the bare id.
				string loadProjectUrl = bundleUrl + bundleDir + platformDir + kConstants.BUNDLE_MAINBUNDE_DIR + "/" + mainBundleNameTmp + platformSpecificBundleExtension;
				
				mainBundle = RenderPlayerBundleWWW.GetWWW(mainBundleNameTmp, loadProjectUrl);
				
				RenderSharp.Debug.Log("DO LOAD PROJECT FROM SERVER " + loadProjectUrl);
				
				yield return StartCoroutine(mainBundle.LoadRenderPlayerBundle(true));
			} else {
				//Offline mappákban lévő Bundle-ök betöltése, ha kéri - ezeket eltároljuk a cache-be, hogy egyszerűbb legyen a későbbiekben betölteni őket
				StartCoroutine(projectFilter.RefreshOfflineBundleListWithSharedAssets());
				
				//offline módban fogjuk a main-ben lévő linkeket integrálni
				string bundleUrlDir = "file://" + System.IO.Directory.GetCurrentDirectory();
				// Offline, the bundle is loaded from the working directory under
				// Assets/Bundles/directory, with the localhost base URL tried next when that fails
				// and the GUI server loader is off.
				string loadProjectUrl = bundleUrlDir + "/Assets/Bundles/" + directory + "/" + mainBundleNameTmp + platformSpecificBundleExtension;
				
				mainBundle = RenderPlayerBundleWWW.GetWWW(mainBundleNameTmp, loadProjectUrl);
				
				RenderSharp.Debug.Log("DO LOAD PROJECT OFFLINE " + loadProjectUrl);
				
				yield return StartCoroutine(mainBundle.LoadRenderPlayerBundle(true));
				
				//Letöltéskori hiba feldolgozása, ha van
				if (mainBundle.loadFailed && !guiServerLoaderEnabled) {
					loadProjectUrl = devGUI.localServerBundleBaseUrl + directory + "/" + mainBundleNameTmp + platformSpecificBundleExtension;
					
					mainBundle = RenderPlayerBundleWWW.GetWWW(mainBundleNameTmp, loadProjectUrl);
					
					RenderSharp.Debug.Log("DO LOAD PROJECT LOCALHOST PROXY " + loadProjectUrl);
					
					yield return StartCoroutine(mainBundle.LoadRenderPlayerBundle(true));
				}
			}
		} else {
			RenderSharp.Debug.Log("Keeping the MainBundle!");
		}
		
		// The bundle counts as running even when no main bundle was loaded; only the finishing
		// step depends on mainBundle.
		localDriveModeOn = false;
		
		SetBundleRun(true);
		
		//A bundle betöltése sikeres, jelenítsük meg a scene-t
		if (mainBundle) {
			EndSuccessfullBundleLoadProcess(mainBundle.bundleInstance, bundleID);
		}
		
		// Both are cleared after a test load, so nothing in these fields refers to the test server
		// afterwards.
		bundleUrl = string.Empty;
		directory = string.Empty;

		if (wwwLoadTime <= 0f) {
			wwwLoadTime = Time.realtimeSinceStartup - wwwStartTime;
		}
	}
	
	/// <summary>
	/// A proxy authentication error with stored credentials applies them and reloads; other errors
	/// clear the scene and show the panel only in GalvoDex or TelriLia modes without the GUI
	/// loader, or when the test flag is set.
	/// </summary>
	public virtual void BundleLoadFailedDisplay(bool loadSuccess, string errorId)
	{
		string _proxyServer = kConverter.DecodeBase64(PlayerPrefs.GetString(kConstants.PLAYERPREFS_PROXY_SERVER));
		string _proxyUsername = kConverter.DecodeBase64(PlayerPrefs.GetString(kConstants.PLAYERPREFS_PROXY_USERNAME));
		string _proxyPassword = kConverter.DecodeBase64(PlayerPrefs.GetString(kConstants.PLAYERPREFS_PROXY_PASSWORD));
		
		if (!string.IsNullOrEmpty(errorId) && kUtils.StringsEqual(errorId, "errorProxyAuthenticationRequired") && !string.IsNullOrEmpty(_proxyServer) && !string.IsNullOrEmpty(_proxyUsername) && !string.IsNullOrEmpty(_proxyPassword)) {
			downloadManager.SetProxySettings(_proxyServer, _proxyUsername, _proxyPassword);
			this.ReloadScene();
		} else if (loadFailedTestOn || (!loadSuccess && !useGUIServerLoader && (IsInModeGroup(RenderPlayerModeGroups.GalvoDex) || IsInModeGroup(RenderPlayerModeGroups.TelriLia)))) {
			this.StartCoroutine(this.ClearRunningScene());
			bundleLoadFailedDisplay.ShowError(errorId, langId);
		}
	}
	
	public virtual void BundleLoadFailedHide()
	{
		bundleLoadFailedDisplay.gameObject.SetActive(false);
	}

	public virtual void LoadNarration(object[] _params)
	{
		// _params holds the language id and a bool that turns on the alternate-language fallback.
		StartCoroutine(LoadNarration(_params[0] as string, (bool) _params[1]));
	}
	
	/// <summary>
	/// Skips the download when a loaded bundle's main asset name contains the narration suffix plus
	/// the language; afterwards external audio is always reloaded.
	/// </summary>
	public virtual IEnumerator LoadNarration(string langIdToLoad, bool useFallback)
	{
		string urlTmp = null;
		
		bool found = false;

		RenderPlayerBundleWWW narrBundle = null;
		
		foreach (RenderPlayerBundleWWW _bWWW in bundles) {
			if (!_bWWW.loadFailed && _bWWW.assetBundle.mainAsset && _bWWW.assetBundle.mainAsset.name.Contains(kConstants.BUNDLE_LANGNARRS + langIdToLoad)) {
				found = true;
				break;
			}
		}
		
		if (!found) {
			// URL layout: bundleUrl, bundleDir, platformDir, narration dir, then mainBundleName,
			// the narration suffix, the language and the extension.
			urlTmp = bundleUrl + bundleDir + platformDir + kConstants.BUNDLE_LANGNARRS_DIR + "/" + mainBundleName + kConstants.BUNDLE_LANGNARRS + langIdToLoad + platformSpecificBundleExtension;
			WriteLog(urlTmp);
			
			narrBundle = RenderPlayerBundleWWW.GetWWW(mainBundleName + kConstants.BUNDLE_LANGNARRS + langIdToLoad, urlTmp);
			yield return StartCoroutine(narrBundle.LoadRenderPlayerBundle(false));

			WriteLog(narrBundle.ResultLog());

			if (!narrBundle.loadFailed) {
				// The narration bundle's InternalData is added to the data source, followed by a
				// short wait.
				k.dataSource.AddInternalData(narrBundle.bundleInstance.GetComponent<InternalData>());
				yield return new WaitForSeconds(0.1f);
			} else {
				//Fallback beolvasás
				if (useFallback && k.data != null && kData.service != null && kJson.JsonContainsKey(kData.service, "alternateNarrationLanguages")) {
					string alternateLanguage = string.Empty;
					
					foreach (KeyValuePair<string, JsonData> languageKvp in kData.service["alternateNarrationLanguages"]) {
						string currentLanguage = languageKvp.Key;
						JsonData alternateLanguages = languageKvp.Value;
						
						if (kUtils.StringsEqual(currentLanguage, langIdToLoad)) {
							for (int i = 0; i < alternateLanguages.Count; i++) {
								var alternateLangId = kJson.JsonToString(alternateLanguages[i]);
								
								foreach (RenderPlayerBundleWWW _bWWW in bundles) {
									if (!_bWWW.loadFailed && _bWWW.assetBundle.mainAsset && _bWWW.assetBundle.mainAsset.name.Contains(kConstants.BUNDLE_LANGNARRS + alternateLangId)) {
										found = true;
										break;
									}
								}
								
								if (!found) {
									urlTmp = bundleUrl + bundleDir + platformDir + kConstants.BUNDLE_LANGNARRS_DIR + "/" + mainBundleName + kConstants.BUNDLE_LANGNARRS + alternateLangId + platformSpecificBundleExtension;
									WriteLog(urlTmp);
									
									narrBundle = RenderPlayerBundleWWW.GetWWW(mainBundleName + kConstants.BUNDLE_LANGNARRS + alternateLangId, urlTmp);
									yield return StartCoroutine(narrBundle.LoadRenderPlayerBundle(false));

									WriteLog(narrBundle.ResultLog());

									if (!narrBundle.loadFailed) {
										k.dataSource.AddInternalData(narrBundle.bundleInstance.GetComponent<InternalData>());
										yield return new WaitForSeconds(0.1f);
										break;
									}
								}
							}
						}
					}
				}
			}
		}
		
		// Audio is reloaded even when no narration bundle loaded.
		LoadExternalAudioNarrs();
	}
	
	public virtual void LoadNarration(string langIdToLoad)
	{
		StartCoroutine(LoadNarration(langIdToLoad, true));
	}
	
	public virtual void LoadNarration()
	{
		StartCoroutine(LoadNarration(currentLang, true));
	}
	
	private void SetExternalAudioNarrsWaitBundleLoad()
	{
		// Marks each Audio-type ExternalAudio as waiting for a bundle, but only in internal data
		// mode.
		if (!IsExternalDataMode()) {
			ExternalAudio[] extAudios = FindObjectsOfType(typeof(ExternalAudio)) as ExternalAudio[];
			
			for (int i = 0; i < extAudios.Length; i++) {
				if (extAudios[i] && extAudios[i].type == ExternalAudioType.Audio) {
					extAudios[i].SetWaitBundleLoad(true);
					extAudios[i].SetWasBundleLoad(false);
				}
			}
		}
	}
	
	private void LoadExternalAudioNarrs()
	{
		// For each Audio-type ExternalAudio: the wait is lifted, it loads, and then it is marked
		// as waiting again and as having had its bundle load.
		ExternalAudio[] extAudios = FindObjectsOfType(typeof(ExternalAudio)) as ExternalAudio[];
		
		for (int i = 0; i < extAudios.Length; i++) {
			if (extAudios[i] && extAudios[i].type == ExternalAudioType.Audio) {
				extAudios[i].SetWaitBundleLoad(false);
				extAudios[i].Load(true);
				extAudios[i].SetWaitBundleLoad(true);
				extAudios[i].SetWasBundleLoad(true);
			}
		}
	}
	
	private void NarrationLoadHandler()
	{
		// Reloads narration once per language change while a started scene runs in internal data
		// mode; currentLang is updated first, so this fires only once for each change.
		if (bundleRun && kGlobals.sceneStarted && kGlobals.languageId != currentLang && !IsExternalDataMode()) {
			SetExternalAudioNarrsWaitBundleLoad();
			
			currentLang = kGlobals.languageId;
			LoadNarration();
		}
	}
	
	public virtual void ShowElnono3DApp()
	{
		// Only GalvoDex mobile modes show the canvas, in portrait.
		if (galvoDexFreeViewCanvas) {
			if (playerMode == RenderPlayerMode.GalvoDex_Android || playerMode == RenderPlayerMode.GalvoDex_Android_Chinese || playerMode == RenderPlayerMode.GalvoDex_Ios) {
				galvoDexFreeViewCanvas.gameObject.SetActive(true);
				Screen.orientation = ScreenOrientation.Portrait;
			}
		}
	}
	
	/// <summary>
	/// Works only after a main bundle exists; it disposes the download, clears project ids and
	/// scene, and then either returns to the free-view canvas or quits.
	/// </summary>
	public virtual void CancelBundleLoading()
	{
		if (mainBundle) {
			mainBundle.GetDownload().Dispose();

			if (IsInModeGroup(RenderPlayerModeGroups.Development) && devGUI) {
				useGUIServerLoader = true;
				devGUI.levelUpdated = false;
			}
			
			previousProjectID = string.Empty;
			mainBundleName = string.Empty;
			
			StartCoroutine(ClearRunningScene());

			if (!isExternalOpen && galvoDexFreeViewCanvas) {
				galvoDexFreeViewCanvas.gameObject.SetActive(true);
				galvoDexFreeViewCanvas.GetComponent<GalvoDexFreeViewManager>().OnExit3D();
				Screen.orientation = ScreenOrientation.Portrait;
			} else {
				Application.Quit();
			}

			loadingInProgress = false;
			SetBundleIsLoading(false);
			SetVirtualCameraMenuVisible(false);
		}
	}
	
	public virtual void SetVirtualCameraMenuVisible(bool _visible)
	{
		if (virtualCameraMenu) virtualCameraMenu.transform.parent.gameObject.SetActive(_visible);
	}

	public virtual void Update()
	{	
		//ESC gomb a betöltés középpen
		if (loadingInProgress && Input.GetKeyDown(KeyCode.Escape)) {	
			// Escape cancels a load only when a free-view canvas exists or the mode is in the
			// Development group.
			if (galvoDexFreeViewCanvas != null || IsInModeGroup(RenderPlayerModeGroups.Development)) CancelBundleLoading();		
		}
		
		NarrationLoadHandler();

		// Polled every frame until TurnOffIconsInMenu3D succeeds.
		if (needMenu3DIconHack) {
			TurnOffIconsInMenu3D();
		}
	}

	/// <summary>
	/// Called when nothing was opened from outside: GalvoDex mobile shows the free-view canvas,
	/// other GalvoDex platforms open the website and quit, and TelriLia shows errorNotFound.
	/// </summary>
	public virtual void ThereWasNoExternalOpen()
	{
		if (IsInModeGroup(RenderPlayerModeGroups.GalvoDex)) {
			if (!bundleRun) {
				string language = GetPreferableLanguage();

				if ((playerMode == RenderPlayerMode.GalvoDex_Ios || playerMode == RenderPlayerMode.GalvoDex_Android || playerMode == RenderPlayerMode.GalvoDex_Android_Chinese) && !AndroidPlatformDetector.IsChromeOS()) {
					if (galvoDexFreeViewCanvas == null && IsInModeGroup(RenderPlayerModeGroups.GalvoDex)) {
						galvoDexFreeViewCanvas = (Instantiate(Resources.Load(galvoDexFreeViewCanvasResourcePath, typeof(GameObject)))as GameObject).GetComponent<GalvoDexFreeViewManager>();
						galvoDexFreeViewCanvas.gameObject.name = "galvoDexFreeViewCanvas";
						// The lazily created canvas is added to keepTheseObjects so that
						// ClearRunningScene does not destroy it.
						keepTheseObjects = (GameObject[]) RuntimeServices.AddArrays(typeof(GameObject), keepTheseObjects, new GameObject[] {
							galvoDexFreeViewCanvas.gameObject
						});
					}

					RenderSharp.Debug.Log("RENDER PLAYER LANGUAGE: " + (!kUtils.StringEmpty(language) ? language : "en"));

					if (galvoDexFreeViewCanvas != null) {
						galvoDexFreeViewCanvas.gameObject.SetActive(true);
						
						if (GameObject.Find("FakeUnityLoading")) Destroy(GameObject.Find("FakeUnityLoading"), 3);

						StartCoroutine(galvoDexFreeViewCanvas.InitLang(!kUtils.StringEmpty(language) ? language : "en"));
					}
				} else if (playerMode == RenderPlayerMode.GalvoDex_Ios) {
					/* There is no way to open main website, because app is not appear in browser history */
				} else if ((playerMode != RenderPlayerMode.GalvoDex_Android && playerMode != RenderPlayerMode.GalvoDex_Android_Chinese) || AndroidPlatformDetector.IsChromeOS()) {
					// Opens the website only if no bundle URL is set, with the language template
					// when one is available.
					if (bundleUrl == null || kUtils.StringEmpty(bundleUrl)) {
						if (useLanguageTemplate) {
							if (kUtils.StringEmpty(language)) {
								Application.OpenURL(galvoDexOpenUrl);
							} else {
								Application.OpenURL(galvoDexOpenUrlLangTemplate.Replace("LANGUAGETEMPLATE", language));
							}
						} else {
							Application.OpenURL(galvoDexOpenUrl);
						}
						
						Application.Quit();
					}
				}

				//Ha rendszeren belüli externál móddal futtatjuk
				if (playerMode == RenderPlayerMode.GalvoDex_Windows || playerMode == RenderPlayerMode.GalvoDex_Mac || playerMode == RenderPlayerMode.GalvoDex_Linux || AndroidPlatformDetector.IsChromeOS()) {
					Application.Quit();
				}
			}
		}
		
		if (IsInModeGroup(RenderPlayerModeGroups.TelriLia)) {
			if (!bundleRun) {
				BundleLoadFailedDisplay(false, "errorNotFound");
			}
		}
	}

	public virtual void WriteLog(string log)
	{
		if (debugMessages) RenderSharp.Debug.Log (log);
	}
	
	public virtual string GetLocalDriveModePath()
	{
		return localDriveModePath;
	}
	
	public virtual string GetPlatformExt()
	{
		return platformSpecificBundleExtension;
	}
	
	public virtual bool HasUrlSessionIdInPostFix()
	{
		// True when the postfix carries either a login token or a PHPSESSID.
		return (urlSessionPostFix.IndexOf("login_token=") > -1 || urlSessionPostFix.IndexOf("PHPSESSID=") > -1);
	}
	
	public virtual string GetUrlSessionPostFix()
	{
		return urlSessionPostFix;
	}
	
	public virtual void SetUrlSessionPostFix(string _text)
	{
		urlSessionPostFix = _text;
	}
	
	public virtual bool GetOfflineModeOn()
	{
		return offlineModeOn;
	}
	
	public virtual bool GetIgnoreCachedBundleLoading()
	{
		return ignoreCachedBundleLoading;
	}

	public virtual string GetCurrent3DMainCategory()
	{
		return currentMainCategory;
	}

	public virtual string GetCurrent3DSubCategory()
	{
		return currentSubCategory;
	}

	public virtual string GetCurrentBundleId()
	{
		return sceneId;
	}

	/// <summary>
	/// Returns "Unavailable" unless a loaded bundle with that id has bundle info; with several
	/// matches, the last one wins.
	/// </summary>
	public virtual string GetBundleMainAssetVersion(object bundleID)
	{
		string _retVal = "Unavailable";

		for (int i = 0, _iSize = bundles.Length; i < _iSize; i++) {
			if (bundles[i].bundleID == Convert.ToString(bundleID) && bundles[i].bundleInfo != null) _retVal = bundles[i].bundleInfo.mainAssetVersion;
		}
		
		return _retVal;
	}

	public virtual string GetBundleTimestamp(object bundleID)
	{
		string _retVal = "Unavailable";
		
		// The timestamp is formatted with the hu-HU culture, and the thread's culture is restored
		// afterwards.
		System.Globalization.CultureInfo origin = System.Threading.Thread.CurrentThread.CurrentCulture;
		System.Globalization.CultureInfo tmp = new System.Globalization.CultureInfo("hu-HU");
		
		System.Threading.Thread.CurrentThread.CurrentCulture = tmp;

		for (int i = 0, _iSize = bundles.Length; i < _iSize; i++) {
			if (bundles[i].bundleID == Convert.ToString(bundleID) && bundles[i].bundleInfo != null) _retVal = bundles[i].bundleInfo.timeStamp.ToString();
		}
		
		System.Threading.Thread.CurrentThread.CurrentCulture = origin;

		return _retVal;
	}

	/// <summary>
	/// Matches the system language name against each culture's English name before "(", with spaces
	/// removed, so "Hungarian" gives "hu"; with no match it returns an empty string.
	/// </summary>
	public virtual string GetPreferableLanguage()
	{
		System.Globalization.CultureInfo[] cultures = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures);
		string osLanguage = Application.systemLanguage.ToString();

		if (osLanguage == "Hugarian") osLanguage = "Hungarian";

		System.Globalization.CultureInfo lc = null;
		string langName;
		
		for (int i = 0, _iSize = cultures.Length; i < _iSize; i++) {
			langName = cultures[i].EnglishName.Split("("[0])[0].Replace(" ", "");
			
			if (langName == osLanguage) {
				lc = cultures[i];
				break;
			}
		}
		
		return lc != null ? lc.TwoLetterISOLanguageName : "";
	}

	public virtual string GetFallbackLanguage()
	{
		return fallbackLangId;
	}

	/// <summary>
	/// Priority: the params value, then the server URL while the GalvoDex mobile canvas is visible,
	/// then settings/baseUrl from the internal service file, then empty.
	/// </summary>
	public virtual string GetBaseUrl()
	{
		string _retVal = string.Empty;
		
		if (baseUrlFromParams != string.Empty) {
			_retVal = baseUrlFromParams;
		} else {
			if (playerMode == RenderPlayerMode.GalvoDex_Android || playerMode == RenderPlayerMode.GalvoDex_Android_Chinese || playerMode == RenderPlayerMode.GalvoDex_Ios) {
				if (galvoDexFreeViewCanvas && galvoDexFreeViewCanvas.gameObject.activeInHierarchy) {
					_retVal = app.server.CreateUrl(true);
					return _retVal;
				}
			}
			
			string _service = renderPlayer.internalDataService.internalFiles.service.text;
			JsonData _json = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(_service));
			
			if (kJson.JsonContainsKey(_json, "settings/baseUrl")) {
				_retVal = kJson.JsonToString(_json["settings"]["baseUrl"]);
			}
		}
		
		return _retVal;
	}
	
	/// <summary>
	/// Same priority as GetBaseUrl, reading settings/authBaseUrl instead.
	/// </summary>
	public virtual string GetAuthBaseUrl()
	{
		string _retVal = string.Empty;
		
		if (authBaseUrlFromParams != string.Empty) {
			_retVal = authBaseUrlFromParams;
		} else {
			if (playerMode == RenderPlayerMode.GalvoDex_Android || playerMode == RenderPlayerMode.GalvoDex_Android_Chinese || playerMode == RenderPlayerMode.GalvoDex_Ios) {
				if (galvoDexFreeViewCanvas && galvoDexFreeViewCanvas.gameObject.activeInHierarchy) {
					_retVal = app.server.CreateUrl();
					return _retVal;
				}
			}
			
			string _service = renderPlayer.internalDataService.internalFiles.service.text;
			JsonData _json = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(_service));
			
			if (kJson.JsonContainsKey(_json, "settings/authBaseUrl")) {
				_retVal = kJson.JsonToString(_json["settings"]["authBaseUrl"]);
			}
		}
		
		return _retVal;
	}
	
	/// <summary>
	/// Joins GetBaseUrl with settings/relatedImgAddress from the internal service file, without
	/// adding a separator.
	/// </summary>
	public virtual string GetBundlePath()
	{
		string baseUrl = string.Empty;
		string _service = renderPlayer.internalDataService.internalFiles.service.text;
		JsonData _json = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(_service));
		
		if (kJson.JsonContainsKey(_json, "settings/relatedImgAddress")) {
			baseUrl = kJson.JsonToString(_json["settings"]["relatedImgAddress"]);
		}
		
		return (GetBaseUrl() + baseUrl);
	}

	public virtual void AddBundleWWW(RenderPlayerBundleWWW bundle)
	{
		bundles = (RenderPlayerBundleWWW[]) RuntimeServices.AddArrays(typeof(RenderPlayerBundleWWW), bundles, new RenderPlayerBundleWWW[] { bundle });
	}
	
	public virtual void SetBundleLoadFailedErrorIdFromWWWError(string wwwError)
	{
		// Fills baseUrlFromParams from the internal service file when the load gave none, then
		// sends it to InitSelfUpdateWithBaseUrl on this object.
		if (string.IsNullOrEmpty(baseUrlFromParams)) {
			string _service = renderPlayer.internalDataService.internalFiles.service.text;
			JsonData _json = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(_service));

			if (kJson.JsonContainsKey(_json, "settings/baseUrl")) {
				try {
					baseUrlFromParams = kJson.JsonToString(_json["settings"]["baseUrl"]);
				} catch (Exception e1) {}
			}
		}

		gameObject.SendMessage("InitSelfUpdateWithBaseUrl", baseUrlFromParams, SendMessageOptions.DontRequireReceiver);

		//Rajzeszköz bezárása hiba esetén
		if (drawToolLoader) {
			drawToolLoader.Close();
		}

		SetBundleLoadFailedErrorId(wwwError, string.Empty);
	}
	
	/// <summary>
	/// Checks run in order and later matches win: "404 ... TimeoutException" gives errorTimeout; a
	/// message with no match keeps the previous id; a non-empty errorId is used as it is.
	/// </summary>
	public virtual void SetBundleLoadFailedErrorId(string errorMessage, string errorId)
	{
		if (bundleLoadFailedDisplay != null) bundleLoadFailedDisplay.SetErrorMessage(errorMessage);
		if (string.IsNullOrEmpty(errorId)) {
			if (errorMessage.Contains("403") || errorMessage.Contains("ForbiddenException")) bundleLoadFailedErrorId = "errorForbidden";
			if (errorMessage.Contains("404") || errorMessage.Contains("FileNotFoundException")) bundleLoadFailedErrorId = "errorNotFound";
			if (errorMessage.Contains("407")) bundleLoadFailedErrorId = "errorProxyAuthenticationRequired";
			if (errorMessage.Contains("408") || errorMessage.Contains("TimeoutException")) bundleLoadFailedErrorId = "errorTimeout";
			if (errorMessage.Contains("Could not resolve host") || errorMessage.Contains("Couldn't resolve host") || errorMessage.Contains("UnknownHostException")) bundleLoadFailedErrorId = "errorHostNotFound";
		} else {
			bundleLoadFailedErrorId = errorId;
		}
		
		if (errorMessage.Contains("NullReferenceException")) RenderSharp.Debug.Log("---------------------- NullReferenceException ----------------------" + "\nBundleId: " + sceneId + "\nError message:\n" + errorMessage + "\n--------------------------------------------------------------------");
		
		WriteLog("LoadFailedWWWError: " + errorMessage + " selected errorId: " + bundleLoadFailedErrorId);
	}

	public virtual void SetBundleRun(bool bundleRun)
	{
		// Keeps the local flag and externalCommunication's copy the same.
		this.bundleRun = bundleRun;
		externalCommunication.SetBundleRun(bundleRun);
	}

	public virtual void SetBundleIsLoading(bool bundleIsLoading)
	{
		externalCommunication.SetBundleIsLoading(bundleIsLoading);
	}

	public virtual bool IsInModeGroup(RenderPlayerModeGroups group)
	{
		return Array.IndexOf(RenderPlayerModeGroup.GetModes(group), playerMode) > -1;
	}

	public virtual bool IsExternalDataMode()
	{
		// External data is the default; only a dbinit download failure switches to internal data.
		return !forceInternalDataMode;
	}

	public virtual void UpdateOpenTimeStamp()
	{
		// DateTime ticks, written to PlayerPrefs under APP_OPEN_TIMESTAMP.
		openTimeStamp = System.DateTime.Now.Ticks.ToString();
		
		PlayerPrefs.SetString(APP_OPEN_TIMESTAMP, openTimeStamp);
	}

	public virtual void OpenTimeStampChangedHandle()
	{
		if ((Time.realtimeSinceStartup - galvoDexMultiAppTestDelta) > galvoDexMultiAppTestInSeconds) {
			if (IsOpenTimeStampChanged()) {
				return;
			}
			
			galvoDexMultiAppTestDelta = Time.realtimeSinceStartup;
		}
	}

	public virtual bool IsOpenTimeStampChanged()
	{
		// True once the stored stamp differs from the one this instance last wrote.
		return PlayerPrefs.GetString(APP_OPEN_TIMESTAMP) != openTimeStamp;
	}

	public virtual bool IsProjectRun()
	{
		return bundleRun;
	}
	
	public virtual void SetDrawToolLoaderVisible(bool _visible)
	{
		if (drawToolLoader) {
			if (_visible) {
				drawToolLoader.DoSettingDrawMode(true, false);
			} else {
				drawToolLoader.Close();
			}
		}
	}

	public virtual float GetWwwLoadTime()
	{
		return wwwLoadTime;
	}

	public virtual void SetWwwLoadTime(float _wwwLoadTime)
	{
		wwwLoadTime = _wwwLoadTime;
	}

	public virtual float GetBundleLoadTime()
	{
		return bundleLoadTime;
	}

	public virtual void SetBundleLoadTime(float _bundleLoadTime)
	{
		bundleLoadTime = _bundleLoadTime;
	}

	public virtual void OnApplicationFocus(bool focused) {
		// Losing focus saves the desktop resolution settings, just as quitting does.
		if (!focused) {
			SetResolutionSettingsBeforeClose();
		}
	
		// TelriLia is told about activation with "true" or "false".
		if (kGlobals.telrilia) {
			k.events.DoSendJsonMsgToTelriLia("{\"OnActivate\":{\"activate\":\"" + focused.ToString().ToLower() + "\"}}");
		}
	}

	/// <summary>
	/// Inserts a delay process just before the one that targets k.dbinitData and adds the delay to
	/// its wait queue: [A, D, B] becomes [A, delay, D, B].
	/// </summary>
	public virtual void AddServiceInitDelayDummy()
	{
		if (k.service) {
			InitializationProcess[] _ips = new InitializationProcess[] {};
			
			for (int i = 0; i < k.service.initializationProcessData.Length; i++) {
				if (k.service.initializationProcessData[i].target != k.dbinitData) {
					_ips = (InitializationProcess[]) RuntimeServices.AddArrays(typeof(InitializationProcess), _ips, new InitializationProcess[] {
						k.service.initializationProcessData[i]
					});
				} else {
					serviceDelay = loadingProgress.gameObject.AddComponent<RenderPlayerServiceInitializationDelay>();
					
					_ips = (InitializationProcess[]) RuntimeServices.AddArrays(typeof(InitializationProcess), _ips, new InitializationProcess[] {
						new InitializationProcess(serviceDelay, new kAsset[] {}, new kAsset[] {})
					});
					
					_ips = (InitializationProcess[]) RuntimeServices.AddArrays(typeof(InitializationProcess), _ips, new InitializationProcess[] {
						k.service.initializationProcessData[i]
					});
					
					k.service.initializationProcessData[i].waitQueue = (kAsset[]) RuntimeServices.AddArrays(typeof(kAsset), k.service.initializationProcessData[i].waitQueue, new kAsset[] {
						serviceDelay as kAsset
					});
				}
			}
			
			k.service.initializationProcessData = _ips;
		}
	}

	public virtual void EndServiceInitDelay()
	{
		// Releases the delay so that the dbinit process can continue, then destroys the component.
		if (serviceDelay) {
			serviceDelay.EndInitialization();
			
			DestroyImmediate(serviceDelay);
			serviceDelay = null;
		}
	}
	
	public virtual IEnumerator GalvodexAndroidNoRunningReturnToWebsite(bool focused)
	{
		// Waits one second after Awake, so that an external open has a chance to start a load.
		yield return new WaitForSeconds(1);

		if (focused) {
			if (playerMode == RenderPlayerMode.GalvoDex_Android || playerMode == RenderPlayerMode.GalvoDex_Android_Chinese) {
				if (!bundleRun && !loadingInProgress) {
					this.ThereWasNoExternalOpen();
				}
			}
		}
	}

	/// <summary>
	/// Uses the third- and second-to-last segments: ".../MOZ/tool/abc" gives main "MOZ" and sub
	/// "tool"; a URL with fewer than three segments leaves the old values.
	/// </summary>
	public virtual void SetCurrentCategories(string url)
	{
		if (url.EndsWith("/")) url = url.Substring(0, url.Length - 2);
		string[] urlParts = url.Split("/"[0]);
		
		if (urlParts.Length >= 3) {
			currentMainCategory = urlParts[urlParts.Length - 3];
			currentSubCategory = urlParts[urlParts.Length - 2];
		}
	}

	public virtual bool GetTelriliaMode()
	{
		// True when switched on by SwitchToTelriliaMode or when the mode is in the TelriLia group.
		return telriliaMode || IsInModeGroup(RenderPlayerModeGroups.TelriLia);
	}

	public virtual void SetTelriliaMode(bool _state)
	{
		telriliaMode = _state;
	}
	
	public virtual void SwitchToTelriliaMode()
	{
		SetTelriliaMode(true);
	}

	//KelL virtuális kamera menüjéből (Iosnál és androidnál)
	public virtual void SentAppToBackGround()
	{
		// TelriLia_Android quits, and every other mode moves the Android activity to the
		// background.
		if (playerMode == RenderPlayerMode.TelriLia_Android) {
			Application.Quit();
		} else {
			RenderSharp.Debug.Log("SentAppToBackGround");
			AndroidJavaClass fp = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject act = fp.GetStatic<AndroidJavaObject>("currentActivity");
			act.Call<bool>("moveTaskToBack", true);
		}
	}

	/// <summary>
	/// Overrides are searched from last to first, then serviceJson; it returns null when none has a
	/// skin.
	/// </summary>
	public virtual string GetSkinTypeFromConfigFiles()
	{
		string _retVal;

		for (int i = dbInitOverrides.Length - 1; i >= 0; i--) {
			var _str = ExtractSkinTypeFromJson(dbInitOverrides[i].text);

			if (!string.IsNullOrEmpty(_str)) {
				return _str;
			}
		}

		var _service = ExtractSkinTypeFromJson(serviceJson.text);

		_retVal = string.IsNullOrEmpty(_service) ? null : _service;

		return _retVal;
	}

	/// <summary>
	/// For {"skin":"Flat",...}, the text after "skin" split on quotes gives [":", "Flat", ",",
	/// ...], so "Flat" is returned; more than three parts and a non-empty value are required.
	/// </summary>
	public virtual string ExtractSkinTypeFromJson(string json)
	{
		string _locator = "\"skin\"";
		
		int _locate = json.IndexOf(_locator);
		
		if (_locate > 0) {
			var _url = json.Substring(_locate + _locator.Length).Split("\""[0]);
			
			if (_url.Length > 3 && _url[1] != string.Empty) {
				return _url[1];
			}
		}

		return null;
	}

	public virtual void SetResolutionSettingsBeforeClose()
	{
		// Writes the window size and windowed mode to the PlayerPrefs keys the standalone player
		// reads at startup.
		if (playerMode == RenderPlayerMode.GalvoDex_Windows || playerMode == RenderPlayerMode.GalvoDex_Mac || playerMode == RenderPlayerMode.GalvoDex_Linux) {
			if (forceGalvoDexStandAloneOpenResolution) {
				PlayerPrefs.SetInt ("Screenmanager Resolution Width", galvoDexStandAloneResWidth);
				PlayerPrefs.SetInt ("Screenmanager Resolution Height", galvoDexStandAloneResHeight);
				PlayerPrefs.SetInt ("Screenmanager Is Fullscreen mode", 0);
			}
		}
	}

	public virtual bool IsBundleTool()
	{
		// "msTools" matches the array, and "myTools" matches because its lowercase form contains
		// "tool".
		return kUtils.IsStringInArray(currentSubCategory, toolCategoryIDs, false) || currentSubCategory.ToLower().IndexOf(toolCategoryIDPart) > -1;
	}

	public virtual void TurnOffIconsInMenu3D()
	{
		// Waits until k.control reports its externals set, then hides the 3D menu and related
		// items and stops the polling.
		if (IsBundleTool() && k.control && k.control.HasExternalsBeenSet()) {
			WriteLog("TurnOffIconsInMenu3D");

			needMenu3DIconHack = false;

			k.control.SetMenu3DVisible(false, true);
			k.control.SetRelatedVisible(false, true);
		}
	}

	public virtual void SetupAssetBundleContainer(AssetBundleContainer container)
	{
		//Fedő nevek hozzáadása
		if (container.type != AssetBundleType.CustomSetup) {
			container.bundleId = container.id + AssetBundleTypeSubNames.GetFilePostFix(container.type);
			if (container.type == AssetBundleType.ProjectBundleNarr) container.bundleId += currentLang;
			container.bundleUrl = bundleUrl + kConstants.BUNDLE_SUB_DIR + platformDir + AssetBundleTypeSubNames.GetSubDir(container.type) + "/" + container.bundleId;
			container.bundleUrl += platformSpecificBundleExtension;
		}
		
		// Every container gets the session postfix and is marked as set up.
		container.urlPostFix = urlSessionPostFix;
		container.setupDone = true;
	}
	
	public virtual void SetRenderPlayerProxySettings(string _settings)
	{
		// Missing keys become empty strings; all three values are stored base64-encoded in
		// PlayerPrefs and applied to the download manager at once.
		JsonData _proxyDatas = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(_settings));
		
		string _server = string.Empty;
		string _username = string.Empty;
		string _password = string.Empty;

		if (kJson.JsonContainsKey(_proxyDatas, "server")) {
			_server = kJson.JsonToString(kJson.JsonGetData(_proxyDatas, "server"));
		}

		if (kJson.JsonContainsKey(_proxyDatas, "username")) {
			_username = kJson.JsonToString(kJson.JsonGetData(_proxyDatas, "username"));
		}

		if (kJson.JsonContainsKey(_proxyDatas, "password")) {
			_password = kJson.JsonToString(kJson.JsonGetData(_proxyDatas, "password"));
		}
		
		PlayerPrefs.SetString(kConstants.PLAYERPREFS_PROXY_SERVER, kConverter.EncodeBase64(_server));
		PlayerPrefs.SetString(kConstants.PLAYERPREFS_PROXY_USERNAME, kConverter.EncodeBase64(_username));
		PlayerPrefs.SetString(kConstants.PLAYERPREFS_PROXY_PASSWORD, kConverter.EncodeBase64(_password));
		
		downloadManager.SetProxySettings(_server, _username, _password);
	}
	#endregion
}
