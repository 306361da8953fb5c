// Stand-in for Unity's Camera (the engine is not available here): the real perspective and orthographic
// projections for the point and ray conversions; rendering draws nothing but runs the camera messages
// (OnPreCull, OnPreRender, OnPostRender, OnRenderImage) once a frame after LateUpdate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Color = 2, Depth = 3, Nothing = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }

    public sealed class Camera : Behaviour
    {
        static Camera currentCamera;

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(49f / 255f, 77f / 255f, 121f / 255f, 5f / 255f);
        public RenderTexture targetTexture;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        /// <summary>The normalised viewport rectangle on the screen (or on the target texture).</summary>
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        float? customAspect;
        Matrix4x4? customProjection;

        /// <summary>The viewport in pixels, origin bottom-left: rect (clamped to 0..1) times the screen or target texture size.</summary>
        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                float x0 = Mathf.Clamp01(rect.xMin), x1 = Mathf.Clamp01(rect.xMax), y0 = Mathf.Clamp01(rect.yMin), y1 = Mathf.Clamp01(rect.yMax);
                return new Rect(x0 * w, y0 * h, Mathf.Max(0f, x1 - x0) * w, Mathf.Max(0f, y1 - y0) * h);
            }
        }

        public int pixelWidth { get { return Mathf.RoundToInt(pixelRect.width); } }
        public int pixelHeight { get { return Mathf.RoundToInt(pixelRect.height); } }

        public float aspect
        {
            get { return customAspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
            set { customAspect = value; }
        }

        public void ResetAspect() { customAspect = null; }

        /// <summary>World to camera space, OpenGL style (the camera looks down -z): Scale(1,1,-1) times the inverse of the unscaled transform.</summary>
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                var t = transform;
                return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(t.position, t.rotation, Vector3.one).inverse;
            }
        }

        /// <summary>The matrix set here stays until ResetProjectionMatrix; else it follows the fields.</summary>
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (customProjection.HasValue) return customProjection.Value;
                if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
                float half = orthographicSize, a = aspect;
                return Matrix4x4.Ortho(-half * a, half * a, -half, half, nearClipPlane, farClipPlane);
            }
            set { customProjection = value; }
        }

        public void ResetProjectionMatrix() { customProjection = null; }

        public static Camera main
        {
            get
            {
                foreach (var o in StandIn.World.FindAll(typeof(Camera), false))
                {
                    var c = (Camera)o;
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        /// <summary>The camera whose messages are running (OnPreCull...), else null.</summary>
        public static Camera current { get { return currentCamera; } }

        internal static IEnumerable<Camera> Enabled()
        {
            return StandIn.World.FindAll(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).OrderBy(c => c.depth);
        }

        // Conversions: viewport (0..1, origin bottom-left) <-> world through projection x view; z is the
        // distance in front of the camera along its view direction.

        float Depth(Vector3 world) { return -worldToCameraMatrix.MultiplyPoint3x4(world).z; }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var clip = projectionMatrix * worldToCameraMatrix * new Vector4(position.x, position.y, position.z, 1f);
            float w = clip.w == 0f ? 1e-6f : clip.w;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, Depth(position));
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var inverse = (projectionMatrix * worldToCameraMatrix).inverse;
            float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f;
            var near = inverse.MultiplyPoint(new Vector3(nx, ny, -1f));
            var far = inverse.MultiplyPoint(new Vector3(nx, ny, 1f));
            float dNear = Depth(near), dFar = Depth(far);
            if (Mathf.Abs(dFar - dNear) < 1e-12f) return near;
            return near + (far - near) * ((position.z - dNear) / (dFar - dNear));
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3(r.width == 0f ? 0f : (position.x - r.x) / r.width, r.height == 0f ? 0f : (position.y - r.y) / r.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        /// <summary>A ray from the near plane through the viewport point, away from the camera.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            var origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            var further = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(origin, further - origin);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

        /// <summary>Renders nothing: runs this camera's messages, as a frame does, whether it is enabled or not.</summary>
        public void Render() { RenderingFrame.RenderCamera(this); }

        internal static void SetCurrent(Camera c) { currentCamera = c; }
    }

    /// <summary>The rendering step of a frame: each enabled camera, by depth, runs its camera messages.</summary>
    internal static class RenderingFrame
    {
        static readonly Dictionary<Type, MethodInfo> imageEffects = new Dictionary<Type, MethodInfo>();

        internal static void AfterLateUpdate()
        {
            RenderTexture.screenColor = Color.clear;
            foreach (var camera in Camera.Enabled().ToList())
                if (camera && camera.enabled && camera.gameObject.activeInHierarchy) RenderCamera(camera);
        }

        static bool Runs(MonoBehaviour mb)
        {
            return mb && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy && StandIn.World.RunsNow(mb);
        }

        static void Each(List<MonoBehaviour> list, string message)
        {
            foreach (var mb in list) if (Runs(mb)) StandIn.Messages.Lifecycle(mb, message);
        }

        static MethodInfo ImageEffect(Type type)
        {
            lock (imageEffects)
            {
                if (imageEffects.TryGetValue(type, out var found)) return found;
                for (var t = type; t != null && found == null; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == "OnRenderImage" && m.GetParameters().Length == 2
                            && m.GetParameters().All(p => p.ParameterType == typeof(RenderTexture)));
                return imageEffects[type] = found;
            }
        }

        /// <summary>
        /// OnPreCull, OnPreRender and OnPostRender on the camera object's scripts, the clear of its target (a
        /// stand-in target holds the clear colour), then the OnRenderImage chain: a blank source of the
        /// camera's pixel size, each effect's destination the next one's source, the last one's the target.
        /// </summary>
        internal static void RenderCamera(Camera camera)
        {
            var scripts = camera.gameObject.GetComponents<MonoBehaviour>().ToList();
            var previous = Camera.current;
            Camera.SetCurrent(camera);
            try
            {
                Each(scripts, "OnPreCull");
                bool clearsColour = camera.clearFlags == CameraClearFlags.SolidColor || camera.clearFlags == CameraClearFlags.Skybox;
                if (clearsColour)
                {
                    if (camera.targetTexture != null) camera.targetTexture.Clear(camera.backgroundColor);
                    else if (camera.rect.xMin <= 0f && camera.rect.yMin <= 0f && camera.rect.xMax >= 1f && camera.rect.yMax >= 1f)
                        RenderTexture.screenColor = camera.backgroundColor;
                }
                Each(scripts, "OnPreRender");
                Each(scripts, "OnPostRender");
                var effects = scripts.Where(mb => Runs(mb) && ImageEffect(mb.GetType()) != null).ToList();
                if (effects.Count == 0) return;
                var source = new RenderTexture(camera.pixelWidth, camera.pixelHeight, 24);
                source.Clear(clearsColour ? camera.backgroundColor : Color.clear);
                for (int i = 0; i < effects.Count; i++)
                {
                    var destination = i == effects.Count - 1 ? camera.targetTexture : new RenderTexture(camera.pixelWidth, camera.pixelHeight, 24);
                    try { ImageEffect(effects[i].GetType()).Invoke(effects[i], new object[] { source, destination }); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                    source = destination;
                }
            }
            finally { Camera.SetCurrent(previous); }
        }

        /// <summary>Puts the statics of the rendering stand-in back to Unity's start state.</summary>
        internal static void Reset()
        {
            Camera.SetCurrent(null);
            RenderTexture.Reset();
            Shader.Reset();
            RenderSettings.Reset();
            LightmapSettings.Reset();
            QualitySettings.Reset();
            Gizmos.Reset();
            lock (imageEffects) imageEffects.Clear();
        }
    }
}
