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
        /// "field.path = value" sets a field (or public property) of the component listed last (a number in the path is an
        /// array index), "active = false" before any component switches the object off: a field of an
        /// asset type (TextAsset, Texture, GameObject...) takes what load gives for the value, or, for a
        /// value "./a/b", that object of this prefab or its component of the field's type ("." the root);
        /// an array a comma list. "event += ./a/b/Type.Method(./c)" links the UnityEvent field of the component
        /// listed last to a method of that component of this prefab, called with the given object of this prefab
        /// (or nothing), as the editor stores a link. Fields are set once every line is read. Lines starting
        /// with '#' are comments.
        /// </summary>
        internal static void Prefab(GameObject root, string[] lines, Func<string, Type, Object> load)
        {
            GameObject current = root;
            Component last = null;
            var sets = new List<Action>();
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
                    string path = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
                    Component target = last;
                    if (target == null && path == "active") current.SetActive(bool.Parse(value));
                    else if (target != null && path.EndsWith("+")) sets.Add(() => Link(target, path.TrimEnd('+', ' '), value, root, load));
                    else if (target == null) Debug.LogError("Prefab '" + root.name + "': '" + line + "' sets a field before any component");
                    else sets.Add(() =>
                    {
                        try { SetPath(target, path.Split('.'), 0, value, root, load); }
                        catch (Exception e) { Debug.LogError("Prefab field '" + path + "' of " + target.GetType().Name + ": " + e.Message); }
                    });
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
            foreach (var set in sets) set();
        }

        /// <summary>Adds to the component's event a stored call of "./a/b/Type.Method(argument)" (no argument in the brackets: none).</summary>
        static void Link(Component source, string eventName, string call, GameObject root, Func<string, Type, Object> load)
        {
            int open = call.IndexOf('('), dot = call.LastIndexOf('.', open), slash = call.LastIndexOf('/', dot);
            string name = call.Substring(dot + 1, open - dot - 1), argument = call.Substring(open + 1, call.Length - open - 2).Trim();
            var type = StandIn.World.FindType(call.Substring(slash + 1, dot - slash - 1));
            var target = type == null ? null : (Component)Value(type, call.Substring(0, slash), root, load);
            var method = target == null ? null : type.GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (argument.Length > 0 ? 1 : 0));
            if (method == null) { Debug.LogError("Prefab '" + root.name + "': no method to call for '" + call + "'"); return; }
            object[] arguments = argument.Length > 0 ? new[] { Value(method.GetParameters()[0].ParameterType, argument, root, load) } : new object[0];
            var unityEvent = (Events.UnityEventBase)source.GetType().GetField(eventName).GetValue(source);
            unityEvent.persistentCalls.Add(new Events.PersistentCall { target = target, method = method, arguments = arguments });
        }

        /// <summary>The child object of the path under the prefab's root, made when it is not there yet (unless make is false).</summary>
        static GameObject Child(GameObject root, string path, bool make = true)
        {
            GameObject current = root;
            foreach (var part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Transform child = current.transform.children.FirstOrDefault(c => c.gameObject.name == part);
                if (child == null && !make) return null;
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

        /// <summary>Sets the field (or public property, e.g. a Transform's localScale) at the path; a struct on the way is written back into its owner.</summary>
        static object SetPath(object target, string[] names, int i, string value, GameObject root, Func<string, Type, Object> load)
        {
            if (target is Array array && int.TryParse(names[i], out int index))
            {
                // An index past the end grows the array, its new element made blank.
                var grown = Array.CreateInstance(array.GetType().GetElementType(), Math.Max(array.Length, index + 1));
                Array.Copy(array, grown, array.Length);
                Type element = grown.GetType().GetElementType();
                if (i == names.Length - 1) grown.SetValue(Value(element, value, root, load), index);
                else grown.SetValue(SetPath(grown.GetValue(index) ?? Activator.CreateInstance(element), names, i + 1, value, root, load), index);
                return grown;
            }
            var field = target.GetType().GetField(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var property = field == null ? target.GetType().GetProperty(names[i], BindingFlags.Instance | BindingFlags.Public) : null;
            if (field == null && property == null) throw new MissingFieldException(target.GetType().Name, names[i]);
            Type type = field != null ? field.FieldType : property.PropertyType;
            object result = i == names.Length - 1 ? Value(type, value, root, load)
                : SetPath((field != null ? field.GetValue(target) : property.GetValue(target)) ?? (type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type)), names, i + 1, value, root, load);
            if (field != null) field.SetValue(target, result);
            else property.SetValue(target, result);
            return target;
        }

        static object Value(Type type, string value, GameObject root, Func<string, Type, Object> load)
        {
            if (type.IsArray)
            {
                var items = value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(v => Value(type.GetElementType(), v.Trim(), root, load)).ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
                return array;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                GameObject own = value == "." ? root : value.StartsWith("./") ? Child(root, value.Substring(2), false) : null;
                Object asset = own == null ? load(value, type) : type == typeof(GameObject) ? own : own.GetComponent(type);
                if (asset == null) Debug.LogError("Prefab '" + root.name + "': no " + type.Name + " '" + value + "'");
                return asset;
            }
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        /// <summary>The world's objects of the type, inactive ones too, in an array typed to the type.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type) { return Object.FindObjectsOfType(type, true); }
    }
}
