// Stand-in for Unity's per-frame mouse messages and time-based components (the engine is not available here):
// OnMouseEnter/Over/Exit/Down/Drag/Up/UpAsButton to the object under the mouse (a GUIElement or a collider),
// and the advance of Animation, AudioSource and particle time after Update.
using System.Linq;
using UnityEngine;

namespace StandIn
{
    internal static class PhysicsFrame
    {
        static GameObject hovered, pressed;

        internal static void Reset()
        {
            hovered = null;
            pressed = null;
        }

        /// <summary>After input is read, before Start/Update: Animations that play automatically start, then the mouse messages.</summary>
        internal static void BeforeUpdate()
        {
            if (Engine.EditMode) return;
            foreach (Animation a in World.FindAll(typeof(Animation), false).ToArray()) a.AutoPlay();
            var current = UnderMouse();
            if (current != hovered)
            {
                if (hovered) Send(hovered, "OnMouseExit");
                if (current) Send(current, "OnMouseEnter");
            }
            if (current) Send(current, "OnMouseOver");
            hovered = current;
            if (InputQueue.down[0])
            {
                pressed = current;
                if (pressed) Send(pressed, "OnMouseDown");
            }
            else if (InputQueue.up[0])
            {
                if (pressed)
                {
                    if (current == pressed) Send(pressed, "OnMouseUpAsButton");
                    Send(pressed, "OnMouseUp");
                }
                pressed = null;
            }
            else if (InputQueue.held[0] && pressed) Send(pressed, "OnMouseDrag");
        }

        /// <summary>After coroutines, before LateUpdate: the time-based components advance by Time.deltaTime.</summary>
        internal static void AfterUpdate()
        {
            if (Engine.EditMode) return;
            float dt = Time.deltaTime;
            foreach (var go in World.All())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (c is Animation a) a.Advance(dt);
                    else if (c is AudioSource s) s.Advance(dt);
                    else if (c is ParticleSystem p) p.Advance(dt);
                    else if (c is ParticleEmitter e) e.Advance(dt);
                }
            }
        }

        static void Send(GameObject go, string message)
        {
            Messages.Send(new[] { go }, message, null, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>The topmost GUIElement under the mouse on an enabled camera's GUILayer, else the nearest collider seen by Camera.main.</summary>
        static GameObject UnderMouse()
        {
            var mouse = Input.mousePosition;
            var layers = World.FindAll(typeof(GUILayer), false).Cast<GUILayer>()
                .Where(l => l.enabled && l.GetComponent<Camera>() != null && l.GetComponent<Camera>().enabled)
                .OrderByDescending(l => l.GetComponent<Camera>().depth);
            foreach (var layer in layers)
            {
                var element = layer.HitTest(mouse);
                if (element != null) return element.gameObject;
            }
            var cam = Camera.main;
            if (cam == null || !cam.enabled) return null;
            var ray = cam.ScreenPointToRay(mouse);
            if (Physics.Raycast(ray, out var hit, cam.farClipPlane - cam.nearClipPlane, cam.cullingMask & ~Physics.IgnoreRaycastLayer))
                return hit.collider.gameObject;
            return null;
        }
    }
}
