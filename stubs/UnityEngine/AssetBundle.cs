// Stand-in for Unity's AssetBundle (the engine is not available here). A stand-in bundle is a zip (WWW
// reads a folder as one): its .txt/.xml/.json/.bytes/.csv entries are TextAssets, .png entries Texture2Ds
// and .prefab entries placeholder GameObjects in the format of Resources' prefabs, whose asset fields
// take the bundle's asset of that name (or file name). The main asset is the asset named like the
// bundle, else its first prefab.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal bool unloaded;
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.Ordinal);
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.Ordinal);
        static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm" };

        /// <summary>The bundle in a zip's bytes; null when the data is not a zip.</summary>
        internal static AssetBundle FromBytes(string name, byte[] data)
        {
            var bundle = new AssetBundle { name = name };
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                    foreach (var entry in zip.Entries.Where(e => e.Name.Length > 0).OrderBy(e => e.FullName, StringComparer.Ordinal))
                    {
                        string file = Path.GetFileName(entry.FullName);
                        if (bundle.entries.ContainsKey(file)) continue;
                        using (var stream = entry.Open())
                        using (var copy = new MemoryStream())
                        {
                            stream.CopyTo(copy);
                            bundle.entries[file] = copy.ToArray();
                        }
                    }
            }
            catch (InvalidDataException) { return null; }
            return bundle;
        }

        public Object mainAsset
        {
            get
            {
                string file = FileOf(name, typeof(Object)) ?? entries.Keys.FirstOrDefault(f => f.EndsWith(".prefab")) ?? entries.Keys.FirstOrDefault();
                return file != null ? Asset(file) : null;
            }
        }

        public bool Contains(string name) { return !unloaded && FileOf(name, typeof(Object)) != null; }

        public Object Load(string name) { return Load(name, typeof(Object)); }

        public Object Load(string name, Type type)
        {
            if (unloaded) { Debug.LogError("AssetBundle '" + this.name + "' was unloaded"); return null; }
            string file = FileOf(name, type);
            return file != null ? Asset(file) : null;
        }

        public Object LoadAsset(string name) { return Load(name, typeof(Object)); }

        public Object LoadAsset(string name, Type type) { return Load(name, type); }

        public T LoadAsset<T>(string name) where T : Object { return Load(name, typeof(T)) as T; }

        public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest(Load(name, type)); }

        /// <summary>Frees the bundle; with true the assets loaded from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            unloaded = true;
            if (unloadAllLoadedObjects) foreach (var asset in assets.Values) asset.destroyed = true;
            assets.Clear();
        }

        /// <summary>The entry of that file name, or of that name without extension whose asset fits the type.</summary>
        string FileOf(string name, Type type)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (entries.ContainsKey(name)) return name;
            foreach (var file in entries.Keys)
                if (Path.GetFileNameWithoutExtension(file) == name && type.IsAssignableFrom(KindOf(file))) return file;
            return null;
        }

        static Type KindOf(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (textExtensions.Contains(ext)) return typeof(TextAsset);
            if (ext == ".png") return typeof(Texture2D);
            if (ext == ".prefab") return typeof(GameObject);
            return typeof(void);
        }

        Object Asset(string file)
        {
            if (assets.TryGetValue(file, out var known)) return known;
            string stem = Path.GetFileNameWithoutExtension(file);
            Object asset = null;
            Type kind = KindOf(file);
            if (kind == typeof(TextAsset)) asset = new TextAsset(stem, entries[file]);
            else if (kind == typeof(Texture2D))
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(entries[file]);
                asset = tex;
            }
            if (asset == null && kind != typeof(GameObject)) return null;
            if (kind == typeof(GameObject))
            {
                var go = new GameObject(stem, false) { isAsset = true };
                assets[file] = go;
                Resources.Prefab(go, System.Text.Encoding.UTF8.GetString(entries[file]).TrimStart('\uFEFF').Split('\n'), Load);
                return go;
            }
            asset.name = stem;
            asset.isAsset = true;
            assets[file] = asset;
            return asset;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        readonly Object loaded;
        internal AssetBundleRequest(Object asset) { loaded = asset; }
        public Object asset { get { return loaded; } }
    }
}
