// Stand-in for Unity's lights and render/lightmap/quality settings, Graphics and Gizmos (the engine is not
// available here): nothing is lit or drawn; the values set are kept and read back.
namespace UnityEngine
{
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum LightmapsMode { Single = 0, Dual = 1, Directional = 2 }
    public enum ColorSpace { Uninitialized = -1, Gamma = 0, Linear = 1 }
    public enum QualityLevel { Fastest = 0, Fast = 1, Simple = 2, Good = 3, Beautiful = 4, Fantastic = 5 }

    public sealed class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
        public LightShadows shadows = LightShadows.None;
    }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static bool fog;
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity = 0.01f;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;

        internal static void Reset()
        {
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
            fog = false;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            fogDensity = 0.01f;
            fogStartDistance = 0f;
            fogEndDistance = 300f;
        }
    }

    public sealed class LightProbes : Object { }

    public sealed class LightmapData
    {
        public Texture2D lightmapFar;
        public Texture2D lightmapNear;
    }

    public static class LightmapSettings
    {
        static LightmapData[] maps = new LightmapData[0];

        /// <summary>Like Unity, a copy of the array goes in and out.</summary>
        public static LightmapData[] lightmaps
        {
            get { return (LightmapData[])maps.Clone(); }
            set { maps = value == null ? new LightmapData[0] : (LightmapData[])value.Clone(); }
        }

        public static LightmapsMode lightmapsMode = LightmapsMode.Single;
        public static LightProbes lightProbes;
        public static ColorSpace bakedColorSpace = ColorSpace.Gamma;

        internal static void Reset()
        {
            maps = new LightmapData[0];
            lightmapsMode = LightmapsMode.Single;
            lightProbes = null;
            bakedColorSpace = ColorSpace.Gamma;
        }
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
        public static float shadowDistance = 150f;

        internal static void Reset() { antiAliasing = 0; shadowDistance = 150f; }
    }

    public static class Graphics
    {
        /// <summary>The material's shader does not run here: the source's pixels, if it holds any, are copied (scaled) to the destination.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
            // A null destination does nothing here, while Unity then draws to the screen.
            if (dest == null || source == null) return;
            var from = source as RenderTexture;
            var tex = source as Texture2D;
            if (from != null && from.pixels == null)
            {
                dest.Clear(from.clearColor);
                return;
            }
            if (from == null && tex == null) return;
            int w = dest.width, h = dest.height, sw = source.width, sh = source.height;
            if (w <= 0 || h <= 0 || sw <= 0 || sh <= 0) return;
            var pixels = new Color[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int sx = x * sw / w, sy = y * sh / h;
                    pixels[y * w + x] = from != null ? from.ReadPixel(sx, sy) : tex.GetPixel(sx, sy);
                }
            dest.Clear(Color.clear);
            dest.pixels = pixels;
        }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name) { }

        internal static void Reset() { color = Color.white; }
    }
}
