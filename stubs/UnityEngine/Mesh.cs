// Stand-in for Unity's Mesh and MeshFilter (the engine is not available here): a mesh keeps its arrays
// and bounds; MeshFilter.mesh gives the filter its own copy of a shared mesh once, as Unity does.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] vertexArray = new Vector3[0];
        Vector3[] normalArray = new Vector3[0];
        Vector2[] uvArray = new Vector2[0];
        int[] triangleArray = new int[0];

        public Bounds bounds;

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        // Like Unity, the arrays are copied on the way in and out.
        public Vector3[] vertices { get { return Copy(vertexArray); } set { vertexArray = Copy(value); } }
        public Vector3[] normals { get { return Copy(normalArray); } set { normalArray = Copy(value); } }
        public Vector2[] uv { get { return Copy(uvArray); } set { uvArray = Copy(value); } }

        /// <summary>Assigning triangles recalculates the bounds, as in Unity.</summary>
        public int[] triangles { get { return Copy(triangleArray); } set { triangleArray = Copy(value); RecalculateBounds(); } }

        public int vertexCount { get { return vertexArray.Length; } }

        public void RecalculateBounds()
        {
            if (vertexArray.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            var b = new Bounds(vertexArray[0], Vector3.zero);
            foreach (var v in vertexArray) b.Encapsulate(v);
            bounds = b;
        }

        /// <summary>Nothing is lit here, so the normals are left as they are.</summary>
        public void RecalculateNormals() { }

        public void Clear()
        {
            vertexArray = new Vector3[0];
            normalArray = new Vector3[0];
            uvArray = new Vector2[0];
            triangleArray = new int[0];
            bounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        internal override Object CloneObject()
        {
            var copy = (Mesh)ShallowCopy();
            copy.vertexArray = Copy(vertexArray);
            copy.normalArray = Copy(normalArray);
            copy.uvArray = Copy(uvArray);
            copy.triangleArray = Copy(triangleArray);
            return copy;
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh shared;
        bool ownsMesh;

        public Mesh sharedMesh { get { return shared; } set { shared = value; ownsMesh = false; } }

        /// <summary>
        /// The filter's own mesh: the first read copies the shared mesh (named "... Instance") and uses the
        /// copy from then on, so changing it leaves the mesh asset alone. With no mesh, a new empty one.
        /// </summary>
        public Mesh mesh
        {
            get
            {
                if (ownsMesh && shared) return shared;
                if (!shared) shared = new Mesh();
                else
                {
                    var copy = (Mesh)shared.CloneObject();
                    copy.name = shared.name + " Instance";
                    shared = copy;
                }
                ownsMesh = true;
                return shared;
            }
            set { shared = value; ownsMesh = true; }
        }

        internal override Object CloneObject()
        {
            var copy = (MeshFilter)ShallowCopy();
            copy.ownsMesh = false;
            return copy;
        }
    }
}
