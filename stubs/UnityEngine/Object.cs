// Stand-in for Unity's Object (the engine is not available here): names, the destroyed-is-null rule,
// Destroy at frame end, Instantiate as a deep copy of a GameObject tree, FindObject(s)OfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int instanceId = ++nextId;
        internal bool destroyed;
        internal bool isAsset;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }

        public override int GetHashCode() { return instanceId; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>The copy that Instantiate makes of an asset or component; assets with inner state copy it too.</summary>
        internal virtual Object CloneObject() { return ShallowCopy(); }

        internal Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy.instanceId = ++nextId;
            copy.destroyed = false;
            copy.isAsset = false;
            return copy;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            StandIn.World.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj) { StandIn.World.DestroyNow(obj); }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { StandIn.World.DestroyNow(obj); }

        public static Object Instantiate(Object original) { return StandIn.World.Instantiate(original, null, null, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return StandIn.World.Instantiate(original, position, rotation, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return StandIn.World.Instantiate(original, null, null, parent);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static Object FindObjectOfType(Type type)
        {
            return StandIn.World.FindAll(type, false).FirstOrDefault();
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        /// <summary>Returns an array typed to <paramref name="type"/>, so that callers may cast it with `as T[]`.</summary>
        public static Object[] FindObjectsOfType(Type type) { return FindObjectsOfType(type, false); }

        /// <summary>The world's objects of the type (inactive ones too when asked), in an array typed to the type.</summary>
        internal static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            var found = StandIn.World.FindAll(type, includeInactive).ToList();
            var array = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
            return (Object[])array;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
    }
}
