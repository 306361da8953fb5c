// Part of the engine stand-in: Unity's serializer gives a new component's serialized fields their
// inspector defaults — empty strings, empty arrays and lists, and new instances of [Serializable] classes,
// also for null elements of arrays and lists of such classes — so that scripts find them non-null as they
// do in a scene. In edit mode the engine serializes again after each editor frame (Engine.Frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    /// <summary>
    /// Gives a new component's serialized fields the defaults Unity's serializer would: for each
    /// public or [SerializeField] field declared below MonoBehaviour that is null, it sets an empty
    /// string, an empty array or List, or a filled new instance of a [Serializable] class, and it
    /// walks into existing such objects and list elements, creating their null elements.
    /// </summary>
    internal static class Serialization
    {
        /// <summary>
        /// Nesting is filled only to depth 7 here, while Unity's serializer stops only after ten
        /// levels.
        /// </summary>
        const int MaxDepth = 7;

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static bool SerializableClass(Type t)
        {
            return t != null && t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(UnityEngine.Object).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        static bool SerializableElement(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(t)
                || (t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false)) || SerializableClass(t)
                || t.Namespace == "UnityEngine";
        }

        /// <summary>The element type of a one-dimensional array or a List, else null.</summary>
        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        internal static void FillDefaults(object target, int depth = 0)
        {
            if (target == null || depth > MaxDepth) return;
            for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    var ft = f.FieldType;
                    var value = f.GetValue(target);
                    if (value != null)
                    {
                        if (SerializableClass(ft) && depth < MaxDepth) FillDefaults(value, depth + 1);
                        else if (SerializableClass(ElementType(ft)) && depth < MaxDepth)
                        {
                            var list = (IList)value;
                            for (int i = 0; i < list.Count; i++)
                            {
                                if (list[i] == null) list[i] = Activator.CreateInstance(ElementType(ft), true);
                                FillDefaults(list[i], depth + 1);
                            }
                        }
                        continue;
                    }
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1 && SerializableElement(ft.GetElementType()))
                        f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && SerializableElement(ft.GetGenericArguments()[0]))
                        f.SetValue(target, Activator.CreateInstance(ft));
                    else if (SerializableClass(ft) && depth < MaxDepth)
                    {
                        var instance = Activator.CreateInstance(ft, true);
                        FillDefaults(instance, depth + 1);
                        f.SetValue(target, instance);
                    }
                }
        }
    }
}
