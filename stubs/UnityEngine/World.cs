// Part of the engine stand-in: the scene's objects and the lifecycle that Unity runs on them
// (Awake, OnEnable, OnDisable, OnDestroy), component creation, destruction and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class World
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

        internal static void Reset()
        {
            foreach (var go in objects.ToArray()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear();
            destroyQueue.Clear();
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> All() { return objects.ToArray(); }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (var go in All())
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (var c in go.Live(type).ToArray()) yield return c;
            }
        }

        internal static Component[] Typed(Type type, IEnumerable<Component> items)
        {
            var list = items.ToList();
            var array = Array.CreateInstance(type.IsSubclassOf(typeof(Component)) || type == typeof(Component) ? type : typeof(Component), list.Count);
            for (int i = 0; i < list.Count; i++) array.SetValue(list[i], i);
            return (Component[])array;
        }

        internal static Type FindType(string name)
        {
            lock (typesByName)
            {
                if (typesByName.TryGetValue(name, out var cached)) return cached;
                Type found = null;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    found = types.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                    if (found != null) break;
                }
                typesByName[name] = found;
                return found;
            }
        }

        internal static bool RunsNow(Component c)
        {
            return !Engine.EditMode || c.GetType().IsDefined(typeof(ExecuteInEditMode), true);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + type + "' is not a component type");
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is MonoBehaviour) Serialization.FillDefaults(c);
            c.owner = go;
            go.components.Add(c);
            // The renderer of a placeholder prefab carries its art's material.
            if (go.isAsset && c is Renderer renderer) renderer.sharedMaterial = new Material(Shader.Find("Diffuse")) { name = go.name };
            if (!go.isAsset && go.activeInHierarchy) Awaken(c);
            return c;
        }

        static void Awaken(Component c)
        {
            if (c.destroyed) return;
            var mb = c as MonoBehaviour;
            if (mb == null) { c.awoken = true; return; }
            if (!RunsNow(mb)) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Lifecycle(mb, "Awake");
            }
            if (mb.enabledFlag && !mb.enableCalled && !mb.destroyed && mb.owner.activeInHierarchy)
            {
                mb.enableCalled = true;
                Messages.Lifecycle(mb, "OnEnable");
            }
        }

        static void Disable(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || !mb.enableCalled) return;
            mb.enableCalled = false;
            Messages.Lifecycle(mb, "OnDisable");
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
                foreach (var g in Tree(child.gameObject)) yield return g;
        }

        internal static void ChangeActivation(GameObject go, bool value)
        {
            bool was = go.activeInHierarchy;
            go.activeFlag = value;
            ActivityChanged(go, was);
        }

        internal static void ParentChanged(GameObject go, bool wasActive) { ActivityChanged(go, wasActive); }

        static void ActivityChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now)
            {
                foreach (var g in Tree(go).Where(g => g.activeInHierarchy).ToArray())
                    foreach (var c in g.components.ToArray()) Awaken(c);
            }
            else
            {
                foreach (var g in Tree(go).Where(g => g.activeFlag).ToArray())
                    foreach (var c in g.components.ToArray())
                    {
                        Disable(c);
                        if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                    }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.owner == null || b.owner.isAsset || !b.owner.activeInHierarchy) return;
            if (b.enabledFlag) Awaken(b);
            else Disable(b);
        }

        internal static void ScheduleDestroy(Object obj, float time)
        {
            if (destroyQueue.Any(p => ReferenceEquals(p.Key, obj))) return;
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
        }

        internal static void ProcessDestroyQueue()
        {
            foreach (var pair in destroyQueue.ToArray())
            {
                if (pair.Value > Time.time) continue;
                destroyQueue.Remove(pair);
                DestroyNow(pair.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var tree = Tree(go).ToArray();
                foreach (var g in tree) foreach (var c in g.components.ToArray()) Disable(c);
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken) Messages.Lifecycle(mb, "OnDestroy");
                        c.destroyed = true;
                    }
                foreach (var g in tree) { g.destroyed = true; objects.Remove(g); }
                var p = go.transform.parent;
                if (p != null) p.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                // Destroying a component that another component on the same object requires
                // through RequireComponent still goes ahead here, unlike Unity, which refuses it
                // with an error.
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                Disable(c);
                if (c is MonoBehaviour mb && mb.awoken) Messages.Lifecycle(mb, "OnDestroy");
                c.destroyed = true;
                c.owner.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = original.CloneObject();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Value is Component comp && !(comp is Transform)) FixFields(comp, pair.Key.GetType(), map);
            if (parent != null) clone.transform.SetParent(parent, false);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            foreach (var g in Tree(clone)) objects.Add(g);
            foreach (var g in Tree(clone).Where(g => g.activeInHierarchy).ToArray())
                foreach (var c in g.components.ToArray()) Awaken(c);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false) { layer = src.layer, tag = src.tag };
            go.activeFlag = src.activeFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)c.CloneObject();
                copy.owner = go;
                copy.awoken = copy.started = copy.enableCalled = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                var childClone = CloneTree(child.gameObject, map);
                childClone.transform.SetParentRaw(go.transform);
            }
            return go;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        static void FixFields(object target, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && !engineBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    var value = f.GetValue(target);
                    var mapped = Remap(value, map);
                    if (!ReferenceEquals(mapped, value)) f.SetValue(target, mapped);
                }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (map.TryGetValue(value, out var known)) return known;
            if (value is Object) return value;
            var type = value.GetType();
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                map[value] = copy;
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (var item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                map[value] = copy;
                FixFields(copy, type, map);
                return copy;
            }
            return value;
        }
    }
}
