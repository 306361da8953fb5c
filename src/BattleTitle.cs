/*
 * Draws a title banner texture at the bottom centre of the screen, with left, centre and right
 * labels placed on it, and fades the whole banner with one alpha. Each Title picks a font size
 * that fits its text into a box. BattleTitle scales those boxes and the label positions by the
 * ratio of the banner's drawn width to its reference width. Visibility follows the global text
 * setting and whether the current camera is in cameras. Camera change callbacks fade the banner
 * out when leaving that set and back in partway through or at the end of the transition. Label
 * texts come from indexed nodes of the language XML or from slash-separated keys in the language
 * JSON.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Describes one banner label: its position in reference-image pixels, its text and colour, and the
/// child index that selects its language XML node.
/// </summary>
[System.Serializable]
public class Title
{
	public int			fontSize = 16;
	public Vector2 		position = Vector2.zero;
	public string 		text = string.Empty;
	public Color		textColor = new Color(0.12f,0.12f,0.12f,1);
	public int 			XMLChildren2;
	
	/// <summary>
	/// absolutePosition is position multiplied by BattleTitle's rectScale.
	/// </summary>
	[HideInInspector] public Vector2 	absoluteSize;
	[HideInInspector] public Vector2 	absolutePosition;
	[HideInInspector] public int		currentFontSize = 16;
	[HideInInspector] public int		lastFontSize = 16;
	
	private string		lastText;
	private Vector2		lastMaxSize;
	
	private Vector2		size;
	
	/// <summary>
	/// The text is measured at font size 16, then that size is scaled so the text fills maxSize
	/// along its tighter axis. For text measuring 200x20 in a 100x30 box, the text ratio 10 exceeds
	/// the box ratio 3.33, so width limits it: 100 / 200 * 16 = 8.
	/// </summary>
	public virtual void UpdateSize(GUIStyle style, Vector2 maxSize)
	{
	    var 	maxHeight 	= 16.0f;
	    
	    if(text != lastText || lastMaxSize.x != maxSize.x || lastMaxSize.y != maxSize.y)
	    {
			// This writes into the shared style passed in. OnGUI saves and restores that style's
			// font size around these calls.
			style.fontSize 	= Mathf.FloorToInt(maxHeight);
		    var size 		= style.CalcSize(new GUIContent(text));
		    
		    var ratioCalc 	= (size.x * 1.0f) / (size.y * 1.0f);
		    var ratioMax 	= (maxSize.x * 1.0f) / (maxSize.y * 1.0f);
		    var newSize 	= 0.0f;
		    
		    if(ratioCalc > ratioMax)
			  	newSize = ((maxSize.x * 1.0f) / (size.x * 1.0f)) * maxHeight;
		    else
		    	newSize = ((maxSize.y * 1.0f) / (size.y * 1.0f)) * maxHeight;
		    
		    // The computed size replaces the inspector's fontSize value.
		    fontSize	= Mathf.FloorToInt(newSize);
		    
		    lastText 	= text;
		}
	}
	
	public Title()
	{
	}
}

[System.Serializable]
public class BattleTitle : MonoBehaviour
{
	/// <summary>
	/// The banner is shown only while the current or target camera is one of these.
	/// </summary>
	public kCameraControl[]		cameras = new kCameraControl[]{};
	public bool					visible;
	/// <summary>
	/// This is the gap in pixels between the banner's bottom edge and kScreen.rect's bottom.
	/// </summary>
	public int					bottomOffset = 10;
	public Texture2D			titleTexture;
	public Title				titleLeft;
	public Title				titleCenter;
	public Title				titleRight;
	public int					XMLChildren1;
	public bool					updateLabelSize;
	public bool					changeSize;
	
	public float				epsilon = 0.05f;
	
	private float				usedSize;
	
	protected bool 						hasLeftEditorText;
	protected bool						hasCenterEditorText;
	protected bool						hasRightEditorText;
	
	protected Dictionary<string, string> texts = new Dictionary<string, string>();
	protected string[]					textIds = new string[]{};
	protected XMLNode					rootNode;
	
	protected kCameraControl			cameraFrom;
	protected kCameraControl			cameraTo;
	
	protected CameraChangeMethod		changeMethod;
	
	protected FlyingStruct				flyingStruct;
	protected FadingStruct				fadingStruct;
	
	private bool						ready;
	
	/// <summary>
	/// One-frame requests raised when visible changes, consumed by UpdateFade.
	/// </summary>
	private bool						fadeIn;
	private bool						fadeOut;
	private float						alpha;
	private BattleTitleFadeState		fadeState = BattleTitleFadeState.None;
	private float						alphaFrom;
	private float						alphaTo = 1.0f;
	private float						fadingTime;
	/// <summary>
	/// fadingTime grows by deltaTime * 2, so a fade lasts half a second.
	/// </summary>
	private float						fadingSpeed = 2.0f;
	private bool						lastVisible;
	private bool						cameraInTransition;
	private bool						onCameraTransitionEnd;
	private float						rotationAngle = 0;
	private float						sideLabelHeight = 30;
	private float						sideLabelWidth = 160;
	private float						centerLabelHeight = 34;
	private float						centerLabelWidth = 410;
	/// <summary>
	/// Label positions and label box sizes are given in pixels of an image this wide; rectScale
	/// converts them to screen pixels.
	/// </summary>
	private float						originalTitleImageWidth = 970;
	private float						rectScale;
	private bool						lastTextActive;
	
	private BattleTitleRectangleSettings battleTitleRectangleSettings;
	
	private Color						tempColor;
	
	/// <summary>
	/// The expected order is from camera, to camera, change method, flying data, fading data. The
	/// enum unboxing throws if the third element has another type. Leaving the camera set fades the
	/// banner out straight away.
	/// </summary>
	public virtual void OnBeforeCameraChange(object[] parameters)
	{
		cameraFrom					= parameters[0] as kCameraControl;
		cameraTo					= parameters[1] as kCameraControl;
		changeMethod				= (CameraChangeMethod)parameters[2];
		flyingStruct				= parameters[3] as FlyingStruct;
		fadingStruct				= parameters[4] as FadingStruct;
		
		cameraInTransition			= true;
		onCameraTransitionEnd		= false;
		
		if(!IsCameraControlInArray(cameraTo, cameras) && visible)
		{
			FadeOut();
		}
	}
	
	public virtual void ManageFadeIn()
	{
		if(IsCameraControlInArray(cameraTo, cameras) && visible)
		{
			FadeIn();
		}
	}
	
	public virtual void UpdateCameraTransition()
	{
		// This branch runs only while a transition between two different cameras is in progress
		// and a camera manager exists.
		if(cameraInTransition && cameraFrom != cameraTo && k.cameraManager)
		{
			var	transition = k.cameraManager.GetCurrentTransition();
			
			if(transition.fadingStruct != null)
			{
				// For solid-colour or texture fades, the banner starts fading back in once
				// smoothTime reaches 0.5, instead of waiting for OnCameraChanged.
				if(transition.fadingStruct.method == FadingMethod.SolidColor ||
					transition.fadingStruct.method == FadingMethod.Texture)
				{
					if(transition.smoothTime >= 0.5f)
					{
						ManageFadeIn();
						
						cameraInTransition = false;
					}
				}
			}
		}
		else if(onCameraTransitionEnd)
		{
			ManageFadeIn();
			
			onCameraTransitionEnd = false;
		}
	}
	
	public virtual void OnCameraChanged(object[] parameters)
	{
		cameraInTransition = false;
		onCameraTransitionEnd = true;
		// Setting this to the opposite of the global flag makes the next Update re-check visible
		// against the new camera.
		lastTextActive = !kGlobals.texts;
	}
	
	/// <summary>
	/// Show and Hide skip the fade and set alpha directly. Hide also disables the component, which
	/// stops Update and OnGUI.
	/// </summary>
	public virtual void Show()
	{
		fadeState 				= BattleTitleFadeState.None;
		enabled					= true;
		alpha					= 1;
	}
	
	public virtual void Hide()
	{
		fadeState				= BattleTitleFadeState.None;
		enabled					= false;
		alpha					= 0;
	}
	
	public virtual void FadeIn()
	{
		fadeState				= BattleTitleFadeState.FadingIn;
		// Starting from the current alpha lets a fade reverse partway through without a jump.
		alphaFrom				= alpha;
		alphaTo					= 1;
		fadingTime				= 0;
		// The component is enabled for both fades so Update keeps advancing the fade. A finished
		// fade out leaves it enabled at alpha 0.
		enabled					= true;
	}
	
	public virtual void FadeOut()
	{
		fadeState				= BattleTitleFadeState.FadingOut;
		alphaFrom				= alpha;
		alphaTo					= 0;
		fadingTime				= 0;
		enabled					= true;
	}
	
	public virtual void Update()
	{
		// This reacts only to a change in the global text setting. Visible needs texts on, OnReady
		// already called, and the current camera in cameras.
		if(k.globals && kGlobals.texts != lastTextActive)
		{
			if(kGlobals.texts && ready && IsCameraControlInArray(k.cameraManager.GetCurrentCamera(), cameras))
			{
				visible = true;
			}
			else
			{
				visible = false;
			}
			
			lastTextActive = kGlobals.texts;
		}
		
		UpdateFade();
		UpdateCameraTransition();
	}
	
	public virtual void UseBattleTitleRectangleSettings()
	{
		if(battleTitleRectangleSettings)
		{
			titleLeft.position 		= battleTitleRectangleSettings.titleLeft.position;
			titleCenter.position	= battleTitleRectangleSettings.titleCenter.position;
			titleRight.position		= battleTitleRectangleSettings.titleRight.position;
			sideLabelHeight			= battleTitleRectangleSettings.sideLabelHeight;
			sideLabelWidth			= battleTitleRectangleSettings.sideLabelWidth;
			centerLabelHeight		= battleTitleRectangleSettings.centerLabelHeight;
			centerLabelWidth		= battleTitleRectangleSettings.centerLabelWidth;
		}
	}
	
	public virtual void UpdateFade()
	{
		if(lastVisible != visible)
		{
			if(visible)
				fadeIn = true;
			else
				fadeOut = true;
			
			lastVisible = visible;
		}
		
		if(fadeIn)
		{
			FadeIn();
			fadeIn = false;
		}
		
		if(fadeOut)
		{
			FadeOut();
			fadeOut = false;
		}
		
		if(fadeState == BattleTitleFadeState.FadingIn || fadeState == BattleTitleFadeState.FadingOut)
		{
			// With deltaTime 0.1, fadingTime rises by 0.2 per frame, so a fade from 0 to 1
			// completes after 5 frames.
			fadingTime 	+= Time.deltaTime * fadingSpeed;
			alpha		= Mathf.Lerp(alphaFrom, alphaTo, fadingTime);
			
			if(fadingTime >= 1.0f)
			{
				EndFading();
			}
		}
	}
	
	public virtual void EndFading()
	{
		fadeState = BattleTitleFadeState.None;
		// The clamped Lerp has already reached alphaTo. This clears the fade state so later frames
		// stop interpolating.
		alpha = alphaTo;
	}
	
	/// <summary>
	/// This compares by Unity's object equality and returns false for an empty array. The loop
	/// variable reuses the type name.
	/// </summary>
	public virtual bool IsCameraControlInArray(kCameraControl cameraControl, kCameraControl[] array)
	{
		foreach(var kCameraControl in array)
		{
			if(kCameraControl == cameraControl)
				return true;
		}
		
		return false;
	}
	
	public virtual void Awake()
	{
		battleTitleRectangleSettings = (BattleTitleRectangleSettings)gameObject.GetComponent(typeof(BattleTitleRectangleSettings));
		
		if(battleTitleRectangleSettings)
		{
			UseBattleTitleRectangleSettings();
		}
		else
		{
			// Without a settings component, fixed positions in reference-image pixels are used for
			// whichever titles exist.
			if(titleLeft != null)
				titleLeft.position		= new Vector2(162, 112);
			
			if(titleCenter != null)	
				titleCenter.position	= new Vector2(480, 98);
			
			if(titleRight != null)	
				titleRight.position		= new Vector2(798, 112);
		}
	}
	
	public virtual void OnGUI()
	{		
		// With changeSize set, the banner fills the screen width; otherwise it uses the global
		// skin size. Either way it is capped at 90% of the screen width. For example, a 1920-pixel
		// screen and a 970-pixel texture give 1.979, capped to 1728 / 970 = 1.781.
		usedSize = 1.0f;
		
		if(changeSize)
			usedSize *= (Screen.width * 1.0f) / (titleTexture.width * 1.0f);
		else
			usedSize = kGlobals.skinSize;
		
		if(usedSize * titleTexture.width > Screen.width * 0.9f)
			usedSize = (Screen.width * 0.9f) / (titleTexture.width * 1.0f);
		
		GUI.skin = k.skinManager.GetCurrentGUISkin();
		
		titleLeft.absolutePosition 		= titleLeft.position * rectScale;
		titleCenter.absolutePosition 	= titleCenter.position * rectScale;
		titleRight.absolutePosition 	= titleRight.position * rectScale;
		
		tempColor = GUI.color;
		// Everything drawn afterwards, banner and labels alike, takes the fade alpha through
		// GUI.color.
		tempColor.a = alpha;
		
		GUI.color = tempColor;
		
		if(titleTexture && enabled)
		{
			var maxSize 	= new Vector2(titleTexture.width,titleTexture.height) * usedSize;
			rectScale		= maxSize.x / originalTitleImageWidth;
			var labelSize	= new Vector2();
			// The banner is centred horizontally. Its top is kScreen.rect.bottom - bottomOffset -
			// height, so bottom 1080, offset 10 and height 100 put it at y 970.
			var titleRect 	= new Rect(Screen.width*0.5f-maxSize.x*0.5f, Screen.height-maxSize.y-(Screen.height-kScreen.rect.bottom+bottomOffset), maxSize.x,maxSize.y);
			var tempStyle	= new GUIStyle();
			
			tempStyle.normal.background = titleTexture;
			GUI.Box(titleRect, string.Empty, tempStyle);
			
			var labelStyle	= GUI.skin.GetStyle("label");
			var labelRect	= new Rect();
			
			var guiLabelHeightSide 	= sideLabelHeight * rectScale;
			var guiLabelWidthSide 	= sideLabelWidth * rectScale;
			var guiLabelHeightCenter = centerLabelHeight * rectScale;
			var guiLabelWidthCenter = centerLabelWidth * rectScale;
			
			if(labelStyle != null)
			{
				// labelStyle is the skin's shared label style, so its font size, colour and the
				// GUI matrix are saved here and restored at the end.
				var fontSizeBackup = labelStyle.fontSize;
				var colorBackup = labelStyle.normal.textColor;
				var matrixBackup = GUI.matrix;
				
				titleLeft.UpdateSize(labelStyle, new Vector2(guiLabelWidthSide,guiLabelHeightSide));
				titleCenter.UpdateSize(labelStyle, new Vector2(guiLabelWidthCenter,guiLabelHeightCenter));
				titleRight.UpdateSize(labelStyle, new Vector2(guiLabelWidthSide,guiLabelHeightSide));
				
				// The left and right labels share the smaller of their two fitted sizes so they
				// match.
				titleLeft.fontSize = Mathf.Min(titleLeft.fontSize, titleRight.fontSize);
				titleRight.fontSize = titleLeft.fontSize;
				
				titleLeft.text	= GetText("titleLeft");
				titleCenter.text = GetText("titleCenter");
				titleRight.text	= GetText("titleRight");
				
				// The left label is rotated around its own anchor. The matrix is then restored so
				// the centre label draws unrotated, and the right label is rotated by the opposite
				// angle.
				GUIUtility.RotateAroundPivot(rotationAngle, new Vector2(titleRect.x + titleLeft.absolutePosition.x, titleRect.y + titleLeft.absolutePosition.y));
				
				if(!string.IsNullOrEmpty(titleLeft.text) && titleLeft.text != string.Empty)
				{
					labelStyle.fontSize = titleLeft.fontSize;
					labelStyle.normal.textColor = titleLeft.textColor;
					labelSize = labelStyle.CalcSize(new GUIContent(titleLeft.text));
					
					// Each label is centred on its absolute position within the banner rectangle.
					labelRect = new Rect(titleRect.x + titleLeft.absolutePosition.x - labelSize.x*0.5f, 
						titleRect.y + titleLeft.absolutePosition.y - labelSize.y*0.5f, labelSize.x,labelSize.y);
						
					GUI.Label(labelRect, titleLeft.text, labelStyle);
				}
				
				GUI.matrix = matrixBackup;
				
				if(!string.IsNullOrEmpty(titleCenter.text) && titleCenter.text != string.Empty)
				{
					labelStyle.fontSize = titleCenter.fontSize;
					labelStyle.normal.textColor = titleCenter.textColor;
					labelSize = labelStyle.CalcSize(new GUIContent(titleCenter.text));
					
					labelRect = new Rect(titleRect.x + titleCenter.absolutePosition.x - labelSize.x*0.5f, 
						titleRect.y + titleCenter.absolutePosition.y - labelSize.y*0.5f, labelSize.x,labelSize.y);
					
					GUI.Label(labelRect, titleCenter.text, labelStyle);
				}
				
				GUIUtility.RotateAroundPivot(-rotationAngle, new Vector2(titleRect.x + titleRight.absolutePosition.x, titleRect.y + titleRight.absolutePosition.y));
				
				if(!string.IsNullOrEmpty(titleRight.text) && titleRight.text != string.Empty)
				{
					labelStyle.fontSize = titleRight.fontSize;
					labelStyle.normal.textColor = titleRight.textColor;
					labelSize = labelStyle.CalcSize(new GUIContent(titleRight.text));
					
					labelRect = new Rect(titleRect.x + titleRight.absolutePosition.x - labelSize.x*0.5f, 
						titleRect.y + titleRight.absolutePosition.y - labelSize.y*0.5f, labelSize.x,labelSize.y);
					
					GUI.Label(labelRect, titleRight.text, labelStyle);
				}
				
				titleRight.fontSize = Mathf.Min(titleRight.fontSize, titleLeft.fontSize);
				titleLeft.fontSize = Mathf.Min(titleRight.fontSize, titleLeft.fontSize);
				
				GUI.matrix = matrixBackup;
				
				labelStyle.fontSize = fontSizeBackup;
				labelStyle.normal.textColor = colorBackup;
			}
		}
	}
	
	/// <summary>
	/// Only the enabled flag is toggled. Alpha and fade state stay as they were, so a banner at
	/// alpha 0 stays invisible.
	/// </summary>
	public virtual void SetVisible(bool _visible)
	{
		enabled = _visible;
	}
	
	public virtual void OnDataLoaded()
	{
		LoadTexts();
	}
	
	public virtual void OnReady()
	{
		ready = true;
		// Forces the next Update to evaluate visible, now that ready is true.
		lastTextActive = !kGlobals.texts;
	}
	
	public virtual void OnEnable()
	{
		LoadTexts();
	}
	
	public virtual void OnDisable()
	{
	}
	
	public virtual void OnLanguageChanged(object[] parameters)
	{
		LoadTexts();
	}
	
	public virtual void OnSkinChanged(object[] parameters)
	{
	}
	
	#region TEXT
	
	/// <summary>
	/// Ids with no loaded text come back as the triple-dots constant.
	/// </summary>
	protected virtual string GetText(string id)
	{
		var text = string.Empty;
		
		if(texts.ContainsKey(id))
			text = texts[id];
		else
			text = kConstants.STRING_TRIPLE_DOTS;
		
		return text;
	}
	
	protected virtual void LoadTexts()
	{
		// Clearing first matters because Dictionary.Add throws on a duplicate id. The same rule
		// means textIds must not repeat an id or reuse the three title ids.
		texts.Clear();
		
		for(var i = 0; i < textIds.Length; i++)
			AddText(textIds[i]);
			
		// Each title's text is the "text" attribute of language XML node
		// children[XMLChildren1].children[XMLChildren2].
		AddText("titleLeft", new int[]{XMLChildren1, titleLeft.XMLChildren2}, "text");
		AddText("titleCenter", new int[]{XMLChildren1, titleCenter.XMLChildren2}, "text");
		AddText("titleRight", new int[]{XMLChildren1, titleRight.XMLChildren2}, "text");
	}
	
	/// <summary>
	/// Without an index list, AddText reads from the language JSON. With one, the attribute name
	/// defaults to the id.
	/// </summary>
	protected virtual void AddText(string id)
    {
        AddText(id, new int[]{});
    }
    
    protected virtual void AddText(string id, int[] indexList)
    {
        AddText(id, indexList, id);
    }
	
	protected virtual void AddText(string id, int[] indexList, string attrName)
	{
		if(indexList.Length > 0)
        {
            rootNode = kData.language.dataXML;
            
            if(rootNode != null)
            {
                var node = rootNode;
                
                // Walks down the XML tree one child index at a time. An out-of-range index stops
                // the walk and stores "?". A missing root node stores nothing, so GetText returns
                // the triple-dots constant.
                for(var i = 0; i < indexList.Length; i++)
				{
                    if(node.children.Length > indexList[i])
                        node = node.children[indexList[i]];
					else
                    {
                        node = null;
                        break;
                    }
				}
                
                if(node != null && node.HasAttribute(attrName))
                {
                    if(k.data.IsRightToLeft())
                        texts.Add(id, kConverter.TextToRTL(node.attributes[attrName], GetType().Name+node.attributes[attrName]));
                    else
                        texts.Add(id, node.attributes[attrName]);
                }
                else
                {
                    texts.Add(id, "?");
                }
            }
        }
		else if(!kUtils.StringEmpty(id))
        {
            // Splits the id into a parent path and a final key: "a/b/c" gives tpath "a/b/" and key
            // "c".
            var keys 	= id.Split("/"[0]);
            var tpath 	= string.Empty;
            var key 	= string.Empty;
            
            for(var i = 0; i < keys.Length; i++)
            {
                if(i < keys.Length - 1)
                {
                    tpath += keys[i] + "/";
                }
                else
                {
                    key = keys[i];
                }
            }
            
            // The full id must exist in the language JSON. Any exception while reading it stores
            // the triple-dots constant instead.
            if(kJson.JsonContainsKey(kData.language.service, id))
            {
                try
                {
	                var jdata = kJson.JsonGetData(kData.language.service, tpath);
	                var text = kJson.JsonToString(jdata[key]);
	                
	                if(kService.data.IsRightToLeft())
	                    text = kConverter.TextToRTL(text);
	                    
	                texts.Add(id, text);
				}
				catch(System.Exception)
				{
					texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
				}
            }
            else
            {
                texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
            }
        }
	}
	
	#endregion
}
