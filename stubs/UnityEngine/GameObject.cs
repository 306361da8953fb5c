// Stand-in for Unity's GameObject (the engine is not available here): components, activation, tags and
// layers, Find, messages, primitives. AddComponent runs Awake and OnEnable at once on an active object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        readonly Transform ownTransform;

        /// <summary>
        /// Any int is accepted here, unlike Unity, which logs an error and keeps the old layer when
        /// the value is outside 0 to 31.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string can be stored as the tag, unlike Unity, which throws when the tag is not
        /// defined in the tag manager. CompareTag in this stub is a plain string comparison, so an
        /// undefined tag gives false instead of the error Unity logs.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] componentTypes) : this(name, true)
        {
            foreach (var t in componentTypes) AddComponent(t);
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            if (register) StandIn.World.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return ownTransform; } }

        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeFlag || destroyed) return false;
                var p = ownTransform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (value == activeFlag) return;
            StandIn.World.ChangeActivation(this, value);
        }

        public void SetActiveRecursively(bool state)
        {
            SetActive(state);
            foreach (Transform child in ownTransform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
        }

        public bool CompareTag(string t) { return tag == t; }

        public Component AddComponent(Type componentType) { return StandIn.World.AddComponent(this, componentType); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(string className)
        {
            var type = StandIn.World.FindType(className);
            return type == null ? null : AddComponent(type);
        }

        internal IEnumerable<Component> Live(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public Component GetComponent(Type type) { return Live(type).FirstOrDefault(); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        }

        public Component[] GetComponents(Type type) { return StandIn.World.Typed(type, Live(type)); }

        public T[] GetComponents<T>() { return (T[])(object)GetComponents(typeof(T)); }

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in ownTransform.children.ToArray())
                foreach (var go in child.gameObject.SelfAndDescendants(includeInactive)) yield return go;
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return SelfAndDescendants(includeInactive).SelectMany(g => g.Live(type)).FirstOrDefault();
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return StandIn.World.Typed(type, SelfAndDescendants(includeInactive).SelectMany(g => g.Live(type)));
        }

        public T[] GetComponentsInChildren<T>() { return (T[])(object)GetComponentsInChildren(typeof(T), false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return (T[])(object)GetComponentsInChildren(typeof(T), includeInactive); }

        internal IEnumerable<GameObject> SelfAndAncestors()
        {
            for (var t = ownTransform; t != null; t = t.parent) yield return t.gameObject;
        }

        /// <summary>
        /// Inactive ancestors are searched here as well, unlike Unity's overload without
        /// includeInactive, which returns only components on active objects.
        /// </summary>
        public Component GetComponentInParent(Type type) { return SelfAndAncestors().SelectMany(g => g.Live(type)).FirstOrDefault(); }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public Component[] GetComponentsInParent(Type type) { return GetComponentsInParent(type, false); }

        public Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            return StandIn.World.Typed(type, SelfAndAncestors().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.Live(type)));
        }

        public T[] GetComponentsInParent<T>() { return (T[])(object)GetComponentsInParent(typeof(T), false); }

        public T[] GetComponentsInParent<T>(bool includeInactive) { return (T[])(object)GetComponentsInParent(typeof(T), includeInactive); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            StandIn.Messages.Send(new[] { this }, methodName, value, options);
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            StandIn.Messages.Send(SelfAndDescendants(false).ToArray(), methodName, parameter, options);
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            StandIn.Messages.Send(SelfAndAncestors().ToArray(), methodName, value, options);
        }

        /// <summary>An active object by name, or by a path "a/b/c" from an object named a ("/a/b/c": a root object).</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rootOnly = name.StartsWith("/");
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (var go in StandIn.World.All())
            {
                if (!go.activeInHierarchy || go.name != first) continue;
                if (rootOnly && go.transform.parent != null) continue;
                if (slash < 0) return go;
                var t = go.transform.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        /// <summary>A primitive with a mesh of unit bounds, a renderer with the default material and the collider Unity gives it.</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            var mesh = new Mesh { name = type.ToString() };
            Vector3 size = Vector3.one;
            if (type == PrimitiveType.Plane) size = new Vector3(10f, 0f, 10f);
            else if (type == PrimitiveType.Quad) size = new Vector3(1f, 1f, 0f);
            else if (type == PrimitiveType.Capsule || type == PrimitiveType.Cylinder) size = new Vector3(1f, 2f, 1f);
            mesh.bounds = new Bounds(Vector3.zero, size);
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" };
            switch (type)
            {
                case PrimitiveType.Cube: go.AddComponent<BoxCollider>(); break;
                case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
                // Capsule and Cylinder fall into this case and get a MeshCollider in this stub,
                // unlike Unity, which gives both of them a CapsuleCollider; only Plane and Quad
                // get a MeshCollider there.
                default: go.AddComponent<MeshCollider>().sharedMesh = mesh; break;
            }
            return go;
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
    }
}
