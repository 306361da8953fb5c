/*
 * Lays out and fades an on-screen overlay made of a main GUITexture plus four thin border
 * GUITextures around it. A CornerCameraHandler supplies the shared size, alignment, border, alpha
 * and fade-speed settings, and Update both reads it and writes its pixelSizeVector, so SetHandler
 * must run before Update. CreateRenderGUITexture builds the five textures, disabled, under one
 * parent object. Each Update first places the main texture and hangs the borders off its edges,
 * tinting all five by the current alpha. It then turns changes in IsAbsoluteVisible into FadeIn or
 * FadeOut and advances that fade, whose alpha the next layout uses.
 */
using UnityEngine;
using System;

[Serializable]
public class CornerCameraClass
{
	[HideInInspector]
	public string name;
	public Camera renderCamera;
	public kCameraControl[] hostCameras = new kCameraControl[0];
	public bool visibleFlyingTo;
	public bool visibleFlyingFrom;
	public bool enabled;
	public bool visible;
	public bool active;
	public FixedAlignTo fixedAlignTo = FixedAlignTo.VirtualScreen;
	
	public int localZ = -100;
	public CornerCameraTextureLayerUsage layerUsage = CornerCameraTextureLayerUsage.FirstSeenLayer;
	public int usedLayer = -1;
	
	[HideInInspector]
	public GUITexture renderGUITexture;
	[HideInInspector]
	public RenderTexture renderTexture;
		
	/// <summary>
	/// Copied from renderCamera in Init and only returned afterwards, so it holds the clear flags
	/// as they were when Init ran.
	/// </summary>
	private CameraClearFlags renderCameraClearFlags;
	/// <summary>
	/// Result of IsAbsoluteVisible on the previous UpdateFade, kept so a fade starts only when that
	/// result flips.
	/// </summary>
	private bool lastVisible;
	
	private CornerCameraHandler handler;
	
	// GUITextures for borders
	private GUITexture renderGUITextureTop;
	private GUITexture renderGUITextureBottom;
	private GUITexture renderGUITextureLeft;
	private GUITexture renderGUITextureRight;
	
	private Transform guiTextureParent;
	
	private bool fadeIn;
	private bool fadeOut;
	/// <summary>
	/// Opacity from 0 to 1; it is multiplied by handler.MAX_ALPHA for the main texture and by
	/// borderColor.a for the borders.
	/// </summary>
	private float alpha;
	/// <summary>
	/// Set at the end of each Update, so it differs from alpha only when alpha was changed between
	/// Updates.
	/// </summary>
	private float lastAlpha;
	private CornerCameraFadeState fadeState = CornerCameraFadeState.None;
	private float alphaFrom;
	private float alphaTo = 1.0f;
	/// <summary>
	/// Fade progress used as the Lerp factor; it grows from 0 by deltaTime times
	/// handler.fadingSpeed and ends the fade at 1.
	/// </summary>
	private float fadingTime;
	
	private int renderLayer;
	/// <summary>
	/// Scratch values, needed because pixelInset and color are struct properties that must be read,
	/// edited and assigned back.
	/// </summary>
	private Color tempColor;
	private Rect tempRect;
		
	[HideInInspector]
	public kCameraControl attachedTo;
	public Vector2 usedScreenSize;

	public virtual void SetHandler(CornerCameraHandler _handler)
	{
		handler = _handler;		
		// Init resets the fade to fully transparent and not visible.
		Init();
	}
	
	public virtual void SetLayer(int _renderLayer)
	{
		renderLayer = _renderLayer;		
		SetLayer();
	}
	
	/// <summary>
	/// Missing textures are skipped; if SetLayer(int) was never called, renderLayer keeps its
	/// default of 0.
	/// </summary>
	public virtual void SetLayer()
	{
		if (renderGUITexture) renderGUITexture.gameObject.layer = renderLayer;
		if (renderGUITextureTop) renderGUITextureTop.gameObject.layer = renderLayer;
		if (renderGUITextureBottom) renderGUITextureBottom.gameObject.layer = renderLayer;
		if (renderGUITextureLeft) renderGUITextureLeft.gameObject.layer = renderLayer;
		if (renderGUITextureRight) renderGUITextureRight.gameObject.layer = renderLayer;
	}

	public virtual void Init()
	{
		alpha = 0;
		fadeState = CornerCameraFadeState.None;
		alphaFrom = 0;
		alphaTo = 1.0f;
		
		visible = false;
		lastVisible = false;
		
		if (renderCamera)
		{
			renderCameraClearFlags = renderCamera.clearFlags;
		}
	}
	
	public virtual CameraClearFlags GetRenderCameraClearFlags()
	{
		return renderCameraClearFlags;
	}
	
	/// <summary>
	/// Layout runs before the fade step, so this frame's textures use the alpha reached on the
	/// previous frame; lastAlpha is recorded last for IsAbsoluteVisible.
	/// </summary>
	public virtual void Update()
	{
		// Update renderGUITexture
		UpdateRenderGUITexture();

		// Update fade
		UpdateFade();
		
		// Update lastAlpha
		lastAlpha = alpha;
	}	
	
	public virtual bool GetVisible()
	{
		return visible;
	}
	
	/// <summary>
	/// Only sets the flag; the fade it causes starts on the next UpdateFade.
	/// </summary>
	public virtual void SetVisible(bool _visible)
	{
		visible = _visible;
	}
	
	public virtual bool GetEnabled()
	{
		return enabled;
	}
	
	public virtual void SetEnabled(bool _enabled)
	{
		enabled = _enabled;
	}
	
	public virtual bool GetActive()
	{
		return active;
	}
	
	public virtual void SetActive(bool _active)
	{
		active = _active;
	}
	
	public virtual void UpdateRenderGUITexture()
	{
		if (renderGUITexture)
		{
			bool useBorder = true;
						
			// Screen size
			usedScreenSize = new Vector2(Screen.width, Screen.height);
			
			if (handler.fixSize)
			{
				usedScreenSize = handler.fixScreenSize;
			}
			
			// Pixel inset size
			handler.pixelSizeVector = new Vector2(usedScreenSize.y * handler.defaultScreenRatio * handler.sizeVector.x, usedScreenSize.y * handler.sizeVector.y);
			
			// Check if it's negative
			handler.pixelSizeVector.x = Mathf.Max(0.0f, handler.pixelSizeVector.x);
			handler.pixelSizeVector.y = Mathf.Max(0.0f, handler.pixelSizeVector.y);
			
			// Width scales with screen height times defaultScreenRatio, not screen width: with a
			// height of 1000, a ratio of 1.6 and sizeVector (0.25, 0.25) the inset is 400 by 250.
			tempRect = renderGUITexture.pixelInset;
			tempRect.width = handler.pixelSizeVector.x;
			tempRect.height = handler.pixelSizeVector.y;
			renderGUITexture.pixelInset = tempRect;
						
			// Horizontal align
			if (handler.horizontalAlign == HorizontalAlign.Left || handler.horizontalAlign == HorizontalAlign.None)
			{
				tempRect = renderGUITexture.pixelInset;
				// Border size is added so the left border strip fits inside the offset: offset 10
				// and border 2 put the texture at x 12 and the strip at 10 to 12.
				tempRect.x = handler.offsetVector.x + handler.borderSize + (fixedAlignTo == FixedAlignTo.VirtualScreen ? kScreen.rect.left : 0.0f);
				renderGUITexture.pixelInset = tempRect;
			}
			else if (handler.horizontalAlign == HorizontalAlign.Right)
			{
				tempRect = renderGUITexture.pixelInset;
				// Mirrors the left case from the right edge: right 1920, offset 10, border 2 and
				// width 400 give x 1508.
				tempRect.x = (fixedAlignTo == FixedAlignTo.VirtualScreen ? kScreen.rect.right : Screen.width) - handler.offsetVector.x - handler.borderSize - renderGUITexture.pixelInset.width;
				renderGUITexture.pixelInset = tempRect;
			}
			else if (handler.horizontalAlign == HorizontalAlign.Center)
			{
				tempRect = renderGUITexture.pixelInset;
				// Centering ignores offset and border size.
				tempRect.x = (fixedAlignTo == FixedAlignTo.VirtualScreen ? kScreen.rect.width : Screen.width) * 0.5f - renderGUITexture.pixelInset.width * 0.5f;					
				renderGUITexture.pixelInset = tempRect;
			}
	
			// Vertical align
			if (handler.verticalAlign == VerticalAlign.Top || handler.verticalAlign == VerticalAlign.None)
			{
				tempRect = renderGUITexture.pixelInset;
				// Inset y counts up from the bottom of the screen, so top alignment subtracts:
				// height 1000, offset 10, border 2 and inset height 250 give y 738, leaving the
				// top strip at 988 to 990.
				tempRect.y = Screen.height - handler.offsetVector.y - handler.borderSize - renderGUITexture.pixelInset.height;
				
				if (useBorder)
				{
					tempRect.y = tempRect.y - (fixedAlignTo == FixedAlignTo.VirtualScreen ? kScreen.rect.top : 0.0f);
				}
				renderGUITexture.pixelInset = tempRect;
			}
			else if (handler.verticalAlign == VerticalAlign.Bottom)
			{
				tempRect = renderGUITexture.pixelInset;
				// Bottom alignment adds offset and border so the bottom strip sits between y
				// offset and offset plus border.
				tempRect.y = handler.offsetVector.y + handler.borderSize;
				renderGUITexture.pixelInset = tempRect;
				
				if (useBorder)
				{
					tempRect = renderGUITexture.pixelInset;
					
					// As in the top case, the kScreen offset here is applied only when
					// aligning to the virtual screen.
					tempRect.y = tempRect.y + (fixedAlignTo == FixedAlignTo.VirtualScreen ? Screen.height - kScreen.rect.bottom : 0.0f);					
					
					renderGUITexture.pixelInset = tempRect;
				}
			}
			else if (handler.verticalAlign == VerticalAlign.Center)
			{
				tempRect = renderGUITexture.pixelInset;
				// Centering vertically also ignores offset and border size, and uses the real
				// screen height in both align modes.
				tempRect.y = Screen.height * 0.5f - renderGUITexture.pixelInset.height * 0.5f;	
				renderGUITexture.pixelInset = tempRect;
			}
			
			tempColor = renderGUITexture.color;
			tempColor.a = alpha * handler.MAX_ALPHA;
			renderGUITexture.color = tempColor;
		}
		
		// The four strips wrap the texture without overlap, each taking one corner: top spans the
		// width plus the top-right corner, right the height plus bottom-right, bottom the width
		// plus bottom-left, left the height plus top-left.
		if (renderGUITextureTop)
		{
			tempRect = renderGUITextureTop.pixelInset;
			tempRect.width = renderGUITexture.pixelInset.width + handler.borderSize;	
			tempRect.height = handler.borderSize;
			tempRect.x = renderGUITexture.pixelInset.x;
			tempRect.y = renderGUITexture.pixelInset.y + renderGUITexture.pixelInset.height;
			renderGUITextureTop.pixelInset = tempRect;
			
			// Border color is taken from the handler each frame and its alpha scaled by the
			// current fade alpha.
			renderGUITextureTop.color = handler.borderColor;
			tempColor = renderGUITextureTop.color;
			tempColor.a = handler.borderColor.a * alpha;
			renderGUITextureTop.color = tempColor;
			
			// Borders copy the main texture's layer on every update, so a layer change on it
			// reaches them too.
			renderGUITextureTop.gameObject.layer = renderGUITexture.gameObject.layer;
		}
		
		if (renderGUITextureBottom)
		{
			tempRect = renderGUITextureBottom.pixelInset;
			tempRect.width = renderGUITexture.pixelInset.width + handler.borderSize;	
			tempRect.height = handler.borderSize;
			tempRect.x = renderGUITexture.pixelInset.x - handler.borderSize;
			tempRect.y = renderGUITexture.pixelInset.y - handler.borderSize;
			renderGUITextureBottom.pixelInset = tempRect;
			
			renderGUITextureBottom.color = handler.borderColor;
			tempColor = renderGUITextureBottom.color;
			tempColor.a = handler.borderColor.a * alpha;
			renderGUITextureBottom.color = tempColor;
			
			renderGUITextureBottom.gameObject.layer = renderGUITexture.gameObject.layer;
		}
		
		if (renderGUITextureLeft)
		{
			tempRect = renderGUITextureLeft.pixelInset;
			tempRect.width = handler.borderSize;
			tempRect.height = renderGUITexture.pixelInset.height + handler.borderSize;	
			tempRect.x = renderGUITexture.pixelInset.x - handler.borderSize;
			tempRect.y = renderGUITexture.pixelInset.y;
			renderGUITextureLeft.pixelInset = tempRect;
			
			tempColor = handler.borderColor;
			tempColor.a = handler.borderColor.a * alpha;
			renderGUITextureLeft.color = tempColor;
			
			renderGUITextureLeft.gameObject.layer = renderGUITexture.gameObject.layer;
		}
		
		if (renderGUITextureRight)
		{
			tempRect = renderGUITextureRight.pixelInset;
			tempRect.width = handler.borderSize;
			tempRect.height = renderGUITexture.pixelInset.height + handler.borderSize;	
			tempRect.x = renderGUITexture.pixelInset.x + renderGUITexture.pixelInset.width;
			tempRect.y = renderGUITexture.pixelInset.y - handler.borderSize;
			renderGUITextureRight.pixelInset = tempRect;
			
			tempColor = handler.borderColor;
			tempColor.a = handler.borderColor.a * alpha;
			renderGUITextureRight.color = tempColor;
			
			renderGUITextureRight.gameObject.layer = renderGUITexture.gameObject.layer;
		}
	}		
	
	/// <summary>
	/// Does nothing without renderCamera; only missing textures are created, so repeated calls add
	/// none, and SetLayer then applies the stored renderLayer.
	/// </summary>
	public virtual void CreateRenderGUITexture(GameObject temporaryParent, float localZ)
	{
		if (renderCamera)
		{			
			if (!renderGUITexture) renderGUITexture = CreateRenderGUITexture(renderCamera.name, "renderGUITexture", temporaryParent, localZ);
			if (!renderGUITextureTop) renderGUITextureTop = CreateRenderGUITexture(renderCamera.name, "renderGUITextureTop", temporaryParent, localZ);
			if (!renderGUITextureBottom) renderGUITextureBottom = CreateRenderGUITexture(renderCamera.name, "renderGUITextureBottom", temporaryParent, localZ);
			if (!renderGUITextureLeft) renderGUITextureLeft = CreateRenderGUITexture(renderCamera.name, "renderGUITextureLeft", temporaryParent, localZ);
			if (!renderGUITextureRight) renderGUITextureRight = CreateRenderGUITexture(renderCamera.name, "renderGUITextureRight", temporaryParent, localZ);
			
			SetLayer();
		}
	}
	
	public virtual GUITexture CreateRenderGUITexture(string renderCameraName, string guiTextureName, GameObject temporaryParent, float localZ)
	{
		// The parent is created once, on the first texture, and shared by all five.
		if (!guiTextureParent) guiTextureParent = CreateRenderTextureParent(renderCameraName, temporaryParent);
		
		GameObject go = new GameObject(guiTextureName);
		go.transform.parent = guiTextureParent;
		go.transform.localPosition = new Vector3(0.0f, 0.0f, localZ);
		go.transform.rotation = Quaternion.identity;
		// With position at the origin and zero x and y scale, pixelInset alone sets the rectangle
		// in screen pixels from the bottom-left; localZ orders it among other GUI elements.
		go.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		
		GUITexture guiTexture = (GUITexture)go.AddComponent(typeof(GUITexture));
		// Starts disabled so nothing shows until Show, SetAlpha or a fade enables it.
		guiTexture.enabled = false;
		// All five use the same texture loaded from Resources; their colors tint it.
		guiTexture.texture = (Texture2D)Resources.Load(kConstants.CAMERA_FADER_SOLID_TEXTURE, typeof(Texture2D));
		
		return guiTexture;
	}
	
	public virtual Transform CreateRenderTextureParent(string renderCameraName, GameObject temporaryParent)
	{
		GameObject go = new GameObject("CornerCameraHandler_" + renderCameraName);
		go.transform.position = Vector3.zero;
		// Position is set first, and assigning the parent keeps world position, so the parent
		// stays at the world origin.
		if (temporaryParent) go.transform.parent = temporaryParent.transform;
		
		return go.transform;
	}
	
	/// <summary>
	/// Leaves fadeState alone, so a running fade overwrites this alpha on the next Update.
	/// </summary>
	public virtual void SetAlpha(float _alpha)
	{
		SetGUITextureVisible(true);
		alpha = _alpha;
	}
	
	/// <summary>
	/// Does nothing while disabled; cancels any fade and jumps to full alpha without setting
	/// visible.
	/// </summary>
	public virtual void Show()
	{
		if (enabled)
		{
			fadeState = CornerCameraFadeState.None;
			SetGUITextureVisible(true);
			
			alpha = 1.0f;
		}
	}
	
	/// <summary>
	/// Works whether or not the camera is enabled.
	/// </summary>
	public virtual void Hide()
	{		
		fadeState = CornerCameraFadeState.None;
		SetGUITextureVisible(false);
		
		alpha = 0;
	}
	
	/// <summary>
	/// Fading starts from the current alpha, so reversing a half-done fade-out at 0.4 lerps from
	/// 0.4 to 1 with no jump.
	/// </summary>
	public virtual void FadeIn()
	{
		if (enabled)
		{
			fadeState = CornerCameraFadeState.FadingIn;
			alphaFrom = alpha;
			alphaTo = 1.0f;
			fadingTime = 0.0f;
			SetGUITextureVisible(true);
		}
	}
	
	/// <summary>
	/// Unlike FadeIn, there is no enabled check, so a disabled camera can still fade out.
	/// </summary>
	public virtual void FadeOut()
	{
		fadeState = CornerCameraFadeState.FadingOut;
		alphaFrom = alpha;
		alphaTo = 0.0f;
		fadingTime = 0.0f;	
		SetGUITextureVisible(true);
	}		
	
	public virtual void UpdateFade()
	{
		// This local hides the visible field, which stays unchanged here.
		bool visible = IsAbsoluteVisible();
		
		if (lastVisible != visible)
		{
			if (visible)
			{
				fadeIn = true;
			}
			else
			{
				fadeOut = true;
			}
			
			lastVisible = visible;
		}

		// The flags are set and consumed within the same call, so each flip of visibility starts
		// one fade.
		if (fadeIn)
		{
			FadeIn();
			fadeIn = false;
		}
		
		if (fadeOut)
		{
			FadeOut();
			fadeOut = false;
		}
		
		
		if (fadeState == CornerCameraFadeState.FadingIn || fadeState == CornerCameraFadeState.FadingOut)
		{
			// With fadingSpeed 2 a full fade takes 0.5 seconds; Lerp clamps the factor, so
			// overshooting 1 keeps alpha at alphaTo.
			fadingTime += Time.deltaTime * handler.fadingSpeed;
			alpha = Mathf.Lerp(alphaFrom, alphaTo, fadingTime);	
			
			if (fadingTime >= 1.0f)
			{
				EndFading();
			}
		}
	}
	
	public virtual bool IsAbsoluteVisible()
	{
		// Because && binds tighter than ||, this is true when active, visible and enabled are all
		// set, or when alpha is above 0 and was changed since the last Update, as by SetAlpha.
		return active && visible && enabled || alpha > 0 && lastAlpha != alpha;
	}
	
	public virtual void EndFading()
	{
		// Writes the public visible flag, so a completed fade-in marks the camera visible and a
		// fade-out clears it.
		if (fadeState == CornerCameraFadeState.FadingIn) visible = true;
		else visible = false;
		
		fadeState = CornerCameraFadeState.None;
		alpha = alphaTo;		
		
		// After a fade-out the textures are disabled, not merely transparent.
		SetGUITextureVisible(visible);
	}
	
	/// <summary>
	/// Toggles the GUITexture components only; their game objects stay active.
	/// </summary>
	public virtual void SetGUITextureVisible(bool visible)
	{
		if (renderGUITexture)
		{
			SetGUITextureVisible(renderGUITexture, visible);
		}
		
		if (renderGUITextureTop)
		{
			SetGUITextureVisible(renderGUITextureTop, visible);
		}
		
		if (renderGUITextureBottom)
		{
			SetGUITextureVisible(renderGUITextureBottom, visible);
		}
		
		if (renderGUITextureLeft)
		{
			SetGUITextureVisible(renderGUITextureLeft, visible);
		}
		
		if (renderGUITextureRight)
		{
			SetGUITextureVisible(renderGUITextureRight, visible);
		}
	}
	
	public virtual void SetGUITextureVisible(GUITexture renderGUITexture, bool visible)
	{
		renderGUITexture.enabled = visible;
	}
	
	/// <summary>
	/// Switches the game objects on or off, unlike SetGUITextureVisible, which only enables the
	/// components.
	/// </summary>
	public virtual void SetGUITextureActive(bool _active)
	{
		if (renderGUITexture)
		{					
			SetGUITextureActive(renderGUITexture, _active);
		}
		
		if (renderGUITextureTop)
		{
			SetGUITextureActive(renderGUITextureTop, _active);
		}
		
		if (renderGUITextureBottom)
		{
			SetGUITextureActive(renderGUITextureBottom, _active);
		}
		
		if (renderGUITextureLeft)
		{
			SetGUITextureActive(renderGUITextureLeft, _active);
		}
		
		if (renderGUITextureRight)
		{
			SetGUITextureActive(renderGUITextureRight, _active);
		}
	}
	
	public virtual void SetGUITextureActive(GUITexture renderGUITexture, bool _active)
	{
		// SetActive is called only when the state differs.
		if (renderGUITexture.gameObject.activeSelf != _active) renderGUITexture.gameObject.SetActive(_active);
	}
}
