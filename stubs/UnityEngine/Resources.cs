// Stand-in for Unity's Resources and TextAsset (the engine is not available here): loads what the
// scripts ask for from the Resources folder copied beside the program (src/Resources in the source).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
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
                else if (ext == ".prefab")
                {
                    var go = new GameObject(stem, false) { isAsset = true };
                    Prefab(go, File.ReadAllLines(file), Load);
                    asset = go;
                }
                if (asset == null || !type.IsInstanceOfType(asset)) continue;
                asset.name = stem;
                return asset;
            }
            return null;
        }

        /// <summary>
        /// A placeholder prefab (of Resources or of an AssetBundle): a GameObject asset (not in the scene)
        /// whose text lists, one a line, the components that the code looks up on it ("a/b/Type" puts one on
        /// the child object of that path); a line "[a/b]" starts the child object of that path; a line
        /// "field.path = value" sets a field of the component listed last: a field of an asset type
        /// (TextAsset, Texture, GameObject...) takes what load gives for the value, an array a comma list.
        /// Lines starting with '#' are comments.
        /// </summary>
        internal static void Prefab(GameObject root, string[] lines, Func<string, Type, Object> load)
        {
            GameObject current = root;
            Component last = null;
            foreach (var raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = Child(root, line.Substring(1, line.Length - 2));
                    last = null;
                }
                else if (line.Contains("="))
                {
                    int eq = line.IndexOf('=');
                    string path = line.Substring(0, eq).Trim();
                    if (last == null) Debug.LogError("Prefab '" + root.name + "': '" + line + "' sets a field before any component");
                    else
                    {
                        try { SetPath(last, path.Split('.'), 0, line.Substring(eq + 1).Trim(), root.name, load); }
                        catch (Exception e) { Debug.LogError("Prefab field '" + path + "' of " + last.GetType().Name + ": " + e.Message); }
                    }
                }
                else
                {
                    int slash = line.LastIndexOf('/');
                    var owner = slash > 0 ? Child(root, line.Substring(0, slash)) : current;
                    var type = StandIn.World.FindType(line.Substring(slash + 1));
                    if (type == null) Debug.LogError("Prefab '" + root.name + "': no component type '" + line + "'");
                    else last = owner.GetComponent(type) ?? owner.AddComponent(type);
                }
            }
        }

        /// <summary>The child object of the path under the prefab's root, made when it is not there yet.</summary>
        static GameObject Child(GameObject root, string path)
        {
            GameObject current = root;
            foreach (var part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Transform child = current.transform.children.FirstOrDefault(c => c.gameObject.name == part);
                if (child == null)
                {
                    var go = new GameObject(part, false) { isAsset = true };
                    go.transform.SetParentRaw(current.transform);
                    child = go.transform;
                }
                current = child.gameObject;
            }
            return current;
        }

        /// <summary>Sets the field at the path; a struct on the way is written back into its owner.</summary>
        static object SetPath(object target, string[] names, int i, string value, string prefab, Func<string, Type, Object> load)
        {
            var field = target.GetType().GetField(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field == null) throw new MissingFieldException(target.GetType().Name, names[i]);
            if (i == names.Length - 1) field.SetValue(target, Value(field.FieldType, value, prefab, load));
            else field.SetValue(target, SetPath(field.GetValue(target) ?? Activator.CreateInstance(field.FieldType), names, i + 1, value, prefab, load));
            return target;
        }

        static object Value(Type type, string value, string prefab, Func<string, Type, Object> load)
        {
            if (type.IsArray)
            {
                var items = value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(v => Value(type.GetElementType(), v.Trim(), prefab, load)).ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
                return array;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object asset = load(value, type);
                if (asset == null) Debug.LogError("Prefab '" + prefab + "': no " + type.Name + " '" + value + "'");
                return asset;
            }
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        /// <summary>The world's objects of the type, inactive ones too, in an array typed to the type.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = StandIn.World.FindAll(type, true).ToList();
            var array = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
            return (Object[])array;
        }
    }
}
