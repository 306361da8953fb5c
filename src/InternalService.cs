/*
 * Holds several independent MonoBehaviour components: a full-screen GUITexture overlay, a vertex
 * morph between meshes, a material pass over the camera image, a routine that turns collected
 * renderers toward a camera, a hook that passes setup data to k.service, and a helper that pins an
 * object to a viewport spot. The components share no state. FadeScreen and FacingGlobal each read
 * the current camera from kService.cameraManager every frame. FadeScreen also registers its object
 * with kService.events in Awake.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Full-screen overlay kept at viewport centre, with a pixel inset the size of the screen; every
/// alpha it applies is capped at MAX_ALPHA. In Animated mode, changes written to color are applied
/// in LateUpdate. In Scriptable mode, FadeIn and FadeOut start an eased transition.
/// </summary>
[Serializable]
[RequireComponent(typeof(GUITexture))]
[AddComponentMenu("Accessories/Misc/FadeScreen")]
public class FadeScreen : MonoBehaviour
{
    public Color color;

    public int depth;

    public bool fadingEnabled;

    public bool viewFade;

    /// <summary>
    /// Animated copies color whenever it differs from lastColor; Scriptable runs the FadeIn/FadeOut
    /// easing instead.
    /// </summary>
    public ScreenFadingMethod method;

    /// <summary>
    /// A scripted fade takes 1/speed seconds, e.g. half a second at 2.
    /// </summary>
    public float speed;

    /// <summary>
    /// When set, the overlay is switched on only while this camera is the current one.
    /// </summary>
    public Camera attachToCamera;

    private ScreenFadingType fadingType;

    private float fromAlpha;

    private float toAlpha;

    private bool isFading;

    private float smoothTime;

    private Color lastColor;

    /// <summary>
    /// Blocks a second screen capture until color settles back at zero alpha.
    /// </summary>
    private bool isViewFading;

    /// <summary>
    /// Cap for SetAlpha and target of FadeOut; 0.5 as set in the constructor.
    /// </summary>
    private float MAX_ALPHA;

    private Color tempColor;

    private Vector3 tempVec3;

    private Rect tempRect;

    public FadeScreen()
    {
        this.color = new Color(0f, 0f, 0f, 0f);
        this.depth = 1000;
        this.fadingEnabled = true;
        this.method = ScreenFadingMethod.Animated;
        this.speed = 1f;
        this.fadingType = ScreenFadingType.None;
        this.lastColor = new Color(0f, 0f, 0f, 0f);
        this.MAX_ALPHA = 0.5f;
    }

    public virtual void Awake()
    {
        // Registers this object as a receiver with kService.events. It then matches the
        // GUITexture's enabled flag to this component and applies the starting alpha, position and
        // size.
        kService.events.AddToReceivers(this.gameObject, MessageSendingMethod.Send, false);
        this.GetComponent<GUITexture>().enabled = this.enabled;
        this.SetAlpha(this.color.a);
        this.SetTexturePosition();
        this.AlignToScreen();
    }

    public virtual void LateUpdate()
    {
        // Starts one screen capture when an animated, view-fading overlay gets a new visible
        // color; the copy becomes the overlay texture at end of frame.
        if (this.viewFade && !this.isViewFading && this.method == ScreenFadingMethod.Animated && this.fadingEnabled &&
            this.color.a > 0 && this.lastColor != this.color)
        {
            this.isViewFading = true;
            this.StartCoroutine(this.GetCameraView());
        }
        if (this.lastColor == this.color && this.color.a == 0) this.isViewFading = false;
        this.SetTexturePosition();
        // SetAlpha also updates lastColor, so each outside change to color is applied once,
        // clamped.
        if (this.method == ScreenFadingMethod.Animated && this.lastColor != this.color) this.SetAlpha(this.color.a);
        if (this.method == ScreenFadingMethod.Scriptable && this.GetComponent<GUITexture>() && this.isFading)
        {
            // At speed 1, fading out from 0: after 0.5 s, smoothTime is 0.5, SmoothStep gives 0.5
            // and alpha is 0.25. At 1 s it reaches 0.5.
            this.smoothTime += Time.deltaTime * this.speed;
            this.tempColor = this.GetComponent<GUITexture>().color;
            this.tempColor.a = Mathf.Lerp(this.fromAlpha, this.toAlpha, Mathf.SmoothStep(0f, 1f, this.smoothTime));
            this.GetComponent<GUITexture>().color = this.tempColor;
            // Within 0.001 of the target, alpha is snapped to the exact value and the fade ends;
            // this happens by the time smoothTime reaches 1.
            if (Mathf.Abs(this.GetComponent<GUITexture>().color.a - this.toAlpha) < 0.001f)
            {
                this.tempColor = this.GetComponent<GUITexture>().color;
                this.tempColor.a = this.toAlpha;
                this.GetComponent<GUITexture>().color = this.tempColor;
                this.isFading = false;
                this.fadingType = ScreenFadingType.None;
            }
        }
        kCameraControl currentCamera = kService.cameraManager.GetCurrentCamera();
        if (currentCamera)
        {
            bool layerVisible = kUtils.IsLayerInLayerMask(this.gameObject.layer, currentCamera.GetComponent<Camera>().cullingMask);
            // Turns the texture on only when it is visible enough, its layer is in the current
            // camera's culling mask, and it is still off.
            if (this.GetComponent<GUITexture>().color.a >= 0.001f && layerVisible && !this.GetComponent<GUITexture>().enabled)
            {
                if (this.attachToCamera)
                    this.GetComponent<GUITexture>().enabled = this.attachToCamera == currentCamera.GetComponent<Camera>();
                else this.GetComponent<GUITexture>().enabled = true;
            }
            else if (this.GetComponent<GUITexture>().color.a < 0.001f || !layerVisible)
            {
                // Turns it off when it is nearly transparent or its layer is culled by the current
                // camera.
                if (this.GetComponent<GUITexture>().enabled) this.GetComponent<GUITexture>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Eases from the current alpha toward MAX_ALPHA; LateUpdate advances this only in Scriptable
    /// mode.
    /// </summary>
    public virtual void FadeOut()
    {
        this.fromAlpha = this.GetComponent<GUITexture>().color.a;
        this.toAlpha = this.MAX_ALPHA;
        this.smoothTime = 0;
        this.fadingType = ScreenFadingType.FadeOut;
        this.isFading = true;
    }

    /// <summary>
    /// Eases from the current alpha back to 0; like FadeOut, it advances only in Scriptable mode.
    /// </summary>
    public virtual void FadeIn()
    {
        this.fromAlpha = this.GetComponent<GUITexture>().color.a;
        this.toAlpha = 0;
        this.smoothTime = 0;
        this.fadingType = ScreenFadingType.FadeIn;
        this.isFading = true;
    }

    public virtual void ResetFading()
    {
        this.SetAlpha(0f);
    }

    /// <summary>
    /// Clamps to [0, MAX_ALPHA], so SetAlpha(1) gives 0.5. It writes color and lastColor together,
    /// so LateUpdate sees no pending change, and it cancels any running scripted fade.
    /// </summary>
    public virtual void SetAlpha(float alpha)
    {
        alpha = Mathf.Clamp(alpha, 0f, this.MAX_ALPHA);
        this.color = new Color(this.color.r, this.color.g, this.color.b, alpha);
        this.lastColor = this.color;
        this.GetComponent<GUITexture>().color = this.color;
        this.smoothTime = 0;
        this.fadingType = ScreenFadingType.None;
        this.isFading = false;
    }

    private void SetTexturePosition()
    {
        // Places the GUITexture at viewport centre (0.5, 0.5) and uses depth as its local z, which
        // orders it against other GUI elements.
        this.tempVec3 = this.GetComponent<GUITexture>().transform.position;
        this.tempVec3.x = 0.5f;
        this.tempVec3.y = 0.5f;
        this.GetComponent<GUITexture>().transform.position = this.tempVec3;
        this.tempVec3 = this.GetComponent<GUITexture>().transform.localPosition;
        this.tempVec3.z = this.depth;
        this.GetComponent<GUITexture>().transform.localPosition = this.tempVec3;
    }

    private void AlignToScreen()
    {
        // Centres a screen-sized inset on that point: at 1920x1080 the inset is x -960, y -540,
        // 1920 wide and 1080 high.
        this.tempRect = this.GetComponent<GUITexture>().pixelInset;
        this.tempRect.x = -Screen.width / 2f;
        this.tempRect.y = -Screen.height / 2f;
        this.tempRect.width = (float)Screen.width;
        this.tempRect.height = (float)Screen.height;
        this.GetComponent<GUITexture>().pixelInset = this.tempRect;
    }

    public virtual void OnEnable()
    {
        this.GetComponent<GUITexture>().enabled = true;
        this.AlignToScreen();
    }

    public virtual void OnDisable()
    {
        this.GetComponent<GUITexture>().enabled = false;
    }

    /// <summary>
    /// Realigns only when the fourth entry converts to true; an array with fewer than four entries
    /// throws.
    /// </summary>
    public virtual void OnScreenResize(object[] @params)
    {
        if (Convert.ToBoolean(@params[3])) this.AlignToScreen();
    }

    public virtual void OnBeforeCameraChange(object[] @params)
    {
        // If params[1] is not a kCameraControl, it becomes null and is ignored. Otherwise the
        // overlay realigns when that camera renders this layer.
        kCameraControl currentCamera = @params[1] as kCameraControl;
        if (currentCamera && kUtils.IsLayerInLayerMask(this.gameObject.layer, currentCamera.GetComponent<Camera>().cullingMask))
            this.AlignToScreen();
    }

    public virtual IEnumerator GetCameraView()
    {
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D renderTex = new Texture2D(width, height, TextureFormat.RGB24, false);
        Rect screenRect = new Rect(0f, 0f, (float)width, (float)height);
        renderTex.ReadPixels(screenRect, 0, 0);
        renderTex.Apply();
        ((GUITexture)this.gameObject.GetComponent(typeof(GUITexture))).texture = renderTex;
    }
}

/// <summary>
/// Blends the MeshFilter's mesh between neighbouring entries of meshes. Phase picks the pair and
/// the weight: 1.25 means 25% of the way from mesh 1 to mesh 2.
/// </summary>
[Serializable]
[RequireComponent(typeof(MeshFilter))]
[AddComponentMenu("Accessories/Misc/MorphAnimation")]
public class MorphAnimation : MonoBehaviour
{
    public Mesh[] meshes;

    public bool morphUVs;

    public bool recalculateNormals;

    public float phase;

    private float lastPhase;

    private int srcMesh;

    private int dstMesh;

    private float weight;

    private Mesh mesh;

    public MorphAnimation()
    {
        this.meshes = new Mesh[0];
        this.srcMesh = -1;
        this.dstMesh = -1;
        this.weight = -1;
    }

    /// <summary>
    /// Stops at the first unassigned mesh and needs at least two meshes. It then assigns meshes[0]
    /// and takes meshFilter.mesh, an instance copy, so morphing edits the copy and not the source
    /// asset.
    /// </summary>
    public virtual void Awake()
    {
        this.lastPhase = this.phase;
        int i = 0;

        MeshFilter meshFilter = this.GetComponent<MeshFilter>();

        for (i = 0; i < this.meshes.Length; i++)
        {
            if (this.meshes[i] == null)
            {
                RenderSharp.Debug.LogWarning("MeshMorpher mesh  " + i + " has not been setup correctly", this);
                return;
            }
        }

        if (this.meshes.Length < 2)
            RenderSharp.Debug.LogWarning("The mesh morpher needs at least 2 source meshes", this);
        else
        {
            meshFilter.sharedMesh = this.meshes[0];
            this.mesh = meshFilter.mesh;

            int count = this.mesh.vertexCount;

            // A vertex-count mismatch only logs a warning, at the first mismatch; SetComplexMorph
            // reads every source using the working mesh's vertex count.
            for (i = 0; i < this.meshes.Length; i++)
            {
                if (this.meshes[i].vertexCount != count)
                {
                    RenderSharp.Debug.LogWarning("Mesh " + i + " doesn't have the same number of vertices as the first mesh", this);
                    break;
                }
            }
        }
    }

    public virtual void Update()
    {
        // Morphs only after phase changes, clamping it into [0, meshes.Length - 1] first.
        if (this.lastPhase != this.phase)
        {
            this.phase = Mathf.Clamp(this.phase, 0f, this.meshes.Length - 1);
            this.SetMorph(this.phase);
            this.lastPhase = this.phase;
        }
    }

    private void SetMorph(float t)
    {
        // With four meshes, t 2.3 gives pair 2-3 at weight 0.3. t 3.0 floors to 3, is clamped to
        // pair 2-3, and gets weight 1, which shows the last mesh.
        int i = Mathf.FloorToInt(t);
        i = Mathf.Clamp(i, 0, this.meshes.Length - 2);
        float j = t - i;
        j = Mathf.Clamp(t - i, 0f, 1f);
        this.SetComplexMorph(i, i + 1, j);
    }

    private void SetComplexMorph(int srcIndex, int dstIndex, float t)
    {
        // Skips the rebuild when the pair and weight equal the stored srcMesh, dstMesh and weight.
        if (this.srcMesh == srcIndex && this.dstMesh == dstIndex && Mathf.Approximately(this.weight, t)) return;
        Vector3[] src = this.meshes[srcIndex].vertices;
        Vector3[] dst = this.meshes[dstIndex].vertices;
        Vector3[] vertices = new Vector3[this.mesh.vertexCount];

        Vector2[] uvSrc = this.meshes[srcIndex].uv;
        Vector2[] uvDst = this.meshes[dstIndex].uv;
        Vector2[] uv = new Vector2[this.mesh.vertexCount];

        int z;

        // UVs are blended in the same pass only when morphUVs is set; bounds are always recomputed
        // so culling follows the new shape.
        for (z = 0; z < vertices.Length; z++)
        {
            vertices[z] = Vector3.Lerp(src[z], dst[z], t);
            if (this.morphUVs) uv[z] = Vector2.Lerp(uvSrc[z], uvDst[z], t);
        }
        this.mesh.vertices = vertices;
        if (this.morphUVs) this.mesh.uv = uv;
        this.mesh.RecalculateBounds();
        if (this.recalculateNormals) this.mesh.RecalculateNormals();
    }
}

/// <summary>
/// Image effect on a camera: each rendered frame is blitted through material into the destination.
/// </summary>
[Serializable]
public class ScreenshotPost : MonoBehaviour
{
    public Material material;

    public virtual void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, this.material);
    }
}

/// <summary>
/// Turns the objects collected in Awake toward a camera, in Update or LateUpdate as updateIn
/// selects.
/// </summary>
[Serializable]
[AddComponentMenu("Accessories/Misc/FacingGlobal")]
public class FacingGlobal : MonoBehaviour
{
    public bool isFacing;

    public bool reverseOrientation;

    public UpdateIn updateIn;

    public bool YAxisOnly;

    public FacingScope scope;

    public FacingCollectBy collectBy;

    /// <summary>
    /// Each prefix must match the start of the object's name, case-sensitively; blank entries are
    /// ignored.
    /// </summary>
    public string[] prefixes;

    public string[] tags;

    public LayerMask layers;

    private GameObject[] objects;

    private kCameraControl currentCamera;

    private kCameraControl cam;

    /// <summary>
    /// Distinct layers of the collected objects, used to pick a camera that renders them.
    /// </summary>
    private int[] allLayers;

    public FacingGlobal()
    {
        this.isFacing = true;
        this.updateIn = UpdateIn.Update;
        this.scope = FacingScope.Global;
        this.collectBy = FacingCollectBy.Prefixes;
        this.prefixes = new string[0];
        this.tags = new string[0];
        this.objects = new GameObject[0];
        this.allLayers = new int[0];
    }

    public virtual void Awake()
    {
        int i = 0;
        Component[] renderers;
        // Global scope scans every active Renderer in the scene; otherwise only this object and
        // its children are scanned.
        if (this.scope == FacingScope.Global) renderers = FindObjectsOfType<Renderer>();
        else renderers = this.GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in renderers)
        {
            switch (this.collectBy)
            {
                case FacingCollectBy.Prefixes:
                    // An object is appended once for each prefix or tag it matches, so duplicates
                    // are possible.
                    for (i = 0; i < this.prefixes.Length; i++)
                        if (this.prefixes[i].Trim() != string.Empty && renderer.gameObject.name.IndexOf(this.prefixes[i]) == 0)
                            this.objects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), this.objects, new GameObject[] { renderer.gameObject });
                    break;
                case FacingCollectBy.Tags:
                    for (i = 0; i < this.tags.Length; i++)
                        if (this.tags[i].Trim() != string.Empty && renderer.gameObject.CompareTag(this.tags[i]))
                            this.objects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), this.objects, new GameObject[] { renderer.gameObject });
                    break;
                case FacingCollectBy.Layers:
                    // Masking with 0x1f keeps the shift in 0..31; layer 8, for example, tests bit
                    // 256 of layers.
                    if ((this.layers.value & (1 << (renderer.gameObject.layer & 0x1f))) != 0)
                        this.objects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), this.objects, new GameObject[] { renderer.gameObject });
                    break;
            }
        }
        for (i = 0; i < this.objects.Length; i++)
            if (this.objects[i] != null && Array.IndexOf(this.allLayers, this.objects[i].layer) < 0)
                this.allLayers = (int[])RuntimeServices.AddArrays(typeof(int), this.allLayers, new int[] { this.objects[i].layer });
    }

    public virtual void Update()
    {
        if (this.isFacing && this.updateIn == UpdateIn.Update) this.DoFacing();
    }

    public virtual void LateUpdate()
    {
        if (this.isFacing && this.updateIn == UpdateIn.LateUpdate) this.DoFacing();
    }

    private void DoFacing()
    {
        int i;

        // The current camera is used when it passes IsLayerOnLayerMask for allLayers. Otherwise
        // cam keeps its last value, and if that is empty the first passing entry of
        // k.cameraManager.cameras is taken.
        this.currentCamera = kService.cameraManager.GetCurrentCamera();
        if (k.cameraManager.IsLayerOnLayerMask(this.allLayers, this.currentCamera.GetComponent<Camera>().cullingMask))
            this.cam = this.currentCamera;

        if (this.cam == null)
        {
            for (i = 0; i < k.cameraManager.cameras.Length; i++)
            {
                if (k.cameraManager.IsLayerOnLayerMask(this.allLayers, k.cameraManager.cameras[i].GetComponent<Camera>().cullingMask))
                {
                    this.cam = k.cameraManager.cameras[i];
                    break;
                }
            }
        }

        if (this.cam)
        {
            // Only the orthographic branch uses axis. Back points each object's forward opposite
            // the camera's view direction; reverseOrientation points it along that direction
            // instead.
            Vector3 axis = this.reverseOrientation ? Vector3.forward : Vector3.back;
            for (i = 0; i < this.objects.Length; i++)
            {
                // Aims at the camera at the object's own height, so objects turn only about the
                // vertical axis.
                if (this.YAxisOnly)
                    this.objects[i].transform.LookAt(new Vector3(this.cam.transform.position.x, this.objects[i].transform.position.y, this.cam.transform.position.z));
                else if (this.cam.GetComponent<Camera>().orthographic)
                    this.objects[i].transform.LookAt(this.objects[i].transform.position + this.cam.transform.rotation * axis, this.cam.transform.rotation * Vector3.up);
                else this.objects[i].transform.LookAt(this.cam.transform.position, this.cam.transform.rotation * Vector3.up);
            }
        }
    }
}

[Serializable]
public class InternalService : MonoBehaviour
{
    public string PATH_SERVICE;

    public InternalService()
    {
        this.PATH_SERVICE = "../../../service_ng";
    }

    /// <summary>
    /// Passes the text of k.dbinitData.editor.passedDbinit to k.service.ExternalInitialize, then
    /// sets the service path from PATH_SERVICE, in that order.
    /// </summary>
    public virtual void OnRequestForExternalInit()
    {
        k.service.ExternalInitialize(k.dbinitData.editor.passedDbinit.text);
        k.service.SetServicePath(this.PATH_SERVICE);
    }
}

/// <summary>
/// Runs on a camera: each time the camera renders, it moves stickyObject toward a fixed viewport
/// spot, and it puts the object back when the camera is disabled.
/// </summary>
[Serializable]
[AddComponentMenu("Accessories/Misc/StickToScreen")]
public class StickToScreen : MonoBehaviour
{
    public GameObject stickyObject;

    public Vector3 screenPosition;

    public Vector3 screenScale;

    /// <summary>
    /// Euler rotation relative to the camera, used only with rotationLock.
    /// </summary>
    public Vector3 screenRotaion;

    /// <summary>
    /// Blend from the original transform (0) to the screen-locked one (100); it is divided by 100,
    /// so 50 puts the object halfway.
    /// </summary>
    public float phase;

    public bool rotationLock;

    private Vector3 lockPosition;

    private Vector3 oldPosition;

    private Vector3 oldScale;

    private Quaternion oldRotation;

    private bool isDisabled;

    public StickToScreen()
    {
        this.phase = 100;
    }

    /// <summary>
    /// The transform recorded here is both the restore point and the 0 end of every blend.
    /// </summary>
    public virtual void Start()
    {
        this.oldPosition = this.stickyObject.transform.position;
        this.oldScale = this.stickyObject.transform.localScale;
        this.oldRotation = this.stickyObject.transform.rotation;
    }

    public virtual void Update()
    {
        // Restores the original transform once after the camera is switched off. OnPreCull clears
        // isDisabled again, and it runs only while the camera renders.
        if (!this.GetComponent<Camera>().enabled && !this.isDisabled)
        {
            this.isDisabled = true;
            this.stickyObject.transform.position = this.oldPosition;
            this.stickyObject.transform.localScale = this.oldScale;
            this.stickyObject.transform.rotation = this.oldRotation;
        }
    }

    public virtual void OnPreCull()
    {
        this.isDisabled = false;
        // x and y are viewport coordinates in 0..1, and z is a distance beyond the near clip
        // plane; (0.5, 0.5, 1) is the screen centre, 1 unit past the near plane.
        this.lockPosition = this.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(
            this.screenPosition.x, this.screenPosition.y, this.screenPosition.z + this.GetComponent<Camera>().nearClipPlane));
        this.stickyObject.transform.position = Vector3.Lerp(this.oldPosition, this.lockPosition, this.phase / 100);
        // Scale blends toward screenScale as an absolute local scale, not a factor.
        this.stickyObject.transform.localScale = Vector3.Lerp(this.oldScale, this.screenScale, this.phase / 100);
        // With rotationLock, the target rotation follows the camera, turned by screenRotaion;
        // without it, the original rotation is kept.
        if (this.rotationLock)
            this.stickyObject.transform.rotation = Quaternion.Lerp(this.oldRotation,
                this.transform.rotation * Quaternion.Euler(this.screenRotaion), this.phase / 100);
        else this.stickyObject.transform.rotation = this.oldRotation;
    }
}
