// Stand-in for Unity's physics queries (the engine is not available here): rays are tested for real against
// enabled box, sphere, mesh (its bounds as an oriented box) and character-controller (capsule) colliders.
// There is no simulation: Rigidbody keeps its flags, CharacterController.Move moves with a simple sweep.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;

        public int value { get { return mask; } set { mask = value; } }

        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }

        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>Unity's built-in layer names; user layers have no name here.</summary>
        public static string LayerToName(int layer) { return layer >= 0 && layer < builtIn.Length ? builtIn[layer] : ""; }
    }

    public struct RaycastHit
    {
        internal Collider hitCollider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return hitCollider; } }
        /// <summary>
        /// Always the collider's own transform, whereas Unity returns the attached Rigidbody's
        /// transform when the hit collider has one, and that transform may be a parent's.
        /// </summary>
        public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Collider : Component
    {
        internal bool enabledFlag = true;

        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return Queryable() && Physics.Test(this, ray.origin, ray.direction.normalized, maxDistance, out hitInfo);
        }

        internal bool Queryable() { return enabledFlag && !destroyed && owner != null && owner.activeInHierarchy; }

        /// <summary>The entry distance along a unit direction and the surface normal there; no hit from inside.</summary>
        internal virtual bool RayTest(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        /// <summary>A box (center and size in the transform's local space) with the transform's position, rotation and scale.</summary>
        internal bool OrientedBoxTest(Vector3 center, Vector3 size, Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            var t = transform;
            var rotation = t.rotation;
            var inverse = Quaternion.Inverse(rotation);
            var scale = t.lossyScale;
            var half = new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), Mathf.Abs(size.z * scale.z)) * 0.5f;
            var o = inverse * (origin - t.TransformPoint(center));
            var d = inverse * direction;
            distance = 0f;
            normal = Vector3.zero;
            if (Mathf.Abs(o.x) < half.x && Mathf.Abs(o.y) < half.y && Mathf.Abs(o.z) < half.z) return false;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = -1;
            float side = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < -half[i] || o[i] > half[i]) return false;
                    continue;
                }
                float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                float s = d[i] > 0f ? -1f : 1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > near) { near = t1; axis = i; side = s; }
                if (t2 < far) far = t2;
                if (near > far) return false;
            }
            if (axis < 0 || near < 0f) return false;
            var local = Vector3.zero;
            local[axis] = side;
            distance = near;
            normal = rotation * local;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool RayTest(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            return OrientedBoxTest(center, size, origin, direction, out distance, out normal);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override bool RayTest(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            var s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            return Physics.SphereTest(transform.TransformPoint(center), r, origin, direction, out distance, out normal);
        }
    }

    public class MeshCollider : Collider
    {
        Mesh mesh;
        bool meshSet;

        /// <summary>Until one is assigned, the mesh of the object's MeshFilter (as AddComponent gives it in Unity).</summary>
        public Mesh sharedMesh
        {
            get
            {
                if (meshSet || owner == null) return mesh;
                var filter = owner.GetComponent<MeshFilter>();
                return filter != null ? filter.sharedMesh : null;
            }
            set { mesh = value; meshSet = true; }
        }

        internal override bool RayTest(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            var m = sharedMesh;
            if (!m) { distance = 0f; normal = Vector3.zero; return false; }
            // Any ray that enters the bounds box hits, even where it passes through a hole or
            // concave gap that Unity's triangle test would let through, and the reported normal is
            // the box face's rather than the triangle's.
            return OrientedBoxTest(m.bounds.center, m.bounds.size, origin, direction, out distance, out normal);
        }
    }

    /// <summary>A capsule along the transform's up axis; Move sweeps it as its centre ray and slides along what it meets.</summary>
    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;

        void Capsule(out Vector3 a, out Vector3 b, out float r)
        {
            var t = transform;
            var s = t.lossyScale;
            r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
            float half = Mathf.Max(height * Mathf.Abs(s.y) * 0.5f - r, 0f);
            var c = t.TransformPoint(center);
            // The capsule follows the transform's up axis, so it tilts with the object, whereas
            // Unity keeps a CharacterController's capsule upright along world Y whatever the
            // rotation.
            a = c - t.up * half;
            b = c + t.up * half;
        }

        internal override bool RayTest(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            Capsule(out var a, out var b, out float r);
            return Physics.CapsuleTest(a, b, r, origin, direction, out distance, out normal);
        }

        /// <summary>
        /// Unlike Unity, Move sends no OnControllerColliderHit message and has no skinWidth,
        /// slopeLimit or stepOffset handling. It also casts against every layer instead of
        /// following the layer collision matrix.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            var flags = CollisionFlags.None;
            var own = owner.GetComponents<Collider>();
            for (int pass = 0; pass < 3 && motion.sqrMagnitude > 1e-12f; pass++)
            {
                Capsule(out var a, out var b, out float r);
                var start = (a + b) * 0.5f;
                float length = motion.magnitude;
                var dir = motion / length;
                float reach = Mathf.Abs(Vector3.Dot(dir, b - a)) * 0.5f + r;
                // Only a ray from the capsule centre is cast, so an obstacle that the capsule's
                // side would touch but the centre line misses does not stop the move, unlike
                // Unity's full capsule sweep.
                var hits = Physics.Cast(start, dir, length + reach, Physics.AllLayers).Where(h => !own.Contains(h.collider)).ToList();
                if (hits.Count == 0) { transform.position += motion; break; }
                var hit = hits.OrderBy(h => h.distance).First();
                float free = Mathf.Clamp(hit.distance - reach, 0f, length);
                transform.position += dir * free;
                if (hit.normal.y >= 0.7f) flags |= CollisionFlags.Below;
                else if (hit.normal.y <= -0.7f) flags |= CollisionFlags.Above;
                else flags |= CollisionFlags.Sides;
                motion = Vector3.ProjectOnPlane(dir * (length - free), hit.normal);
            }
            return flags;
        }
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>The nearest hit along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (var h in Cast(ray.origin, ray.direction, maxDistance, layerMask))
                if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
            return found;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            return Cast(ray.origin, ray.direction, maxDistance, DefaultRaycastLayers).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, maxDistance, layerMask).ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, maxDistance, layerMask).ToArray();
        }

        /// <summary>Every enabled collider on an active object whose layer is in the mask, hit within maxDistance (in no set order).</summary>
        internal static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-20f || maxDistance < 0f) return hits;
            var dir = direction.normalized;
            foreach (Collider c in StandIn.World.FindAll(typeof(Collider), false))
            {
                if (!c.enabledFlag || (layerMask & (1 << (c.gameObject.layer & 31))) == 0) continue;
                if (Test(c, origin, dir, maxDistance, out var hit)) hits.Add(hit);
            }
            return hits;
        }

        internal static bool Test(Collider c, Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            if (!c.RayTest(origin, dir, out float distance, out Vector3 normal) || distance > maxDistance) return false;
            hit = new RaycastHit { hitCollider = c, distance = distance, point = origin + dir * distance, normal = normal.normalized };
            return true;
        }

        internal static bool SphereTest(Vector3 center, float r, Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            var oc = origin - center;
            float c = Vector3.Dot(oc, oc) - r * r;
            if (c < 0f) return false;
            float b = Vector3.Dot(oc, dir);
            float disc = b * b - c;
            if (disc < 0f) return false;
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0f) return false;
            distance = t;
            normal = r > 0f ? (origin + dir * t - center) / r : -dir;
            return true;
        }

        /// <summary>A capsule between the centres a and b of its end spheres: the cylinder between them and both spheres, nearest first.</summary>
        internal static bool CapsuleTest(Vector3 a, Vector3 b, float r, Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            var ba = b - a;
            float baba = Vector3.Dot(ba, ba);
            float along = baba > 0f ? Mathf.Clamp01(Vector3.Dot(origin - a, ba) / baba) : 0f;
            if ((origin - (a + ba * along)).sqrMagnitude < r * r) return false;
            bool found = false;
            if (baba > 0f)
            {
                var oa = origin - a;
                float bard = Vector3.Dot(ba, dir), baoa = Vector3.Dot(ba, oa);
                float A = baba - bard * bard;
                if (A > 1e-9f)
                {
                    float B = baba * Vector3.Dot(dir, oa) - baoa * bard;
                    float C = baba * Vector3.Dot(oa, oa) - baoa * baoa - r * r * baba;
                    float h = B * B - A * C;
                    if (h >= 0f)
                    {
                        float t = (-B - Mathf.Sqrt(h)) / A;
                        float y = baoa + t * bard;
                        if (t >= 0f && y > 0f && y < baba)
                        {
                            distance = t;
                            normal = (oa + dir * t - ba * (y / baba)) / r;
                            found = true;
                        }
                    }
                }
            }
            foreach (var end in new[] { a, b })
                if (SphereTest(end, r, origin, dir, out float ts, out Vector3 ns) && (!found || ts < distance))
                {
                    distance = ts;
                    normal = ns;
                    found = true;
                }
            return found;
        }
    }
}
