// Stand-in for Unity's Shader and Material (the engine is not available here): nothing is drawn; a
// material keeps the colours, floats, vectors and textures set on it and hands them back.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        Shader(string name) { this.name = name; }

        /// <summary>Every name is found here: the same Shader object for the same name.</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            if (!found.TryGetValue(name, out var shader) || !shader) found[name] = shader = new Shader(name);
            return shader;
        }

        internal static void Reset() { found.Clear(); }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        int? queue;

        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }

        /// <summary>A copy with the same shader, name and properties (what Renderer.material hands out).</summary>
        internal Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            CopyPropertiesFrom(source);
        }

        public Color color
        {
            get { return colors.TryGetValue("_Color", out var c) ? c : Color.white; }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return textures.TryGetValue("_MainTex", out var t) ? t : null; }
            set { textures["_MainTex"] = value; }
        }

        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        public Vector2 mainTextureScale
        {
            get { return scales.TryGetValue("_MainTex", out var v) ? v : Vector2.one; }
            set { scales["_MainTex"] = value; }
        }

        /// <summary>The queue set on the material, else the shader's: 3000 for transparent and particle shaders, 2000 otherwise.</summary>
        public int renderQueue
        {
            get
            {
                if (queue.HasValue) return queue.Value;
                string s = shader != null ? shader.name : "";
                return s.Contains("Transparent") || s.Contains("Particles") ? 3000 : 2000;
            }
            set { queue = value < 0 ? (int?)null : value; }
        }

        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out var f) ? f : 0f; }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out var v) ? v : Vector2.zero; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }

        /// <summary>The shader's properties are not known here: "_Color" and "_MainTex" (which the built-in shaders have) and any property set on the material.</summary>
        public bool HasProperty(string propertyName)
        {
            return propertyName == "_Color" || propertyName == "_MainTex" || colors.ContainsKey(propertyName) || floats.ContainsKey(propertyName)
                || textures.ContainsKey(propertyName) || offsets.ContainsKey(propertyName) || scales.ContainsKey(propertyName);
        }

        void CopyPropertiesFrom(Material mat)
        {
            colors = new Dictionary<string, Color>(mat.colors);
            floats = new Dictionary<string, float>(mat.floats);
            textures = new Dictionary<string, Texture>(mat.textures);
            offsets = new Dictionary<string, Vector2>(mat.offsets);
            scales = new Dictionary<string, Vector2>(mat.scales);
            queue = mat.queue;
        }

        internal override Object CloneObject()
        {
            var copy = (Material)ShallowCopy();
            copy.CopyPropertiesFrom(this);
            return copy;
        }
    }
}
