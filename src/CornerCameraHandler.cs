/*
 * Drives a set of corner views, where each CornerCameraClass entry pairs host cameras with a
 * render camera whose image is shown through a GUITexture. At play time Awake binds the entries to
 * this handler, sets their layers, builds their GUITextures and collects the distinct render
 * cameras. Update then runs visibility, per-entry updates, render-texture resizing, transition
 * handling, render-camera enabling and viewport sizing, in that order, every frame. Camera changes
 * arrive as OnBeforeCameraChange and then OnCameraChanged, which record the outgoing and incoming
 * entries that UpdateCameraTransition fades or swaps. In the editor, only size and sizeVector are
 * kept in step, and the legacy alignment data is migrated once.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class CornerCameraHandler : MonoBehaviour
{
    /// <summary>
    /// Scratch rect shared by the viewport code, so its value outside a single method call means
    /// nothing.
    /// </summary>
    Rect tempRect;

    public bool visible 			= true;
    public Color borderColor 		= new Color( 0.7764706f, 0.9019608f, 0.99607843f, 0.5f );
    public float borderSize 		= 2;
    /// <summary>
    /// Reference resolution: Awake turns its ratio into defaultScreenRatio, and the
    /// direct-to-screen viewport path scales width by it.
    /// </summary>
    public Vector2 fixScreenSize 	= new Vector2( kConstants.DEFAULT_WINDOW_WIDTH, kConstants.DEFAULT_WINDOW_HEIGHT );
    /// <summary>
    /// When set, OnSkinChanged rescales sizeVector from the value saved in Awake, not from the
    /// current one.
    /// </summary>
    public bool fixSize;
    /// <summary>
    /// Single-value size that UpdateEditor copies into both axes of sizeVector; when sizeVector is
    /// edited instead, its y is copied back here.
    /// </summary>
    public float size				= 0.2f;
    public Vector2 sizeVector 		= new Vector2( 0.2f, 0.2f );
    /// <summary>
    /// Pixel offset; GetRect uses x as the distance from the left or the right screen edge.
    /// </summary>
    public Vector2 offsetVector 	= new Vector2( 20, 10 );
    public HorizontalAlign horizontalAlign;
    public VerticalAlign verticalAlign;
    
    /// <summary>
    /// One entry per corner view; Awake and the per-frame loops dereference every entry without a
    /// null check.
    /// </summary>
    public CornerCameraClass[] cameras = new CornerCameraClass[1];
    
    [HideInInspector] public float 		defaultScreenRatio;
    /// <summary>
    /// Pixel size of the render textures; UpdateRenderTexture rebuilds them whenever this differs
    /// from lastPixelSizeVector, and both start at zero.
    /// </summary>
    [HideInInspector] public Vector2 	pixelSizeVector 		= Vector2.zero;
    [HideInInspector] public Vector2 	lastPixelSizeVector 	= Vector2.zero;
    /// <summary>
    /// Awake resets this and MAX_ALPHA to 4 and 0.5 at play time, whatever was serialized.
    /// </summary>
    [HideInInspector] public float 		fadingSpeed 			= 4;
    [HideInInspector] public float 		MAX_ALPHA 				= 0.5f;

    /// <summary>
    /// Set by OnCameraChanged so that the next UpdateCameraTransition performs one hide/show swap
    /// and clears it.
    /// </summary>
    bool onCameraTransitionEnd	= false;
    /// <summary>
    /// True from OnBeforeCameraChange until OnCameraChanged, or until a solid-colour or texture
    /// fade passes its midpoint.
    /// </summary>
    bool cameraInTransition		= false;

    TransitionStruct currentTransition;
    
    kCameraControl cameraFrom;
    kCameraControl cameraTo;
    
    CameraChangeMethod changeMethod;

    FlyingStruct flyingStruct;
    FadingStruct fadingStruct;
    
    /// <summary>
    /// While true, UpdateVisibilityState hides every entry.
    /// </summary>
    bool dragAndDropState = false;
    
    /// <summary>
    /// Edit-mode change detection for size and sizeVector, used only by UpdateEditor.
    /// </summary>
    float 	lastSize = 0f;
    Vector2 lastSizeVector;
    
    /// <summary>
    /// Entries whose host lists contain the outgoing and incoming cameras; either stays null when
    /// no entry hosts that camera.
    /// </summary>
    CornerCameraClass cameraDataFrom;
    CornerCameraClass cameraDataTo;

    /// <summary>
    /// Snapshot taken in Awake and used as the base for skin scaling, so repeated skin changes do
    /// not compound.
    /// </summary>
    Vector2 originalSizeVector;

    /// <summary>
    /// Each render camera appears once; renderCameraStates is a parallel array of enable flags
    /// rebuilt every frame.
    /// </summary>
    Camera[] renderCameras = new Camera[0];
    bool[] renderCameraStates = new bool[0];
    
    /// <summary>
    /// GUITexture pixel inset of the last entry the viewport code processed, converted to a
    /// top-left origin.
    /// </summary>
    Rect rect;

    #region Deprecated
    
    /// <summary>
    /// Legacy alignment values; UpdateDeprecated copies them into the new enums once, guarded by
    /// updateDeprecatedDone.
    /// </summary>
    [HideInInspector]	public HorzAlign horzAlign 	= HorzAlign.Right;
    [HideInInspector]	public VertAlign vertAlign 	= VertAlign.Top;
    [HideInInspector]	public bool 	updateDeprecatedDone = false;

    #endregion

    #region Third-Party

    /// <summary>
    /// True renders each entry into a texture shown by its GUITexture, and false draws the render
    /// camera straight to a screen viewport; lastUseRenderTexture lets Update apply a change
    /// exactly once.
    /// </summary>
    bool useRenderTexture = true;
    bool lastUseRenderTexture = true;

    #endregion

    /// <summary>
    /// Reused by every GetRect call, so its y and height are never set there and the returned copy
    /// reflects only the last call.
    /// </summary>
    Rect windowRect = new Rect( 0, 0, 0, 0 );

    [System.NonSerialized] public static string version = "1.0.6";

    #region Monobehaviours

    public virtual void Awake()
    {
        // Taken in both play and edit mode, before anything can rescale sizeVector.
        originalSizeVector = sizeVector;

        if( Application.isPlaying )
        {
            // Entries are bound to this handler before their layers and GUITextures are set up.
            SetHandler();

            SetLayer();                                 // set cornercamera's layer

            CreateRenderGUITexture( this.gameObject );  // create render GUITexture ( auto size )

            renderCameras = new Camera[0];
            // Enables every entry and gathers each distinct render camera; for example, three
            // entries sharing two render cameras give an array of two.
            for( int i = 0; i < cameras.Length; ++i )
            {
                cameras[i].enabled = true;
                
                if( cameras[i].renderCamera && !IsCameraInArray( cameras[i].renderCamera, renderCameras ) )
                    renderCameras = (Camera[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof( Camera ), renderCameras, new Camera[]{ cameras[i].renderCamera } );
            }

            fadingSpeed                 = 4;
            MAX_ALPHA                   = 0.5f;
            // For example, a fixScreenSize of (1280, 720) gives about 1.78.
            defaultScreenRatio          = fixScreenSize.x / fixScreenSize.y;
        }
        else
        {
            // Seeding the last values keeps UpdateEditor from treating the loaded values as fresh
            // edits.
            UpdateDeprecated();

            lastSize = size;
            lastSizeVector = sizeVector;
        }
    }
    
    public virtual void Update()
    {
        if( Application.isPlaying )
        {

            // Runs first, so targetTexture assignments happen before any texture rebuild later in
            // the frame.
            UpdateVisibilityState();    // 更新显示状态	
            
            UpdateCameras();

            UpdateRenderTexture();      // 更新渲染 texture
            
            UpdateCameraTransition();   

            // Runs after the transition step, so render cameras are enabled from the visibility
            // that the step left in place.
            UpdateCameraState();

            #region UpdateRenderTextureMode
            
            if( useRenderTexture != lastUseRenderTexture )
            {
                SwitchRenderTextureMode( useRenderTexture );
                
                lastUseRenderTexture = useRenderTexture;
            }
            
            #endregion UpdateRenderTextureMode
            
            // Recomputed every frame and after any mode switch; rect ends up holding the last
            // entry's inset, which is passed on in the next line.
            UpdateRencerCameraViewPortRect();
            
            k.windowManager.SetWindowRect( this.gameObject, rect );

        }
        else UpdateEditor();
    }

    public virtual void UpdateEditor()
    {
        // An edit to size overwrites both axes, for example 0.3 gives (0.3, 0.3); refreshing
        // lastSizeVector stops the second check from undoing it in the same call.
        if( lastSize != size )
        {
            sizeVector = new Vector2( size, size );
            
            lastSizeVector = sizeVector;
            lastSize = size;
        }

        // An edit to sizeVector copies only y, so (0.4, 0.25) makes size 0.25.
        if( lastSizeVector != sizeVector )
        {
            size = sizeVector.y;
            
            lastSize = size;
            lastSizeVector = sizeVector;
        }
    }
    
    #endregion

    #region Set Properties

    /// <summary>
    /// Shows every entry only when visible is set and no drag is in progress. An entry is active
    /// when it shares any host camera with the entry found for the current camera, so entries with
    /// overlapping hosts activate together. When the current camera has no entry, every entry is
    /// deactivated.
    /// </summary>
    public virtual void UpdateVisibilityState()
    {
        CornerCameraClass cornerCameraClass = GetCurrentCornerCameraData();
        
        for( int i = 0 ; i < cameras.Length ; ++i )
        {
            CornerCameraClass cameraClass = cameras[i];

            if ( visible && !dragAndDropState )
            {
                cameraClass.SetVisible ( true );
            }
            else
            {
                cameraClass.SetVisible ( false );
            }

            bool active = false;
            if( cornerCameraClass != null )
            {
                for( int h = 0 ; h < cornerCameraClass.hostCameras.Length ; ++h )
                {
                    if( IsCameraInArray( cornerCameraClass.hostCameras[h], cameras[i].hostCameras ) )
                    {
                        active = true;
                        break;
                    }
                }
            }
            
            // the current camera is one of this corner camera's hosts
            if( active )
            {
                cameras[i].SetActive( true );
                // Re-points the render camera at the entry's texture every frame while active, so
                // a rebuilt texture is picked up.
                if( useRenderTexture )
                cameras[i].renderCamera.GetComponent<Camera>().targetTexture = cameras[i].renderTexture;
            }
            else cameras[i].SetActive( false );
        }
    }

    /// <summary>
    /// Message-style parameters: only element 0 is read and converted with Convert.ToBoolean.
    /// </summary>
    public virtual void SetVisible( object[] _params ){ visible = System.Convert.ToBoolean( _params[0] ); }

    #endregion

    #region CornerCameraData

    /// <summary>
    /// Resolves the current camera through the overload chain below.
    /// </summary>
    public virtual CornerCameraClass GetCurrentCornerCameraData() { return GetCornerCameraData( k.cameraManager.GetCurrentCamera() ); }

    public virtual CornerCameraClass GetCornerCameraData( kCameraControl currentCamera ){ return GetCornerCameraData( currentCamera.GetComponent<Camera>() ); }

    /// <summary>
    /// Returns the first entry whose hosts include the camera, or null; a camera hosted by several
    /// entries resolves to the earliest one.
    /// </summary>
    public virtual CornerCameraClass GetCornerCameraData( Camera currentCamera )
    {
        foreach( CornerCameraClass cameraClass in cameras )
            if( IsCameraInArray( currentCamera, cameraClass.hostCameras ) ) return cameraClass;
        
        return null;
    }

    #endregion

    #region Update Corner Camera [ Camera change ]

    /// <summary>
    /// Hides the outgoing entry and shows the incoming one only while visible is set; called at a
    /// fade midpoint or after a change completes.
    /// </summary>
    public virtual void SwitchCornerCamera()
    {
        if( cameraDataFrom != null ) cameraDataFrom.Hide();
        if( cameraDataTo != null && visible ) cameraDataTo.Show();
    }

    public virtual void UpdateCornerCameraTransition()
    {	
        // With smoothTime t, from = clamp(1 - 2t) and to = clamp(2t - 1). For example, t = 0.25
        // gives 0.5 and 0, and t = 0.75 gives 0 and 0.5, so the outgoing view fades over the first
        // half and the incoming one over the second.
        float fromValue = Mathf.Clamp( Mathf.Lerp( 1f, -1, currentTransition.smoothTime ), 0, 1 );
        float toValue = Mathf.Clamp( Mathf.Lerp( -1, 1f, currentTransition.smoothTime ), 0, 1 );
        
        if( cameraDataFrom != null && cameraDataFrom.visibleFlyingFrom ) cameraDataFrom.SetAlpha( fromValue ); // fade 由from切换
        if( cameraDataTo != null && cameraDataTo.visibleFlyingTo ) cameraDataTo.SetAlpha( toValue );			// fade 由to切换

        // Without a fade, both cross-fading entries are moved every frame onto the layer used by
        // the current camera.
        if( currentTransition.fadingStruct == null )
        {
            if( cameraDataFrom != null && cameraDataFrom.visibleFlyingFrom ) cameraDataFrom.SetLayer( GetUsedLayer( k.cameraManager.GetCurrentCamera().GetComponent<Camera>() ) );
            if( cameraDataTo != null && cameraDataTo.visibleFlyingTo ) cameraDataTo.SetLayer( GetUsedLayer( k.cameraManager.GetCurrentCamera().GetComponent<Camera>() ) );
        }
    }

    /// <summary>
    /// Acts only while a transition between two different cameras is running. Solid-colour and
    /// texture fades swap once when smoothTime reaches 0.5 and end the transition; camera-view
    /// fades and plain transitions cross-fade alpha every frame. Other fade methods do nothing
    /// here.
    /// </summary>
    public virtual void UpdateCameraTransition()
    {
        if( cameraInTransition && cameraFrom != cameraTo )
        {
            // Fetched every frame; a null transition skips the frame without ending
            // cameraInTransition.
            currentTransition = k.cameraManager.GetCurrentTransition();

            if( currentTransition != null )
            {
                if( currentTransition.fadingStruct != null ) // has fading process
                {                   
                    if( currentTransition.fadingStruct.method == FadingMethod.SolidColor || 
                        currentTransition.fadingStruct.method == FadingMethod.Texture )
                    {	
                        if( currentTransition.smoothTime >= 0.5f ) 
                        {
                            SwitchCornerCamera();
                            cameraInTransition = false;
                        }
                    }
                    else if( currentTransition.fadingStruct.method == FadingMethod.CameraView )
                        UpdateCornerCameraTransition();
                }
                else UpdateCornerCameraTransition();
            }
        }
        else if( onCameraTransitionEnd )
        {
            SwitchCornerCamera();
            onCameraTransitionEnd = false;
        }
    }

    #endregion

    #region Update Camera State

    /// <summary>
    /// A render camera stays enabled when at least one entry using it is absolutely visible, so a
    /// shared render camera stays on while any of its entries shows.
    /// </summary>
    public virtual void UpdateCameraState()
    {
        int renderCamerasIndex = 0;

        // Fresh array each frame, so every flag starts false.
        renderCameraStates = new bool[renderCameras.Length];

        foreach( CornerCameraClass cameraItem in cameras )
        {
            if( cameraItem.IsAbsoluteVisible() )
            {
                for( renderCamerasIndex = 0; renderCamerasIndex < renderCameras.Length; ++renderCamerasIndex )
                {
                    if( renderCameras[renderCamerasIndex] == cameraItem.renderCamera )
                    {
                        renderCameraStates[renderCamerasIndex] = true;
                        break;
                    }
                }
            }
        }
        
        for( renderCamerasIndex = 0; renderCamerasIndex < renderCameras.Length && renderCamerasIndex < renderCameraStates.Length; ++renderCamerasIndex )
            renderCameras[renderCamerasIndex].enabled = renderCameraStates[renderCamerasIndex];        
    }

    #endregion

    #region Camera Change

    /// <summary>
    /// Parameters are read by position as outgoing camera, incoming camera, change method, flying
    /// data and fading data. Element 2 is unboxed directly, while elements 0, 1, 3 and 4 become
    /// null when their type does not match.
    /// </summary>
    public virtual void OnBeforeCameraChange( object[] _params )
    {
        cameraDataFrom = null;
        cameraDataTo = null;
        
        cameraFrom = _params[0] as kCameraControl;
        cameraTo = _params[1] as kCameraControl;
        
        changeMethod = (CameraChangeMethod)_params[2];
        
        flyingStruct = _params[3] as FlyingStruct;
        fadingStruct = _params[4] as FadingStruct;
        
        cameraInTransition = true;
        onCameraTransitionEnd = false;

        // The loop never breaks, so the last matching entry wins, unlike GetCornerCameraData where
        // the first wins.
        foreach( CornerCameraClass cameraClass in cameras )
        {
            if( IsCameraInArray( cameraFrom, cameraClass.hostCameras ) ) cameraDataFrom = cameraClass;
            if( IsCameraInArray( cameraTo, cameraClass.hostCameras ) ) cameraDataTo = cameraClass;
        }
        
        // An outgoing entry that does not cross-fade fades out at once, except under a
        // solid-colour fade, where UpdateCameraTransition swaps it at the midpoint instead.
        if( cameraDataFrom != null && !cameraDataFrom.visibleFlyingFrom && cameraFrom != cameraTo )
        {	
            if( fadingStruct == null || fadingStruct.method != FadingMethod.SolidColor )
            {
                cameraDataFrom.FadeOut();
            }
        }
    }

    /// <summary>
    /// Ends the transition, flags a swap for the next UpdateCameraTransition, refreshes layers, and
    /// fades in an incoming entry that did not cross-fade.
    /// </summary>
    public virtual void OnCameraChanged( object[] _params )
    {
        cameraInTransition = false;
        onCameraTransitionEnd = true;
        
        SetLayer();
        
        if( cameraDataTo != null && !cameraDataTo.visibleFlyingTo && visible )
        {
            cameraDataTo.FadeIn();
        }
    }

    #endregion

    #region Render Texture

    /// <summary>
    /// Rebuilds only on a size change; OnReady and ratio-changing screen resizes force a rebuild
    /// through CreateRenderTexture directly.
    /// </summary>
    public virtual void UpdateRenderTexture() 
    {
        if( lastPixelSizeVector != pixelSizeVector )
        {
            CreateRenderTexture();
            
            lastPixelSizeVector = pixelSizeVector;
        }
    }

    public virtual void CreateRenderTexture()
    {
        foreach( CornerCameraClass cameraClass in cameras )
        {
            // Sizes are floored; 24-bit depth and 8x antialiasing are used for every entry, and
            // each call releases the previous textures before creating new ones.
            if( cameraClass.renderTexture )
            {
                cameraClass.renderTexture.Release();
                Destroy( cameraClass.renderTexture );
            }
            // Sizes are truncated, so 200.7 becomes 200.
            cameraClass.renderTexture = new RenderTexture( Mathf.FloorToInt( pixelSizeVector.x ), Mathf.FloorToInt ( pixelSizeVector.y ), 24, RenderTextureFormat.Default );
            cameraClass.renderTexture.antiAliasing = 8;
            
            if( cameraClass.renderTexture && cameraClass.renderCamera )
            {
                if( useRenderTexture )
                {
                    tempRect = cameraClass.renderCamera.rect;
                    // Width is max(1, aspect): a 320x180 texture gives about 1.78, and a portrait
                    // 180x320 one gives 1.
                    tempRect.width = Mathf.Max( 1, pixelSizeVector.x / pixelSizeVector.y );
                    cameraClass.renderCamera.rect = tempRect;
                }
                
                // Name combines the render camera, the pixel size and the entry name.
                cameraClass.renderTexture.name = cameraClass.renderCamera.name + "_" + pixelSizeVector.x + "_" + pixelSizeVector.y + " (" + cameraClass.name + ")";
                cameraClass.renderGUITexture.texture = cameraClass.renderTexture;

                if( useRenderTexture )
                cameraClass.renderCamera.GetComponent<Camera>().targetTexture = cameraClass.renderTexture;                
            }
        }  
    }

    public virtual void UpdateRencerCameraViewPortRect()
    {
        foreach( CornerCameraClass camerasItem in cameras )
        {
            UpdateRencerCameraViewPortRect( camerasItem );
        }
    }

    /// <summary>
    /// Texture mode puts the viewport at the origin with height 1 and width max(1, aspect). Direct
    /// mode normalises the GUITexture inset by the screen size, then derives width from height
    /// scaled by reference aspect over actual aspect and by the sizeVector aspect.
    /// </summary>
    public virtual void UpdateRencerCameraViewPortRect( CornerCameraClass camerasItem )
    {
        tempRect = camerasItem.renderCamera.rect;
        if( useRenderTexture )
        {
            tempRect.x = 0;
            tempRect.y = 0;
            
            tempRect.height = 1;
            tempRect.width = tempRect.height * Mathf.Max( 1, pixelSizeVector.x / pixelSizeVector.y );
        }
        else
        {
            tempRect.x = camerasItem.renderGUITexture.pixelInset.x / Screen.width;
            tempRect.y = camerasItem.renderGUITexture.pixelInset.y / Screen.height;
            
            tempRect.height = camerasItem.renderGUITexture.pixelInset.height / Screen.height;
            // Example: reference 1280x720 on a 1920x1080 screen, sizeVector (0.2, 0.2) and inset
            // height 216 give height 0.2 and width 0.2; the float cast avoids integer division.
            tempRect.width = ( fixScreenSize.x / fixScreenSize.y) / ( (float)Screen.width / Screen.height ) * ( sizeVector.x / sizeVector.y ) * tempRect.height;

            // Overflow is pushed back inside the screen first, then negative positions are clamped
            // to 0.
            if( tempRect.y + tempRect.height > 1 ) tempRect.y = 1 - tempRect.height;
            if( tempRect.x + tempRect.width > 1 ) tempRect.x = 1 - tempRect.width;

            if( tempRect.y < 0 ) tempRect.y = 0;
            if( tempRect.x < 0 ) tempRect.x = 0;
        }

        camerasItem.renderCamera.rect = tempRect;
        
        rect = camerasItem.renderGUITexture.pixelInset;
        // Converts the inset's bottom-left origin to top-left: y 10 and height 216 on a 1080-pixel
        // screen give 854.
        rect.y = Screen.height - ( rect.y + rect.height );
    }
    
    /// <summary>
    /// Only stores the flag; Update applies it on the next frame through lastUseRenderTexture.
    /// </summary>
    public virtual void SetUseRenderTexture( bool _useRenderTexture ){ useRenderTexture = _useRenderTexture; }
    
    /// <summary>
    /// Texture mode restores the entry's own clear flags, targets its texture and shows its
    /// GUITexture. Direct mode clears depth only, keeping colour already drawn in the frame,
    /// targets the screen and hides the GUITexture.
    /// </summary>
    public virtual void SwitchRenderTextureMode( bool _useRenderTexture, CornerCameraClass camerasItem )
    {
        if( _useRenderTexture )
        {
            camerasItem.renderCamera.clearFlags = camerasItem.GetRenderCameraClearFlags();
            camerasItem.renderCamera.GetComponent<Camera>().targetTexture = camerasItem.renderTexture;
            camerasItem.SetGUITextureActive( true );
        }
        else
        {
            camerasItem.renderCamera.clearFlags = CameraClearFlags.Depth;
            camerasItem.renderCamera.GetComponent<Camera>().targetTexture = null;
            camerasItem.SetGUITextureActive( false );
        }

        // Recomputes viewports for all entries, not only this one.
        UpdateRencerCameraViewPortRect();
    }

    public virtual void SwitchRenderTextureMode( bool _useRenderTexture )
    {
        foreach( CornerCameraClass camerasItem in cameras ) 
        {
            SwitchRenderTextureMode( _useRenderTexture, camerasItem );
        }
    }

    #endregion

    #region Update Others

    public virtual void UpdateCameras()
    {
        foreach( CornerCameraClass cameraClass in cameras ) cameraClass.Update();
    }
    
    public virtual void UpdateRenderGUITexture()
    {
        foreach( CornerCameraClass cameraClass in cameras ) cameraClass.UpdateRenderGUITexture();
    }
    
    public virtual void UpdateFade()
    {
        foreach( CornerCameraClass cameraClass in cameras ) cameraClass.UpdateFade();
    }

    /// <summary>
    /// Element 0 is the enabled flag and element 1 the entry index; there is no range check on the
    /// index.
    /// </summary>
    public virtual void SetEnabled( object[] _params )
    {
        bool _enabled = System.Convert.ToBoolean( _params[0] );
        int _index = System.Convert.ToInt32( _params[1] );
        
        cameras[_index].SetEnabled( _enabled );
    }

    public virtual void SetHandler()
    {
        foreach( CornerCameraClass cameraClass in cameras ) cameraClass.SetHandler( this );
    }

    /// <summary>
    /// Picks one host per entry: the sole host, otherwise the first host without a kCameraAnimated
    /// component, otherwise the first host. An entry with no hosts gets layer 0.
    /// </summary>
    public virtual void SetLayer()
    {
        int usedLayer;
        
        foreach( CornerCameraClass cameraClass in cameras )
        {
            usedLayer = 0;
            kCameraControl kCameraControl = null;
            if( cameraClass.hostCameras.Length > 0 )
            {
                if( cameraClass.hostCameras.Length == 1 ) kCameraControl = cameraClass.hostCameras[0];
                else 
                {
                    for( int i = 0; i < cameraClass.hostCameras.Length; ++i )
                    {
                        if( cameraClass.hostCameras[i].gameObject.GetComponent( typeof( kCameraAnimated ) ) == null )
                        {
                            kCameraControl = cameraClass.hostCameras[i];
                            break;
                        }
                    }
                    
                    if( !kCameraControl ) kCameraControl = cameraClass.hostCameras[0];
                }
            }

            if( kCameraControl ) usedLayer = GetUsedLayer( kCameraControl.GetComponent<Camera>() );
            cameraClass.SetLayer( usedLayer );
        }
    }
    
    /// <summary>
    /// Uses the entry found for this camera, which can differ from the entry that SetLayer is
    /// configuring. SpecificLayer returns usedLayer only when it is 0 or more, so -1 falls through
    /// to 0; FirstSeenLayer scans the culling mask.
    /// </summary>
    public virtual int GetUsedLayer( Camera camera )
    {
        CornerCameraClass cornerCameraClassData = GetCornerCameraData( camera );
        if( cornerCameraClassData != null )
        {
            if( cornerCameraClassData.layerUsage == CornerCameraTextureLayerUsage.SpecificLayer && cornerCameraClassData.usedLayer > -1 )
                return cornerCameraClassData.usedLayer;
            else if( cornerCameraClassData.layerUsage == CornerCameraTextureLayerUsage.FirstSeenLayer )
                return GetFirstSeenLayer( camera );
            else return 0;
        }
        else return 0;
    }

    /// <summary>
    /// Returns the lowest layer in the mask, so layers 5 and 8 give 5; a null camera or a mask with
    /// no match gives 0.
    /// </summary>
    public virtual int GetFirstSeenLayer( Camera camera )
    {
        if( camera )
        {
            for( int i = 0; i < 32; ++i )
                if( k.cameraManager.IsLayerOnLayerMask( i, camera.cullingMask ) )
                    return i;
        }
        
        return 0;
    }
    
    /// <summary>
    /// Each entry builds its own GUITexture under the given object at its localZ.
    /// </summary>
    public virtual void CreateRenderGUITexture( GameObject temporaryParent ) 
    {
        // init render GUITexture
        foreach( CornerCameraClass cameraClass in cameras )
            cameraClass.CreateRenderGUITexture( temporaryParent, cameraClass.localZ );
    }
    
    /// <summary>
    /// Empty arrays give false; comparison uses Unity's == on the elements.
    /// </summary>
    public virtual bool IsCameraInArray( Camera camera, Camera[] array )
    {
        foreach( Camera cameraInArray in array )
            if( cameraInArray == camera ) return true;
        
        return false;
    }
    
    /// <summary>
    /// Matches through each control's Camera component.
    /// </summary>
    public virtual bool IsCameraInArray( Camera camera, kCameraControl[] array )
    {
        foreach( kCameraControl cameraInArray in array )
            if( cameraInArray.GetComponent<Camera>() == camera ) return true;
        
        return false;
    }
    
    public virtual bool IsCameraInArray( kCameraControl cameraControl, kCameraControl[] array )
    {
        foreach( kCameraControl cameraInArray in array )
            if( cameraInArray == cameraControl ) return true;
        
        return false;
    }

    #endregion

    #region Deprecated

    /// <summary>
    /// Runs once: each legacy alignment maps to its namesake, and any unmatched value maps to None.
    /// A set attachedTo is appended to hostCameras and cleared, and the serialized flag keeps the
    /// migration from repeating.
    /// </summary>
    public virtual void UpdateDeprecated()
    {
        if( !updateDeprecatedDone ) 
        {
            // horzAlign Value exchange
            if( horzAlign == HorzAlign.Left ) horizontalAlign = HorizontalAlign.Left;
            else if( horzAlign == HorzAlign.Right ) horizontalAlign = HorizontalAlign.Right;
            else if( horzAlign == HorzAlign.Center ) horizontalAlign = HorizontalAlign.Center;
            else horizontalAlign = HorizontalAlign.None;
            
            // vertAlign Value exchange
            if( vertAlign == VertAlign.Top ) verticalAlign = VerticalAlign.Top;
            else if( vertAlign == VertAlign.Bottom ) verticalAlign = VerticalAlign.Bottom;
            else if( vertAlign == VertAlign.Center ) verticalAlign = VerticalAlign.Center;
            else verticalAlign = VerticalAlign.None;
            
            foreach( CornerCameraClass cameraClass in cameras )
            {
                if( cameraClass != null && cameraClass.attachedTo ) 
                {
                    cameraClass.hostCameras = (kCameraControl[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof( kCameraControl ), cameraClass.hostCameras, new kCameraControl[]{ cameraClass.attachedTo } );
                    cameraClass.attachedTo = null;
                }
            }
            
            updateDeprecatedDone = true;
        }
    }

    #endregion

    #region Events
    
    public virtual void OnReady()
    {
        CreateRenderTexture();        
    }
    
    public virtual void OnSkinChanged()
    {
        // For example, an original size of (0.2, 0.2) with skinSize 1.5 gives (0.3, 0.3).
        if( fixSize ) sizeVector = originalSizeVector * kGlobals.skinSize;
    }
    
    public virtual void OnScreenResize( object[] _params )
    {
        // Only element 3, the ratio-changed flag, is read.
        bool ratio = System.Convert.ToBoolean( _params[3] );
        if( ratio ) CreateRenderTexture();
    }

    public virtual void OnToolButtonDragDropClick( object[] _params )
    {
        ToolButtonStruct state = _params[0] as ToolButtonStruct;
        dragAndDropState = state.state;
    }

    #endregion

    #region Utilities
    
    /// <summary>
    /// Returns null for an out-of-range index instead of throwing.
    /// </summary>
    public virtual GUITexture GetRenderGUITexture( int index )
    {
        GUITexture renderGUITexture = null;
        
        if( index >= 0 && index < cameras.Length )
            renderGUITexture = cameras[index].renderGUITexture;
        
        return renderGUITexture;
    }

    /// <summary>
    /// Width is sizeVector.x times the screen width; for example, 0.2 on a 1920-pixel screen with a
    /// right-aligned offset of 20 gives width 384 and x 1516. Center zeroes both x and width, and y
    /// and height are left as they were.
    /// </summary>
    public virtual Rect GetRect()
    {
        windowRect.width = sizeVector.x * Screen.width;

        if( horizontalAlign == HorizontalAlign.Left || horizontalAlign == HorizontalAlign.None ) windowRect.x = offsetVector.x;
        
        if( horizontalAlign == HorizontalAlign.Right ) windowRect.x = Screen.width - windowRect.width - offsetVector.x;
        if( horizontalAlign == HorizontalAlign.Center ) { windowRect.x = 0; windowRect.width = 0; }

        return windowRect;
    }

    #endregion
}
