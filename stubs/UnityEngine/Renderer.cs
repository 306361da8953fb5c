// Stand-in for Unity's Renderer, MeshRenderer and LineRenderer (the engine is not available here): nothing
// is drawn; a renderer keeps its materials (reading `material` makes a per-renderer copy once, like Unity),
// its flags and, for a line, its points, widths and colours. bounds come from the mesh and the transform.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] materialArray = new Material[0];
        HashSet<Material> own = new HashSet<Material>();

        /// <summary>
        /// enabled, castShadows and receiveShadows are only stored flags: nothing is drawn, so
        /// unlike Unity's renderer they switch no drawing or shadows on or off.
        /// </summary>
        public bool enabled = true;
        public bool castShadows = true;
        public bool receiveShadows = true;

        public Material sharedMaterial
        {
            get { return materialArray.Length > 0 ? materialArray[0] : null; }
            set
            {
                if (materialArray.Length == 0) materialArray = new Material[1];
                materialArray[0] = value;
            }
        }

        public Material[] sharedMaterials { get { return (Material[])materialArray.Clone(); } set { materialArray = value == null ? new Material[0] : (Material[])value.Clone(); } }

        Material Owned(int index)
        {
            var m = materialArray[index];
            if (!m || own.Contains(m)) return m;
            var copy = new Material(m) { name = m.name + " (Instance)" };
            own.Add(copy);
            return materialArray[index] = copy;
        }

        /// <summary>The first material, copied for this renderer on the first read (later reads give the same copy).</summary>
        public Material material
        {
            get { return materialArray.Length > 0 ? Owned(0) : null; }
            set
            {
                sharedMaterial = value;
                if (value != null) own.Add(value);
            }
        }

        /// <summary>A new array of this renderer's own copies of its materials.</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < materialArray.Length; i++) Owned(i);
                return (Material[])materialArray.Clone();
            }
            set
            {
                sharedMaterials = value;
                foreach (var m in materialArray) if (m != null) own.Add(m);
            }
        }

        /// <summary>The world-space axis-aligned box around what the renderer draws.</summary>
        public Bounds bounds
        {
            get
            {
                var local = LocalBounds(out bool worldSpace);
                if (worldSpace || transform == null) return local;
                var m = transform.localToWorldMatrix;
                var c = local.center;
                var e = local.extents;
                var result = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    result.Encapsulate(m.MultiplyPoint3x4(c + corner));
                }
                return result;
            }
        }

        internal virtual Bounds LocalBounds(out bool worldSpace)
        {
            worldSpace = false;
            var filter = owner != null ? owner.GetComponent<MeshFilter>() : null;
            return filter != null && filter.sharedMesh ? filter.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
        }

        internal override Object CloneObject()
        {
            var copy = (Renderer)ShallowCopy();
            copy.materialArray = (Material[])materialArray.Clone();
            copy.own = new HashSet<Material>();
            return copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class LineRenderer : Renderer
    {
        List<Vector3> points = new List<Vector3>();

        public bool useWorldSpace = true;
        public float startWidth = 1f, endWidth = 1f;
        public Color startColor = Color.white, endColor = Color.white;

        public int positionCount
        {
            get { return points.Count; }
            set
            {
                value = Mathf.Max(0, value);
                while (points.Count < value) points.Add(Vector3.zero);
                if (points.Count > value) points.RemoveRange(value, points.Count - value);
            }
        }

        public void SetVertexCount(int count) { positionCount = count; }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= points.Count) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            points[index] = position;
        }

        public Vector3 GetPosition(int index) { return points[index]; }

        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }

        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }

        internal override Bounds LocalBounds(out bool worldSpace)
        {
            worldSpace = useWorldSpace;
            if (points.Count == 0) return new Bounds(Vector3.zero, Vector3.zero);
            var b = new Bounds(points[0], Vector3.zero);
            foreach (var p in points) b.Encapsulate(p);
            return b;
        }

        internal override Object CloneObject()
        {
            var copy = (LineRenderer)base.CloneObject();
            copy.points = new List<Vector3>(points);
            return copy;
        }
    }
}
