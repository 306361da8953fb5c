// Part of the engine stand-in (Unity's IMGUI machinery is not available here): the GUI passes of the frame loop, the state around each OnGUI, group/window offsets and GUI.matrix, the pressed control and what is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class GuiFrame
    {
        /// <summary>An open group or window: its origin and its visible rect, both before GUI.matrix.</summary>
        struct Clip { public Vector2 offset; public Rect rect; }

        internal sealed class WindowState { public int id; public Rect rect; public int clipDepth; }

        /// <summary>The control pressed by the current mouse press: a script and its n-th control, or a rect on screen.</summary>
        sealed class Pressed { public object owner; public int control; public Rect screenRect; }

        static readonly List<Clip> clips = new List<Clip>();
        static readonly List<WindowState> windows = new List<WindowState>();
        static GUISkin defaultSkin;
        static EventType passType = EventType.Layout;
        static object owner;
        static int controlCount;
        static Pressed pressed;
        static int? draggedWindow;
        static Vector2 dragGrab;

        internal static GUISkin DefaultSkin { get { return defaultSkin ?? (defaultSkin = GUISkin.CreateDefault()); } }
        internal static bool IsLayout { get { return passType == EventType.Layout; } }
        internal static bool IsRepaint { get { return Event.current != null && Event.current.type == EventType.Repaint; } }
        internal static Vector2 Offset { get { return clips.Count > 0 ? clips[clips.Count - 1].offset : Vector2.zero; } }
        internal static int ClipDepth { get { return clips.Count; } }
        internal static WindowState CurrentWindow { get { return windows.Count > 0 ? windows[windows.Count - 1] : null; } }

        internal static void Reset()
        {
            defaultSkin = null;
            GUIStyle.noneStyle = null;
            pressed = null;
            draggedWindow = null;
            passType = EventType.Layout;
            owner = null;
            ResetState();
            GUILayoutUtility.Reset();
            Event.current = null;
        }

        static void ResetState()
        {
            GUI.color = GUI.backgroundColor = GUI.contentColor = Color.white;
            GUI.matrix = Matrix4x4.identity;
            GUI.enabled = true;
            GUI.changed = false;
            GUI.depth = 0;
            GUI.skin = null;
            clips.Clear();
            windows.Clear();
            controlCount = 0;
        }

        internal static void BeginPass(Event e)
        {
            Event.current = e;
            passType = e.type;
            GUILayoutUtility.BeginPass(e.type);
        }

        /// <summary>Before a script's OnGUI; given the script, its layout is found by it rather than by its place in the pass.</summary>
        internal static void BeforeBehaviour(MonoBehaviour behaviour = null)
        {
            ResetState();
            owner = behaviour;
            GUILayoutUtility.BeginScript(behaviour);
        }

        internal static int AfterBehaviour()
        {
            int depth = GUI.depth;
            GUILayoutUtility.EndScript(depth);
            clips.Clear();
            windows.Clear();
            return depth;
        }

        internal static void EndPass()
        {
            if (passType == EventType.MouseUp) { pressed = null; draggedWindow = null; }
            passType = EventType.Layout;
            ResetState();
            owner = null;
            Event.current = null;
        }

        static bool Inverse(out Matrix4x4 inverse)
        {
            inverse = GUI.matrix.inverse;
            return inverse.m33 != 0f;
        }

        internal static Vector2 ScreenToLocal(Vector2 guiScreenPoint)
        {
            if (!Inverse(out var inverse)) return new Vector2(-100000f, -100000f);
            return (Vector2)inverse.MultiplyPoint3x4(guiScreenPoint) - Offset;
        }

        internal static Vector2 LocalToScreen(Vector2 local) { return GUI.matrix.MultiplyPoint3x4(local + Offset); }

        /// <summary>A local rect on screen: the axis-aligned bounds of its corners through the groups and GUI.matrix.</summary>
        internal static Rect ToScreen(Rect r)
        {
            Vector2 a = LocalToScreen(r.min), b = LocalToScreen(new Vector2(r.xMax, r.y));
            Vector2 c = LocalToScreen(new Vector2(r.x, r.yMax)), d = LocalToScreen(r.max);
            return Rect.MinMaxRect(Mathf.Min(a.x, b.x, c.x, d.x), Mathf.Min(a.y, b.y, c.y, d.y), Mathf.Max(a.x, b.x, c.x, d.x), Mathf.Max(a.y, b.y, c.y, d.y));
        }

        /// <summary>Whether the pointer of the current event lies in the local rect and inside the open groups.</summary>
        internal static bool HitTest(Rect local)
        {
            var e = Event.current;
            if (e == null || !Inverse(out var inverse)) return false;
            Vector2 absolute = inverse.MultiplyPoint3x4(e.screenMousePosition);
            if (clips.Count > 0 && !clips[clips.Count - 1].rect.Contains(absolute)) return false;
            return local.Contains(absolute - Offset);
        }

        internal static void BeginClip(Rect local)
        {
            var rect = new Rect(local.position + Offset, local.size);
            if (clips.Count > 0)
            {
                Rect p = clips[clips.Count - 1].rect;
                float xMin = Mathf.Max(rect.xMin, p.xMin), yMin = Mathf.Max(rect.yMin, p.yMin);
                rect = Rect.MinMaxRect(xMin, yMin, Mathf.Max(xMin, Mathf.Min(rect.xMax, p.xMax)), Mathf.Max(yMin, Mathf.Min(rect.yMax, p.yMax)));
            }
            clips.Add(new Clip { offset = local.position + Offset, rect = rect });
        }

        internal static void EndClip()
        {
            if (clips.Count == 0) { Debug.LogError("GUI Error: You are popping more GUIClips than you pushed. Make sure they are balanced."); return; }
            clips.RemoveAt(clips.Count - 1);
        }

        internal static void RestoreClips(int depth)
        {
            if (clips.Count > depth) clips.RemoveRange(depth, clips.Count - depth);
        }

        internal static WindowState BeginWindow(int id, Rect rect, GUIStyle style)
        {
            var w = new WindowState { id = id, rect = rect, clipDepth = clips.Count };
            windows.Add(w);
            BeginClip(rect);
            GUILayoutUtility.BeginWindow(rect, style);
            return w;
        }

        internal static void EndWindow(WindowState w)
        {
            GUILayoutUtility.EndWindow();
            RestoreClips(w.clipDepth);
            windows.Remove(w);
        }

        internal static int NextControl() { return ++controlCount; }

        internal static bool AnyPressed { get { return pressed != null; } }

        /// <summary>
        /// Whether this is the pressed control: the same script and number when the frame loop names the script,
        /// else the same rect on screen, or the same number at a rect that moved a little since the press.
        /// </summary>
        internal static bool IsPressed(int control, Rect local)
        {
            if (pressed == null) return false;
            if (owner != null) return ReferenceEquals(pressed.owner, owner) && pressed.control == control;
            Rect screen = ToScreen(local);
            return pressed.owner == null && (pressed.screenRect == screen || (pressed.control == control && pressed.screenRect.Overlaps(screen)));
        }

        internal static void Press(int control, Rect local) { pressed = new Pressed { owner = owner, control = control, screenRect = ToScreen(local) }; }

        internal static void Release() { pressed = null; }

        internal static void StartDrag(int window, Vector2 grab) { draggedWindow = window; dragGrab = grab; }

        internal static bool Dragging(int window, out Vector2 grab) { grab = dragGrab; return draggedWindow == window; }

        internal static void StopDrag() { draggedWindow = null; }

        /// <summary>Records one drawn thing (Repaint only): the content image, else the background of the style's state.</summary>
        internal static void Draw(string kind, Rect local, GUIContent content, GUIStyle style, Color color, int control = 0)
        {
            if (!IsRepaint) return;
            Texture texture = content != null ? content.image : null;
            if (texture == null && style != null) texture = State(style, local, control).background;
            string text = content != null && !string.IsNullOrEmpty(content.text) ? content.text : null;
            StandIn.Engine.Record(kind, ToScreen(local), text, texture, color);
        }

        /// <summary>Like Unity, a hover or active state is shown only when it has a background.</summary>
        static GUIStyleState State(GUIStyle style, Rect local, int control)
        {
            if (control == 0 || !GUI.enabled || !HitTest(local)) return style.normal;
            if (IsPressed(control, local) && style.active.background != null) return style.active;
            if (!AnyPressed && style.hover.background != null) return style.hover;
            return style.normal;
        }
    }
}
