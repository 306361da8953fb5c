/*
 * Builds an on-screen joystick from a prefab holding a stick and a background GUITexture, pins it
 * to a screen edge or centre, and turns a one-finger drag into values from -1 to 1 sent through
 * kService.events.DoJoystickMoveTurn. Create must run first to instantiate, hide and measure the
 * prefab; AttachToCamera then sets the layer, aligns and shows it, and Update acts only once
 * camera, stick and background exist. Update also compares the public alignment and scale fields
 * with their last applied copies, so outside edits go through the same setters, and eases the
 * stick home after release.
 */
using System;
using RenderSharp;
using UnityEngine;

[AddComponentMenu("Teltatix Assets NG/Service/Objects/VirtualJoystick")]
[Serializable]
public class kVirtualJoystick : kAsset
{
	[HideInInspector]
	public bool hasCreated = false;
	
	public JoystickHorizontalAlign alignHorizontal = JoystickHorizontalAlign.Center;
	public JoystickVerticalAlign alignVertical = JoystickVerticalAlign.Bottom;
	public Vector2 alignOffset = new Vector2(70, 70);
	/// <summary>
	/// Farthest the stick travels from its centre in pixels; it also divides that travel into the
	/// output range, and four times it is the release distance.
	/// </summary>
	public float pixelRadius = 20;
	public float scale = 1f;
	
	// Private variables
	private JoystickOriginalsStruct originals = new JoystickOriginalsStruct();
	
	private kCameraControl cameraToAttach = null;
	private GameObject @object = null;
	private GUITexture stick = null;
	private GUITexture background = null;
	
	/// <summary>
	/// touchedElement stays set after release until the stick has eased home, which keeps the
	/// easing in Update running after isTouched turns false.
	/// </summary>
	private bool isTouched = false;
	private GUIElement touchedElement = null;
	
	/// <summary>
	/// pxOrigPosition is the stick centre in screen pixels as placed by AlignToScreen; pxOffset is
	/// the centre minus the grab point, so a stick grabbed off-centre does not jump.
	/// </summary>
	private Vector2 pxOrigPosition = Vector2.zero;
	private Vector2 pxOffset = Vector2.zero;
	
	private JoystickHorizontalAlign lastAlignHorizontal = JoystickHorizontalAlign.Center;
	private JoystickVerticalAlign lastAlignVertical = JoystickVerticalAlign.Bottom;
	private Vector2 lastAlignOffset = Vector2.zero;
	private float lastScale = 1f;
	
	private float origAlignOffsetX;
	private float origAlignOffsetY;
	private float origPixelRadius;
	
	/// <summary>
	/// localPosition, pixelInset and color return copies, so one component is changed on these
	/// scratch values and then written back.
	/// </summary>
	private Vector3 tempPos;
	private Rect tempRect;
	private Color tempColor;
	
	public virtual void Awake()
	{
		origAlignOffsetX = alignOffset.x;
		origAlignOffsetY = alignOffset.y;
		origPixelRadius = pixelRadius;
		
		lastAlignHorizontal = alignHorizontal;
		lastAlignVertical = alignVertical;
		lastAlignOffset = alignOffset;
		lastScale = scale;
	}
	
	public virtual void Update()
	{
		// Each setter refreshes its last value so a change applies once; SetScale does so only
		// after Create, so before that it is retried each frame without effect.
		if(lastAlignHorizontal != alignHorizontal) SetHorizontalAlign(alignHorizontal);
		if(lastAlignVertical != alignVertical) SetVerticalAlign(alignVertical);
		if(lastAlignOffset != alignOffset) SetAlignOffset(alignOffset);
		if(lastScale != scale) SetScale(scale);
		
		if(cameraToAttach && stick && background)
		{
			// Touch control
			if(Input.touchCount == 1)
			{
				// With two or more touches no grab starts, moves or ends.
				Touch firstTouch = Input.GetTouch(0);
				
				// A grab starts only on Began and only if IsTouchFree, given these four
				// exclusions, returns true.
				if(firstTouch.phase == TouchPhase.Began && kService.input.IsTouchFree(new FreeExclude[]{FreeExclude.GUIElement, FreeExclude.Joystick, FreeExclude.Text2D, FreeExclude.Text3D}))
				{
					// Example: centre (100,100) and touch (105,98) give pxOffset (-5,2), so touch
					// plus offset lands on the centre.
					if(stick.HitTest(firstTouch.position))
					{
						touchedElement = stick;
						pxOffset = pxOrigPosition - firstTouch.position;
						isTouched = true;
					}
					else if(background.HitTest(firstTouch.position))
					{
						// A background hit uses no offset, so the first move puts the stick under
						// the finger, clamped to the radius.
						touchedElement = stick;
						pxOffset = Vector2.zero;
						isTouched = true;
					}
				}
				else if(isTouched && touchedElement)
				{
					// If the touch was released or canceled one way or the other, stop everything and
					// don't let the joystick stay stuck on the screen
					if(firstTouch.phase == TouchPhase.Ended || firstTouch.phase == TouchPhase.Canceled || 
					(Mathf.Abs(firstTouch.position.x - pxOrigPosition.x) > (pixelRadius * 4) ||
					Mathf.Abs(firstTouch.position.y - pxOrigPosition.y) > (pixelRadius * 4)))
					{
						// A finger more than four radii from the centre on either axis also lets
						// go: with radius 20, that is past 80 pixels.
						pxOffset = Vector2.zero;
						isTouched = false;
						kService.events.DoJoystickMoveTurn(cameraToAttach.gameObject, 0, 0);
					}
					else
					{
						// If we made it here, then the touch was neither the beginning nor the end, so
						// we're just processing movement until we're ended
						if(firstTouch.phase == TouchPhase.Moved && isTouched)
						{
							// GUITexture positions are viewport units, so the clamped pixel point
							// is converted first.
							stick.transform.position = cameraToAttach.camera.ScreenToViewportPoint(ClampPositionToCircle(firstTouch.position + pxOffset, pxOrigPosition, pixelRadius));
							// Set the depth position manually to make sure it's right after the clamping
							tempPos = stick.transform.localPosition;
							tempPos.z = kConstants.JOYSTICK_STICK_DEPTH;
							stick.transform.localPosition = tempPos;
							
							// Reading the placed position back gives the clamped travel: centre
							// (100,100), radius 20 and finger (130,100) clamp to (120,100), giving
							// (1,0), passed with y first, then x.
							Vector2 screenPos = cameraToAttach.camera.ViewportToScreenPoint(stick.transform.position);
							Vector2 returnVal = (screenPos - pxOrigPosition) / pixelRadius;
							kService.events.DoJoystickMoveTurn(cameraToAttach.gameObject, returnVal.y, returnVal.x);
						}
					}
				}
			}
			
			// If we're not touched, do the lerpy move back to the center of the joystick's
			// origination position
			if(!isTouched && touchedElement != null)
			{
				// At 60 frames per second the factor is about 0.58 of the remaining gap; Lerp
				// clamps it to 1 on frames longer than 1/35 s.
				stick.transform.position = Vector3.Lerp(stick.transform.position, originals.position, Time.deltaTime * 35);
				tempPos = stick.transform.localPosition;
				tempPos.z = kConstants.JOYSTICK_STICK_DEPTH;
				stick.transform.localPosition = tempPos;
				if(Vector3.Distance(stick.transform.position, originals.position) < 0.01f)
				{
					stick.transform.position = originals.position;
					touchedElement = null;
					kService.events.DoJoystickMoveTurn(cameraToAttach.gameObject, 0, 0);
				}
			}
		}
	}
	
	public virtual void Create()
	{
		if(!hasCreated)
		{
			@object = (GameObject) Instantiate((GameObject) Resources.Load(kConstants.JOYSTICK_PREFAB, typeof(GameObject)));
			
			if(@object)
			{
				@object.name = kConstants.JOYSTICK_OBJECT + " (" + gameObject.name + ")";
				kService.temporary.Attach(@object);
				
				Transform temp = @object.transform.Find(kConstants.JOYSTICK_STICK_OBJECT);
				
				// A missing child leaves its field null, and the methods that check for both
				// textures then skip their work.
				if(temp)
				{
					tempPos = temp.localPosition;
					tempPos.z = kConstants.JOYSTICK_STICK_DEPTH;
					temp.localPosition = tempPos;
					
					stick = temp.GetComponent<GUITexture>();
				}
				
				temp = @object.transform.Find(kConstants.JOYSTICK_BACKGROUND_OBJECT);
				
				if(temp)
				{
					tempPos = temp.localPosition;
					tempPos.z = kConstants.JOYSTICK_BG_DEPTH;
					temp.localPosition = tempPos;
					
					background = temp.GetComponent<GUITexture>();
				}
				
				// Taken after the depth fix so SetScale scales from the prefab's own sizes;
				// AlignToScreen later replaces the rest position.
				StoreOriginals();
				
				SetActive(false);
				
				hasCreated = true;
			}
			else RenderSharp.Debug.LogError(kLogMessages.ERR_JOYSTICK_CREATE_FAILED, this);
		}
	}
	
	public virtual void ResetJoystick()
	{
		isTouched = false;
		touchedElement = null;
		pxOrigPosition = Vector2.zero;
		pxOffset = Vector2.zero;
	}
	
	public virtual void AttachToCamera(kCameraControl cam)
	{
		// Detaching first restores the old layer, and null just detaches; the reset comes before
		// AlignToScreen, which does nothing while a touch is held.
		DetachFromCamera();
		
		cameraToAttach = cam;
		
		if(cameraToAttach)
		{
			ResetJoystick();
			int layer = cameraToAttach.GetFirstCullingLayer();
			
			// A result of -1 or below falls back to the camera object's own layer.
			SetLayer(layer <= -1 ? cameraToAttach.gameObject.layer : layer);
			
			AlignToScreen();
			
			SetActive(true);
		}
	}
	
	public virtual void DetachFromCamera()
	{
		if(cameraToAttach)
		{
			SetActive(false);
			SetLayer(originals.layer);
			
			ResetJoystick();
			
			cameraToAttach = null;
		}
	}
	
	public virtual bool IsAttached()
	{
		return cameraToAttach != null;
	}
	
	public virtual void SetActive(bool _active)
	{
		if(@object && stick && background)
		{
			@object.SetActive(_active);
			stick.gameObject.SetActive(_active);
			background.gameObject.SetActive(_active);
		}
		
		SetEnabled(_active);
	}
	
	public virtual void SetScale(float _scale)
	{
		// The negated test also turns NaN into 0.01, as NaN > 0 is false.
		if(!(_scale > 0)) _scale = 0.01f;
		
		if(@object && stick && background)
		{
			tempRect = stick.pixelInset;
			// Example: original width 64 at scale 1.5 gives 96 and x -48, keeping the texture
			// centred on its transform.
			tempRect.width = Mathf.Round(originals.stickWidth * _scale);
			tempRect.height = Mathf.Round(originals.stickHeight * _scale);
			tempRect.x = -Mathf.Round(tempRect.width / 2);
			tempRect.y = -Mathf.Round(tempRect.height / 2);
			stick.pixelInset = tempRect;
			
			tempRect = background.pixelInset;
			tempRect.width = Mathf.Round(originals.backgroundWidth * _scale);
			tempRect.height = Mathf.Round(originals.backgroundHeight * _scale);
			tempRect.x = -Mathf.Round(tempRect.width / 2);
			tempRect.y = -Mathf.Round(tempRect.height / 2);
			background.pixelInset = tempRect;
			
			// Radius and offset also take kGlobals.skinSize, while the textures do not: radius 20,
			// scale 1.5 and skin size 2 give 60.
			pixelRadius = originals.pixelRadius * _scale * kGlobals.skinSize;
			alignOffset.x = originals.alignOffset.x * _scale * kGlobals.skinSize;
			alignOffset.y = originals.alignOffset.y * _scale * kGlobals.skinSize;
			
			scale = _scale;
			lastScale = scale;
			
			AlignToScreen();
		}
	}
	
	public virtual void SetLayer(int layer)
	{
		if(@object && stick && background)
		{
			@object.gameObject.layer = layer;
			stick.gameObject.layer = layer;
			background.gameObject.layer = layer;
		}
	}
	
	public virtual void SetHorizontalAlign(JoystickHorizontalAlign align)
	{
		alignHorizontal = align;
		lastAlignHorizontal = align;
		
		AlignToScreen();
		
		// Only the horizontal setter reports to kService.control.
		kService.control.SetJoystickAlign(alignHorizontal, SenderType.Value);
	}
	
	public virtual void SetVerticalAlign(JoystickVerticalAlign align)
	{
		alignVertical = align;
		lastAlignVertical = align;
		
		AlignToScreen();
	}
	
	public virtual void SetAlignOffset(Vector2 offset)
	{
		alignOffset = offset;
		lastAlignOffset = offset;
		
		AlignToScreen();
	}
	
	public virtual void SetVisible(bool _visible)
	{
		tempColor = background.color;
		tempColor.a = _visible == false ? 0f : 1f;
		background.color = tempColor;
		
		tempColor = stick.color;
		tempColor.a = _visible == false ? 0f : 1f;
		stick.color = tempColor;
	}
	
	public virtual bool IsMouseOverJoystick()
	{
		if(background && background.texture)
		{
			// The box uses the raw texture size around the centre, not the scaled inset: 128 by
			// 128 at (100,100) spans 36 to 164 per axis; && binds first, so a held touch alone
			// returns true.
			return new Rect(pxOrigPosition.x - background.texture.width / 2f, pxOrigPosition.y - background.texture.height / 2f, background.texture.width, background.texture.height).Contains(Input.mousePosition) && background.gameObject.activeInHierarchy ||
			isTouched;
		}
		
		return false || isTouched;
	}
	
	public virtual bool IsTouchOverJoystick()
	{
		return isTouched;
	}
	
	public virtual GameObject GetObject()
	{
		return @object;
	}
	
	public virtual GUITexture GetStick()
	{
		return stick;
	}
	
	public virtual GUITexture GetBackground()
	{
		return background;
	}
	
	public virtual JoystickHorizontalAlign HorizontalAlignStringToEnum(string alignString)
	{
		// Null and unknown strings give Left.
		JoystickHorizontalAlign _align = JoystickHorizontalAlign.Left;
		
		if(alignString != null)
		{
			switch(alignString)
			{
				case kConstants.JOYSTICK_ALIGN_LEFT: _align = JoystickHorizontalAlign.Left; break;
				case kConstants.JOYSTICK_ALIGN_CENTER: _align = JoystickHorizontalAlign.Center; break;
				case kConstants.JOYSTICK_ALIGN_RIGHT: _align = JoystickHorizontalAlign.Right; break;
			}
		}
		
		return _align;
	}
	
	public virtual string HorizontalAlignEnumToString(JoystickHorizontalAlign alignEnum)
	{
		string _align = kConstants.JOYSTICK_ALIGN_LEFT;
		
		switch(alignEnum)
		{
			case JoystickHorizontalAlign.Left: _align = kConstants.JOYSTICK_ALIGN_LEFT; break;
			case JoystickHorizontalAlign.Center: _align = kConstants.JOYSTICK_ALIGN_CENTER; break;
			case JoystickHorizontalAlign.Right: _align = kConstants.JOYSTICK_ALIGN_RIGHT; break;
		}
		
		return _align;
	}
	
	/// <summary>
	/// SetScale always scales from this snapshot, so applying 2 and then 3 gives three times the
	/// original size, not six.
	/// </summary>
	private void StoreOriginals()
	{
		if(@object) originals.layer = @object.layer;
		
		if(stick)
		{
			originals.position = stick.transform.position;
			
			originals.stickWidth = stick.pixelInset.width;
			originals.stickHeight = stick.pixelInset.height;
		}
		
		if(background)
		{
			originals.backgroundWidth = background.pixelInset.width;
			originals.backgroundHeight = background.pixelInset.height;
		}
		
		originals.pixelRadius = pixelRadius;
		
		originals.alignOffset.x = alignOffset.x;
		originals.alignOffset.y = alignOffset.y;
	}
	
	private Vector2 ClampPositionToCircle(Vector2 position, Vector2 center, float radius)
	{
		Vector2 returnVal = position;
		Vector2 posOffset = position - center;
		float magnitude = posOffset.magnitude;
		
		// Points inside the radius return unchanged; centre (100,100), radius 20 and point
		// (130,140), 50 away, become (112,116).
		if(radius < magnitude)
		{
			Vector2 offsetNormalized = posOffset / magnitude;
			returnVal = center + offsetNormalized * radius;
		}
		
		return returnVal;
	}
	
	private void AlignToScreen()
	{
		// Skipped while a finger is down, so a resize or setter does not pull the stick from under
		// it.
		if(!isTouched && cameraToAttach && stick && background)
		{
			int x = 0;
			int y = 0;
			
			// Top adds and Bottom subtracts the offset, so y grows downward until kUtils.ReverseY;
			// Left and Bottom with offset (70,70) on an 800 by 600 rect at the origin give x 70
			// and y 530 before that step.
			switch(alignHorizontal)
			{
				case JoystickHorizontalAlign.Left:
					x = Mathf.FloorToInt((float)(kScreen.rect.left + alignOffset.x));
					break;
				
				case JoystickHorizontalAlign.Center:
					x = Mathf.FloorToInt((float)(kScreen.rect.left + (kScreen.rect.width / 2)));
					break;
				
				case JoystickHorizontalAlign.Right:
					x = Mathf.FloorToInt((float)(kScreen.rect.right - alignOffset.x));
					break;
			}
			
			switch(alignVertical)
			{
				case JoystickVerticalAlign.Top:
					y = Mathf.FloorToInt((float)(kScreen.rect.top + alignOffset.y));
					break;
				
				case JoystickVerticalAlign.Center:
					y = Mathf.FloorToInt((float)(kScreen.rect.top + (kScreen.rect.height / 2)));
					break;
				
				case JoystickVerticalAlign.Bottom:
					y = Mathf.FloorToInt((float)(kScreen.rect.bottom - alignOffset.y));
					break;
			}
			
			y = Mathf.FloorToInt(kUtils.ReverseY((float)y));
			
			stick.transform.position = cameraToAttach.GetComponent<Camera>().ScreenToViewportPoint(new Vector3(x, y, 0));
			
			pxOrigPosition.x = x;
			pxOrigPosition.y = y;
			
			// The easing after release returns to this newly aligned centre; the background only
			// follows here, while dragging moves just the stick.
			originals.position = stick.transform.position;
			
			background.transform.position = stick.transform.position;
			
			tempPos = stick.transform.localPosition;
			tempPos.z = kConstants.JOYSTICK_STICK_DEPTH;
			stick.transform.localPosition = tempPos;
			
			tempPos = background.transform.localPosition;
			tempPos.z = kConstants.JOYSTICK_BG_DEPTH;
			background.transform.localPosition = tempPos;
		}
	}
	
	private void LoadTextures()
	{
		if(stick && background)
		{
			// Exceptions are swallowed, leaving unassigned textures as they were; a loaded texture
			// gets a full-size, unscaled inset centred with integer halves, so width 65 gives x
			// -32.
			try
			{
				SkinStruct skinStruct = kSkinManager.skin;
				
				Texture2D joystickTexture = null;
				Texture2D backgroundTexture = null;
				
				if(kService.skinManager.developmentSkin)
				{
					string path = kConstants.SKIN_TEXTURES_JOYSTICK + "/" + kService.skinManager.developmentSkinPrefix;
					joystickTexture = (Texture2D) Resources.Load(path + kConstants.JOYSTICK_STICK_TEXTURE, typeof(Texture2D));
					backgroundTexture = (Texture2D) Resources.Load(path + kConstants.JOYSTICK_BACKGROUND_TEXTURE, typeof(Texture2D));
				}
				else
				{
					joystickTexture = k.skinManager.LoadAsset(skinStruct.prefix + kConstants.JOYSTICK_STICK_TEXTURE, typeof(Texture2D)) as Texture2D;
					backgroundTexture = k.skinManager.LoadAsset(skinStruct.prefix + kConstants.JOYSTICK_BACKGROUND_TEXTURE, typeof(Texture2D)) as Texture2D;
				}
				
				if(joystickTexture)
				{
					stick.texture = joystickTexture;
					stick.pixelInset = new Rect(-(joystickTexture.width / 2), -(joystickTexture.height / 2), joystickTexture.width, joystickTexture.height);
				}
				
				if(backgroundTexture)
				{
					background.texture = backgroundTexture;
					background.pixelInset = new Rect(-(backgroundTexture.width / 2), -(backgroundTexture.height / 2), backgroundTexture.width, backgroundTexture.height);
				}
			}
			catch(Exception){}
		}
	}
	
	/*
	 *	Events
	 */
	
	public virtual void OnScreenResize(params object[] @params)
	{
		// Re-centres unless a touch is held.
		AlignToScreen();
	}
	
	public virtual void OnSkinChanged(params object[] @params)
	{
		if(hasCreated)
		{
			LoadTextures();
			
			// The new sizes become the originals so SetScale reapplies the current scale to them;
			// radius and offset keep the first snapshot.
			if(stick)
			{
				originals.stickWidth = stick.pixelInset.width;
				originals.stickHeight = stick.pixelInset.height;
			}
			
			if(background)
			{
				originals.backgroundWidth = background.pixelInset.width;
				originals.backgroundHeight = background.pixelInset.height;
			}
			
			SetScale(scale);
		}
	}
	
	/// <summary>
	/// Empty; does nothing unless a subclass overrides it.
	/// </summary>
	public virtual void Main()
	{
		
	}
}
