// Stand-in for Unity's Resources and TextAsset (the engine is not available here): loads what the
// scripts ask for from the Resources folder copied beside the program (src/Resources in the source).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes; }
        public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm" };
        static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };

        /// <summary>The folder searched; the tests and the start may point it elsewhere.</summary>
        public static string Root { get; set; } = DefaultRoot;

        static string DefaultRoot { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static void Reset() { cache.Clear(); Root = DefaultRoot; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string key = path + "|" + systemTypeInstance.FullName;
            if (cache.TryGetValue(key, out var cached) && cached) return cached;
            var loaded = LoadFile(path.Replace('\\', '/'), systemTypeInstance);
            if (loaded != null) cache[key] = loaded;
            return loaded;
        }

        static Object LoadFile(string path, Type type)
        {
            string basePath = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(basePath);
            if (dir == null || !Directory.Exists(dir)) return null;
            string stem = Path.GetFileName(basePath);
            foreach (var file in Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == stem).OrderBy(f => f, StringComparer.Ordinal))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                Object asset = null;
                if (textExtensions.Contains(ext)) asset = new TextAsset(stem, File.ReadAllBytes(file));
                else if (imageExtensions.Contains(ext))
                {
                    var tex = new Texture2D(2, 2);
                    tex.LoadImage(File.ReadAllBytes(file));
                    asset = tex;
                }
                else if (ext == ".prefab") asset = Prefab(stem, File.ReadAllLines(file));
                if (asset == null || !type.IsInstanceOfType(asset)) continue;
                asset.name = stem;
                return asset;
            }
            return null;
        }

        /// <summary>
        /// A placeholder prefab: a GameObject asset (not in the scene) whose file lists, one a line, the
        /// components that the code looks up on it; lines starting with '#' are comments.
        /// </summary>
        static GameObject Prefab(string name, string[] lines)
        {
            var go = new GameObject(name, false) { isAsset = true };
            foreach (var raw in lines)
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                var type = StandIn.World.FindType(line);
                if (type != null) go.AddComponent(type);
            }
            return go;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
