/*
 * Tracks the screen area left free by the page panel, tool bar and control bar, and publishes it
 * each frame through a shared static rectangle, raising resize and orientation events when it
 * changes. Update drives the flow: it recomputes that rectangle, watches orientation while
 * unlocked, then rescales at most one queued thumbnail. Resolution is lowered for low and medium
 * performance levels by a divisor worked out from the launch size, and the skin is resized once
 * the new resolution has settled. Screenshots are read from the finished frame, made opaque,
 * optionally downscaled with a smoothing resampler, and handed out through an event. Physical
 * screen size in inches comes from Android display metrics, or from Screen.dpi when those calls
 * throw.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class VirtualScreenRect
{
	/// <summary>
	/// Width and height are derived from the four edges by Update, so they are hidden from the
	/// inspector rather than edited by hand.
	/// </summary>
	[HideInInspector]
	public int width;
	[HideInInspector]
	public int height;
	
	public int left;
	public int right;
	public int top;
	public int bottom;
	
	/// <summary>
	/// Stores the edges and then derives width and height from them at once, so a new instance
	/// never holds a stale size.
	/// </summary>
	public VirtualScreenRect (int _left, int _right, int _top, int _bottom)
	{
		left = _left;
		right = _right;
		top = _top; 
		bottom = _bottom;
		
		Update();
	}
	// default constructor
	public VirtualScreenRect()
	{
		new VirtualScreenRect(0, 0, 0, 0);
	}

	public virtual void Update () 
	{
		// Abs keeps the size non-negative whatever order the edges come in; left 10 and right 4
		// still give width 6.
		width = Mathf.Abs(right - left);
		height = Mathf.Abs(bottom - top);
	}
	
	/// <summary>
	/// Each helper moves inward from one edge by the element's size: Top and Left add it, Bottom
	/// and Right subtract it.
	/// </summary>
	public virtual 	int Top(int elementHeight) { return top + elementHeight; }
	public virtual 	int Bottom(int elementHeight) { return bottom - elementHeight; }
	
	public virtual 	int Left(int elementWidth) { return left + elementWidth; }
	public virtual 	int Right(int elementWidth) { return right - elementWidth; }
	
	/// <summary>
	/// Integer division rounds odd sizes down; with left 0, width 1524 and an element 201 wide the
	/// result is 0 + (762 - 100) = 662.
	/// </summary>
	public virtual 	int HorzCenter (int elementWidth) { return left + ((width / 2) - (elementWidth / 2)); }
	public virtual 	int VertCenter (int elementHeight) { return top + ((height / 2) - (elementHeight / 2)); }
}

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Screen")]
public class kScreen : kAsset
{
	/// <summary>
	/// One static instance shared by every caller; UpdateVirtualScreenRect overwrites its fields in
	/// place each frame rather than replacing the object.
	/// </summary>
	[System.NonSerialized]
	public static VirtualScreenRect rect = new VirtualScreenRect();

	/// <summary>
	/// Arguments run left, right, top, bottom, so this adds 4 to the computed right edge and
	/// subtracts 4 from the computed top edge.
	/// </summary>
	private VirtualScreenRect screenRectOffset = new VirtualScreenRect(0, 4, -4, 0);
	
	/// <summary>
	/// Sizes from the previous frame, compared in UpdateVirtualScreenRect so resize events fire
	/// only when something actually changed.
	/// </summary>
	private int lastVirtualScreenWidth;
	private int lastVirtualScreenHeight;
	private int lastPhysicalScreenWidth;
	private int lastPhysicalScreenHeight;
	
	private Texture2D screenshotTexture;
	
	// original values equals to virtual screen settings from inspector
	private VirtualScreenRect originalScreenRectOffset = new VirtualScreenRect();
	// when async thumbnail scale function scales thumbnail texture - we enqueue scale operation and scale in several frames 
	// to avoide freezing
	private AsyncThumbnailScaleData[] asyncThumbnailScaleData = new AsyncThumbnailScaleData[0];
	
	/// <summary>
	/// Orientation at launch; SetResolution compares it with the current orientation to decide
	/// whether the launch width and height must be swapped.
	/// </summary>
	private ScreenOrientation originalScreenOrientation = ScreenOrientation.AutoRotation;
	private bool scaleInProgress;
	/// <summary>
	/// While set, Update ignores orientation changes, so no event or resolution reset happens.
	/// </summary>
	private bool screenOrientationLocked;
	
	/// <summary>
	/// Screen diagonal in inches, filled by CheckScreenPhysicalSize and read by IsDeviceTablet.
	/// </summary>
	private float physicalSize;
	private	int originalWindowWidth; // resolution of the screen when application launched
	private int originalWindowHeight;
	private int lastWindowWidth; // last resolution of the screen
	private int lastWindowHeight;
	private ScreenOrientation lastOrientation;
	
	private float currentResolutionMultiplier = 1;
	/// <summary>
	/// Stays 1 at full launch resolution; it only goes above 1 when SetResolution reduced the
	/// resolution for a low or medium performance level.
	/// </summary>
	private float resolutionDivisor = 1;
	/// <summary>
	/// Cleared by an orientation change so the SetResolution it triggers skips the skin resize;
	/// SetResolution restores it to true when it finishes.
	/// </summary>
	private bool resetSkinSize = true;

	private string projectorCheckText = string.Empty;
	
	private bool isRTL;
	private kPage currentPage;
	private float currentPageWidth;
	private float toolBarHeight;
	private float controlBarHeight;
	private int left;
	private int right;
	private int top;
	private int bottom;
	
	// class constructor
	public kScreen () 
	{
	}

	// internal things
	//------------------------
	public virtual void Awake ()
	{	
		// Launch size is recorded once here and later serves as the base for every SetResolution
		// and ResetResolution call.
		originalWindowWidth =  Screen.width;
		originalWindowHeight = Screen.height;
		lastWindowWidth = Screen.width;
		lastWindowHeight = Screen.height;
		// Both fields point to the same object until OnSkinChanged assigns a new instance to
		// screenRectOffset, so this one keeps the unscaled values.
		originalScreenRectOffset = screenRectOffset;
		// remember original screen orientation because ScreenOrientation.AutoRotation always returns active rotatoin!
		originalScreenOrientation = Screen.orientation;
		// Baseline for Update's orientation check, so no change is reported on the first frame.
		lastOrientation = Screen.orientation;
		// Autorotation is enabled at the end of the first frame and orientation tracking starts
		// unlocked.
		StartCoroutine(UnlockScreenOrientation());
		// get screen phisycal size
		CheckScreenPhysicalSize();
	}
	//--------------------
	
	public virtual Vector2 GetOriginalWindowSize () 
	{
		return new Vector2(originalWindowWidth, originalWindowHeight);
	}
	
	/// <summary>
	/// Coroutine doesn't wait until the end of the frame duration - it loops until resolution of the screen changed
	/// </summary>
	/// <returns></returns>
	public virtual IEnumerator WaitForScreenResolutionChange ()
	{
		int origWidth = Screen.width;
		int origHeight = Screen.height;
		while (Screen.width == origWidth && Screen.height == origHeight) yield return null;
	}
	
	public virtual bool IsResolutionDivisorChanged ()
	{
		return resolutionDivisor > 1; 
	}

	// API
	//------------------------
	
	/// <summary>
	/// Set screen resolution
	/// </summary>
	public virtual void SetResolution ()
	{
		// just a wrapper
		StartCoroutine(SetResolution(false));
	}
	
	public virtual IEnumerator ResetResolution ()
	{
		// ResetResolution puts the long side in the width when the screen is currently wider than
		// tall; a 720x1280 launch size on a landscape screen becomes SetResolution(1280, 720).
		int resMin = Mathf.Min(originalWindowWidth, originalWindowHeight);
		int resMax = Mathf.Max(originalWindowWidth, originalWindowHeight);
	
		// Only restores the launch size when a divisor above 1 had reduced the resolution.
		if (k.screen.IsResolutionDivisorChanged())
		{
			if (Screen.width > Screen.height) Screen.SetResolution(resMax, resMin, true); else Screen.SetResolution(resMin, resMax, true);
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Set the size of the active screen
	/// </summary>
	public virtual IEnumerator SetResolution (bool _reset)
	{
		// Size before the change, compared after the wait below to decide whether the skin needs
		// resizing.
		float lastWidth = Screen.width;
		float lastHeight = Screen.height;
		float origLandscapeWidth = originalWindowWidth;
		float origLandscapeHeight = originalWindowHeight;
		
		// Switch width and height if screen was rotated (game started with landscape orientation instead of portrait or vice versa)
		if (
			(originalScreenOrientation == ScreenOrientation.LandscapeLeft || originalScreenOrientation == ScreenOrientation.LandscapeRight) && 
				(Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) ||
					(originalScreenOrientation == ScreenOrientation.Portrait || originalScreenOrientation == ScreenOrientation.PortraitUpsideDown) &&
						(Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
		   )
		{
			// Swaps width and height without a temporary: 1280 and 720 become 2000 and 720, then
			// 2000 and 1280, then 720 and 1280.
			origLandscapeWidth += origLandscapeHeight;
			origLandscapeHeight = origLandscapeWidth - origLandscapeHeight;
			origLandscapeWidth -= origLandscapeHeight;
		}
		
		// Reset on every call; with _reset true it stays 1, so the Medium and Low cases below set
		// the launch size unchanged.
		resolutionDivisor = 1;

		if (!_reset)
		{
			// The low check runs on the size already divided by the medium divisor, so the Low
			// level can compound both divisors while Medium applies at most one.
			if (k.performance.GetLevel() == PerformanceLevel.Low || k.performance.GetLevel() == PerformanceLevel.Medium)
				if (origLandscapeWidth * origLandscapeHeight >= kConstants.QUALIY_SETTINGS_MEDIUM_PIXEL_COUNT) 
					resolutionDivisor *= kConstants.PERFORMANCE_MEDIUM_RESOLUTION_DIVISOR;
			
			if (k.performance.GetLevel() == PerformanceLevel.Low)
				if ((origLandscapeWidth / resolutionDivisor) * (origLandscapeHeight / resolutionDivisor) >= kConstants.QUALIY_SETTINGS_LOW_PIXEL_COUNT) 
					resolutionDivisor *= kConstants.PERFORMANCE_LOW_RESOLUTION_DIVISOR;
		}
			
				// High always uses the full launch size; every case requests full screen.
				switch (k.performance.GetLevel())
				{
					case PerformanceLevel.High:
						Screen.SetResolution(Mathf.FloorToInt(origLandscapeWidth), Mathf.FloorToInt(origLandscapeHeight), true);
						break;
					case PerformanceLevel.Medium:
						Screen.SetResolution(Mathf.RoundToInt(origLandscapeWidth / resolutionDivisor), Mathf.RoundToInt(origLandscapeHeight / resolutionDivisor), true);
						break;
					case PerformanceLevel.Low:
						Screen.SetResolution(Mathf.RoundToInt(origLandscapeWidth / resolutionDivisor), Mathf.RoundToInt(origLandscapeHeight / resolutionDivisor), true);
						break;
				}
		
		// wait for resolution changed before switching skin
		yield return new WaitForEndOfFrame();
		// Waits for the end of the frame and five more frames so Screen.width and Screen.height
		// report the new resolution before they are compared.
		yield return StartCoroutine(kUtils.WaitFrames(5));
		// The skin is resized only when the size really changed and the call did not come from an
		// orientation change.
		if (resetSkinSize) 
			if (lastWidth != Screen.width || lastHeight != Screen.height)
				k.skinManager.SetOptimalSkinSize();

		resetSkinSize = true;
	}

	public virtual void Update ()
	{
		// The rectangle is refreshed before orientation is checked, so listeners of the
		// orientation event see this frame's layout.
		UpdateVirtualScreenRect();

		// detect orientation changes
		if (!screenOrientationLocked)
		{
			if (Screen.orientation != lastOrientation)
			{
				k.events.DoScreenOrientationChanged(lastOrientation, Screen.orientation);
				// Updating the stored orientation makes the event fire once per change rather than
				// every frame.
				lastOrientation = Screen.orientation;
				
				// reset resolution 
				resetSkinSize = false;
				SetResolution();
			}
		}
		
		// Handles at most one queued thumbnail per frame to spread the cost.
		UpdateAsyncThumbnailScale();
	}
	
	// calculate screen rect in game virtual coordinates
	//------------------------
	public virtual void UpdateVirtualScreenRect()
	{
		isRTL = k.data.IsRightToLeft();
		
		currentPage = k.pageManager.GetCurrentPage();
		
		// A missing or disabled page counts as zero width; the bars are handled the same way.
		currentPageWidth = (currentPage != null && currentPage.enabled) ? currentPage.GetVisibleWidth() : 0;
		toolBarHeight = ((Behaviour)kService.toolBar).enabled ? kService.toolBar.GetVisibleHeight() : 0;
		controlBarHeight = ((Behaviour)kService.controlBar).enabled ? kService.controlBar.GetVisibleHeight() : 0;
	
		// In right-to-left layouts the page sits on the left, so the free area starts after the
		// page width plus the left offset; otherwise it starts at 0.
		left = Mathf.FloorToInt(Mathf.Clamp(isRTL ? currentPageWidth + screenRectOffset.left : 0, 0, Screen.width));
		right = Mathf.FloorToInt(Mathf.Clamp(!isRTL ? Screen.width - currentPageWidth + screenRectOffset.right : Screen.width, 0, Screen.width));
		top = Mathf.FloorToInt(Mathf.Clamp(toolBarHeight + screenRectOffset.top, 0, Screen.height));
		// For a 1920x1080 screen, a 400-wide page, left-to-right, a 60 tool bar, a 100 control bar
		// and the default offsets: left 0, right 1524, top 56, bottom 980, each clamped to the
		// screen.
		bottom = Mathf.FloorToInt(Mathf.Clamp(Screen.height - controlBarHeight + screenRectOffset.bottom, 0, Screen.height));

		rect.left = left;
		rect.right = right;
		rect.top = top;
		rect.bottom = bottom;
		
		// Size is set directly instead of calling rect.Update, giving the same result.
		rect.width = Mathf.Abs(right - left);
		rect.height = Mathf.Abs(bottom - top);
		
		// check the changing of physical and virtual screen width and height and call appropriated event
		if (kGlobals.sceneStarted)
		{
			// A virtual change takes priority; if both change in one frame, the physical values
			// are not stored, so the physical event fires on a later frame once the virtual size
			// is steady.
			if (lastVirtualScreenWidth != rect.width || lastVirtualScreenHeight != rect.height)
			{
				k.events.DoScreenResize(rect, Screen.width, Screen.height, false);
				lastVirtualScreenWidth = rect.width;
				lastVirtualScreenHeight = rect.height;
				
			} else if (lastPhysicalScreenWidth != Screen.width || lastPhysicalScreenHeight != Screen.height)
			{
				k.events.DoScreenResize(rect, Screen.width, Screen.height, true);
				lastPhysicalScreenWidth = Screen.width;
				lastPhysicalScreenHeight = Screen.height;
			
			}
		} else
		{
			// Before the scene starts only baselines are stored, so the first event afterwards
			// reflects a real change since then.
			lastVirtualScreenWidth = rect.width;
			lastVirtualScreenHeight = rect.height;
			lastPhysicalScreenWidth = Screen.width;
			lastPhysicalScreenHeight = Screen.height;
		}	
	}
	//--------------------
	
	/// <summary>
	/// Take a screenshot 
	/// </summary>
	/// <param name='width'>
	/// Width of the screenshot, 0 - same as screen size
	/// </param>
	/// <param name='height'>
	/// Height of the screenshot, 0 - same as screen size
	/// </param>
	public virtual void TakeScreenshot (int width, int height)
	{
		// Any earlier screenshot is destroyed first; the new texture arrives later through the
		// DoScreenshot event rather than as a return value.
		ClearScreenshotTexture();
		StartCoroutine(CreateScreenshotTexture(width, height));
	}
	
	public virtual void TakeScreenshot ()
	{
		TakeScreenshot(0, 0);
	}

	public virtual IEnumerator CreateScreenshotTexture (int width, int height)
	{
		// ReadPixels needs the frame to be fully rendered, hence the wait for the end of the
		// frame.
		yield return new WaitForEndOfFrame();
		screenshotTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, true);
		screenshotTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0, true);
		
		// Every pixel's alpha is forced to 1 so areas rendered transparent come out opaque.
		for (int x = 0; x < Screen.width; x++) {
			for (int y = 0; y < Screen.height; y++) {
				Color pixel = screenshotTexture.GetPixel(x, y);
				pixel.a = 1;
				screenshotTexture.SetPixel(x, y, pixel);
			}
		}
		// Apply(true) rebuilds the mip levels, which ScaleTexture reads for screenshots to shrink
		// quickly.
		screenshotTexture.Apply(true);
		// Scaling happens only when both sizes are positive. A 0 for either one keeps the full
		// screen size. A scaled copy replaces the full-size texture, which is released.
		if (width > 0 && height > 0) {
			Texture2D fullSizeTexture = screenshotTexture;
			screenshotTexture = ScaleTexture(fullSizeTexture, width, height);
			// ScaleTexture hands back the same texture when the size already matches, and that one
			// must not be destroyed.
			if (screenshotTexture != fullSizeTexture) Destroy(fullSizeTexture);
		}
		k.events.DoScreenshot(screenshotTexture);
	}

	public virtual Texture2D GetScreenshotTexture ()
	{
		return screenshotTexture;
	}
	
	public virtual void ClearScreenshotTexture ()
	{
		if (screenshotTexture) Destroy(screenshotTexture);
		screenshotTexture = null;
	}
	
	public virtual IEnumerator LockScreenOrientation()
	{
		yield return new WaitForEndOfFrame();
		
		screenOrientationLocked = true;
		
		// Forces LandscapeLeft unless already in a landscape orientation, then turns every
		// autorotation direction off so it stays put.
		if (Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeRight)
			Screen.orientation = ScreenOrientation.LandscapeLeft;

		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
	}
	
	public virtual IEnumerator UnlockScreenOrientation()
	{
		yield return new WaitForEndOfFrame();
		
		screenOrientationLocked = false;
		
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		// AutoRotation lets the device follow its sensors across the four orientations enabled
		// just above.
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
	
	// this check if device has screen large enough to be counted as tablet class device
	public virtual bool IsDeviceTablet ()
	{
		return GetScreenPhysicalSize () >= kConstants.TABLET_MINIMUM_PHYSICAL_SCREEN_SIZE; 
	}
	
	public virtual float GetScreenPhysicalSize ()
	{
		return physicalSize;
	}
	
	public virtual void CheckScreenPhysicalSize ()
	{
		// Diagonal of the display in pixels; 1920x1080 gives about 2202.9.
		float virtualSize = Mathf.Sqrt(Screen.currentResolution.width * Screen.currentResolution.width + Screen.currentResolution.height * Screen.currentResolution.height);
		
		try 
		{
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject displayMetrics = 
				unity.GetStatic<AndroidJavaObject>("currentActivity")
					.Call<AndroidJavaObject>("getApplicationContext")
					.Call<AndroidJavaObject>("getResources")
					.Call<AndroidJavaObject>("getDisplayMetrics");
			
			float realDPIx = displayMetrics.Get<float>("xdpi");
			float realDPIy = displayMetrics.Get<float>("ydpi");
			int dpi = displayMetrics.Get<int>("densityDpi");
			
			// Pixels divided by dots per inch gives inches, using the mean of the horizontal and
			// vertical DPI; 2202.9 at 441 DPI is about 5.0.
			float physicalSize = virtualSize / ((realDPIx + realDPIy) * 0.5f);
			
			this.physicalSize = physicalSize;
		} catch (System.Exception)
		{
			// Falls back to Screen.dpi, using 160 when it reports 1 or less; 2202.9 at 160 gives
			// about 13.8.
			physicalSize = virtualSize / ((Screen.dpi <= 1) ? 160 : Screen.dpi);
		}
	}
	/// <summary>
	/// Fullscreens loading screen
	/// </summary>
	public virtual void SwitchToFullScreen (bool _state)
	{
	}

	//--------------------
	
	// transform texture
	//--------------------
	public virtual Texture2D ScaleTexture (Texture2D source, int targetWidth, int targetHeight)
	{
		// The short form treats the source as a screenshot, which allows the source itself to be
		// shrunk via its mip levels.
		return ScaleTexture(source, targetWidth, targetHeight, true);
	}
	
	// scales textures opposite to ScaleTexture function which works on main thread: one queued thumbnail a frame.
	public virtual void UpdateAsyncThumbnailScale ()
	{
		// The queue is first-in first-out; each call removes the head before scaling it.
		if (asyncThumbnailScaleData.Length == 0) return;
		AsyncThumbnailScaleData data = asyncThumbnailScaleData[0];
		asyncThumbnailScaleData = kUtils.SubArray(asyncThumbnailScaleData, 1, asyncThumbnailScaleData.Length - 1);
		// Entries whose thumbnail is gone are dropped; isScreenshot false keeps the source texture
		// at its own size.
		if (data.controlButtonStruct.thumbnail) data.controlButtonStruct.thumbnail = ScaleTexture(data.controlButtonStruct.thumbnail, data.targetWidth, data.targetHeight, false);
	}
	
	public virtual void AsyncScaleThumbnail (ControlButtonStruct controlButtonStruct, int targetWidth, int targetHeight)
	{
		// The queue grows by one slot per request and is drained by UpdateAsyncThumbnailScale.
		System.Array.Resize(ref asyncThumbnailScaleData, asyncThumbnailScaleData.Length + 1);
		asyncThumbnailScaleData[asyncThumbnailScaleData.Length - 1] = new AsyncThumbnailScaleData(controlButtonStruct, targetWidth, targetHeight);
	}	
	
	/// <summary>
	/// custom texture rescale <a href="http://forum.unity3d.com/threads/improving-bilinear-filtering-of-scaled-textures.85798/#post-914212">original idea 
	/// </summary>
	public virtual Texture2D ScaleTexture (Texture2D source, int targetWidth, int targetHeight, bool isScreenshot)
	{
		// An unchanged size returns the source object itself, not a copy.
		if (source && targetWidth > 0 && targetHeight > 0 && source.width == targetWidth && source.height == targetHeight) return source;

		Texture2D outTexture = null;
		
		// A missing source or a zero or negative target size returns null.
		if (source && targetWidth > 0 && targetHeight > 0)
		{
			outTexture = new Texture2D(targetWidth, targetHeight, source.format, true);
			
			var outTexturePixels = outTexture.GetPixels(0);
			float invTargetWidth = 1.0f / targetWidth * 1f;
			float invTargetHeight = 1.0f / targetHeight * 1f;
			float invSourceWidth = 1.0f / source.width * 1f;
			float invSourceHeight = 1.0f / source.height * 1f;
			
			Color32[] tmpTexels = null;
			
			// Pre-reduction and neighbour sampling apply only when shrinking in both directions;
			// otherwise the offsets become 0, all nine samples coincide and the result is plain
			// bilinear.
			if (targetWidth < source.width && targetHeight < source.height)
			{		
				// The largest step that fits is chosen first: shrinking 1920 to 200 is below 1920
				// / 8 = 240, so for a screenshot mip level 3 is read, the source is resized to an
				// eighth and that data becomes level 0. Non-screenshots read level 0 and write it
				// back at its own size.
				if (targetWidth < source.width / 8f && targetHeight < source.height / 8f)
				{
					// reduce texture
					if (isScreenshot)
					{
						tmpTexels = source.GetPixels32(3);
						source.Resize(Mathf.FloorToInt(source.width / 8f), Mathf.FloorToInt(source.height / 8f), source.format, true);
					} else
					{
						tmpTexels = source.GetPixels32(0);
					}
					source.SetPixels32(tmpTexels, 0);
				} else if (targetWidth < source.width / 4f && targetHeight < source.height / 4f)
				{
					// reduce texture
					if (isScreenshot)
					{
						tmpTexels = source.GetPixels32(2);
						source.Resize(Mathf.FloorToInt(source.width / 4f), Mathf.FloorToInt(source.height / 4f), source.format, true);
					} else
					{
						tmpTexels = source.GetPixels32(0);
					}
					source.SetPixels32(tmpTexels, 0);
				} else if (targetWidth < source.width / 2f && targetHeight < source.height / 2f) // Resize original texture
				{
					// reduce texture
					if (isScreenshot)
					{
					tmpTexels = source.GetPixels32(1);
						source.Resize(Mathf.FloorToInt(source.width / 2f), Mathf.FloorToInt(source.height / 2f), source.format, true);
					} else
					{
						tmpTexels = source.GetPixels32(0);
					}
					source.SetPixels32(tmpTexels, 0);
				}
			} else
			{
				invSourceWidth = 0;
				invSourceHeight = 0;
			}
			
			// Output pixels are walked row by row; column i % targetWidth and row i / targetWidth
			// become coordinates, so with a 4x4 target, i = 6 samples at (0.5, 0.25).
			for (int i = 0; i < outTexturePixels.Length; i++)
			{
				// Nine samples form a 3x3 grid spaced one source texel apart, measured on the
				// source size before any reduction.
				Color c0 = source.GetPixelBilinear(invTargetWidth * (i % targetWidth) - invSourceWidth, invTargetHeight * Mathf.Floor(i / targetWidth) - invSourceHeight);	
				Color c1 = source.GetPixelBilinear(invTargetWidth * (i % targetWidth) - 0,              invTargetHeight * Mathf.Floor(i / targetWidth) - invSourceHeight);
				Color c2 = source.GetPixelBilinear(invTargetWidth * (i % targetWidth) + invSourceWidth, invTargetHeight * Mathf.Floor(i / targetWidth) - invSourceHeight);
				
				Color c3 = source.GetPixelBilinear(invTargetWidth * (i % targetWidth) - invSourceWidth, invTargetHeight * Mathf.Floor(i / targetWidth) + 0);	
				Color c4 = source.GetPixelBilinear(invTargetWidth * (i % targetWidth) + 0,              invTargetHeight * Mathf.Floor(i / targetWidth) + 0);
				Color c5 = source.GetPixelBilinear(invTargetWidth * (i % targetWidth) + invSourceWidth, invTargetHeight * Mathf.Floor(i / targetWidth) + 0);
				
				Color c6 = source.GetPixelBilinear(invTargetWidth * (i % targetWidth) - invSourceWidth, invTargetHeight * Mathf.Floor(i / targetWidth) + invSourceHeight);	
				Color c7 = source.GetPixelBilinear(invTargetWidth * (i % targetWidth) + 0,              invTargetHeight * Mathf.Floor(i / targetWidth) + invSourceHeight);
				Color c8 = source.GetPixelBilinear(invTargetWidth * (i % targetWidth) + invSourceWidth, invTargetHeight * Mathf.Floor(i / targetWidth) + invSourceHeight);
				
				// Corners weigh 1, the four side samples are added twice for weight 2 and the
				// centre weighs 1, giving the divisor 13.
				float r = (c0.r + c1.r + c2.r + c3.r + c4.r + c5.r + c6.r + c7.r + c8.r + c1.r + c3.r + c5.r + c7.r) / 13;
				float g = (c0.g + c1.g + c2.g + c3.g + c4.g + c5.g + c6.g + c7.g + c8.g + c1.g + c3.g + c5.g + c7.g) / 13;
				float b = (c0.b + c1.b + c2.b + c3.b + c4.b + c5.b + c6.b + c7.b + c8.b + c1.b + c3.b + c5.b + c7.b) / 13;
				float alpha = (c0.a + c1.a + c2.a + c3.a + c4.a + c5.a + c6.a + c7.a + c8.a + c1.a + c3.a + c5.a + c7.a) / 13;
				
				outTexturePixels[i] = new Color(r, g, b, alpha);
			}
			// Apply without arguments also refreshes the output's mip levels.
			outTexture.SetPixels(outTexturePixels, 0);
			outTexture.Apply();
		}

		return outTexture;
	}
	//--------------------
	
	public virtual bool HasBigScreen () 
	{
		string phisycalSizeStr = string.Empty;
		bool hasBigScreen = false;
		
		RenderPlayerMonitorSelector monitorSelector = (RenderPlayerMonitorSelector)RenderPlayer.renderPlayer.GetComponent(typeof(RenderPlayerMonitorSelector));
		
		if (monitorSelector != null)
		{
			// The projector text is stored in a field and written into the version note alongside
			// the size string.
			projectorCheckText = monitorSelector.GetProjectorCheckText();
			hasBigScreen = hasBigScreen || monitorSelector.HasBigScreen();
		}
		
		k.testMode.AddVersionNote(this, "Physical screen size(s)", phisycalSizeStr + " | " + projectorCheckText);
		
		return hasBigScreen;
	}

	public virtual void OnSkinChanged ()
	{
		// Offsets are rebuilt from the inspector values times the skin size; Floor rounds
		// negatives away from zero, so at 1.3 right 4 becomes 5 and top -4 becomes -6.
		screenRectOffset = new VirtualScreenRect(
			Mathf.FloorToInt(originalScreenRectOffset.left * kGlobals.skinSize),
			Mathf.FloorToInt(originalScreenRectOffset.right * kGlobals.skinSize),
			Mathf.FloorToInt(originalScreenRectOffset.top  * kGlobals.skinSize),
			Mathf.FloorToInt(originalScreenRectOffset.bottom * kGlobals.skinSize)
		);
	}
	
	public virtual void OnExecuteRelated () {
		SwitchToFullScreen(false);
	}

	public virtual void OnExecuteMenu3D () {
		SwitchToFullScreen(false);
	}
	
	public virtual void Main () {}
}
