// Stand-in for Unity's legacy GUI elements (the engine is not available here): GUITexture and GUIText draw
// nothing but keep their fields; their screen rects follow Unity's legacy rule (transform.position x,y in
// viewport units, localScale x,y scaling the screen) and HitTest and GUILayer.HitTest are computed from them.
using System.Linq;

namespace UnityEngine
{
    public class GUIElement : Behaviour
    {
        /// <summary>The viewport of the camera in pixels, or the whole screen without a camera.</summary>
        internal static Rect Viewport(Camera camera)
        {
            return camera != null ? camera.pixelRect : new Rect(0f, 0f, Screen.width, Screen.height);
        }

        /// <summary>The element's rect in screen pixels, origin bottom-left, inside the given viewport.</summary>
        internal virtual Rect ScreenRect(Rect viewport) { return new Rect(viewport.x, viewport.y, 0f, 0f); }

        public Rect GetScreenRect() { return GetScreenRect(null); }

        public Rect GetScreenRect(Camera camera) { return ScreenRect(Viewport(camera)); }

        public bool HitTest(Vector3 screenPosition) { return HitTest(screenPosition, null); }

        /// <summary>True when the element is enabled on an active object and the point falls in its screen rect.</summary>
        public bool HitTest(Vector3 screenPosition, Camera camera)
        {
            return isActiveAndEnabled && ScreenRect(Viewport(camera)).Contains(screenPosition);
        }
    }

    public sealed class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
        public RectOffset border = new RectOffset();

        /// <summary>x = viewport.x + position.x*W - scale.x*W/2 + pixelInset.x, width = scale.x*W + pixelInset.width (y likewise).</summary>
        internal override Rect ScreenRect(Rect viewport)
        {
            var t = transform;
            Vector3 p = t.position, s = t.localScale;
            float w = viewport.width, h = viewport.height;
            return new Rect(viewport.x + p.x * w - s.x * w * 0.5f + pixelInset.x, viewport.y + p.y * h - s.y * h * 0.5f + pixelInset.y,
                s.x * w + pixelInset.width, s.y * h + pixelInset.height);
        }
    }

    public sealed class GUIText : GUIElement
    {
        Material ownMaterial;

        public string text = "";
        public Color color = Color.white;
        public TextAnchor anchor = TextAnchor.UpperLeft;
        public Font font;
        public int fontSize;
        public FontStyle fontStyle = FontStyle.Normal;
        public Vector2 pixelOffset;
        public float lineSpacing = 1f;

        /// <summary>The font material: this text's own one, white, unless one is assigned.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial) ownMaterial = new Material(Shader.Find("GUI/Text Shader")) { name = "Font Material" };
                return ownMaterial;
            }
            set { ownMaterial = value; }
        }

        /// <summary>
        /// The text measured with the stand-in's fixed metric (a character 0.5 x size wide, a line 1.2 x size
        /// high; size 0 is the default 16), placed at position*screen + pixelOffset by its anchor.
        /// </summary>
        internal override Rect ScreenRect(Rect viewport)
        {
            float size = fontSize > 0 ? fontSize : 16f;
            var lines = (text ?? "").Split('\n');
            float w = lines.Max(l => l.Length) * 0.5f * size;
            float h = lines.Length * 1.2f * size * lineSpacing;
            var p = transform.position;
            float x = viewport.x + p.x * viewport.width + pixelOffset.x, y = viewport.y + p.y * viewport.height + pixelOffset.y;
            int a = (int)anchor;
            if (a % 3 == 1) x -= w * 0.5f;
            else if (a % 3 == 2) x -= w;
            if (a / 3 == 0) y -= h;
            else if (a / 3 == 1) y -= h * 0.5f;
            return new Rect(x, y, w, h);
        }

        internal override Object CloneObject()
        {
            var copy = (GUIText)ShallowCopy();
            copy.ownMaterial = ownMaterial ? (Material)ownMaterial.CloneObject() : null;
            return copy;
        }
    }

    public sealed class GUILayer : Behaviour
    {
        /// <summary>
        /// The topmost (highest transform.position.z) enabled GUIElement on an active object in a layer this
        /// camera sees, whose rect in the camera's viewport holds the point; null if none.
        /// </summary>
        public GUIElement HitTest(Vector3 screenPosition)
        {
            var camera = GetComponent<Camera>();
            var viewport = GUIElement.Viewport(camera);
            if (!viewport.Contains(screenPosition)) return null;
            int mask = camera != null ? camera.cullingMask : -1;
            GUIElement top = null;
            foreach (GUIElement e in StandIn.World.FindAll(typeof(GUIElement), false))
            {
                if (!e.isActiveAndEnabled || (mask & (1 << e.gameObject.layer)) == 0) continue;
                if (!e.ScreenRect(viewport).Contains(screenPosition)) continue;
                if (top == null || e.transform.position.z > top.transform.position.z) top = e;
            }
            return top;
        }
    }
}
