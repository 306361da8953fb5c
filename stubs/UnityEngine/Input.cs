// Stand-in for Unity's Input (the engine is not available here): mouse, buttons, keys, axes and touches,
// fed frame by frame by StandIn.Engine (Click, MouseDown/Up, Key, Touch...).
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return new Vector3(InputQueue.GuiMouse.x, Screen.height - InputQueue.GuiMouse.y, 0f); } }
        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && InputQueue.held[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && InputQueue.down[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && InputQueue.up[button]; }
        public static Vector2 mouseScrollDelta { get { return new Vector2(0f, InputQueue.scroll); } }

        public static bool GetKey(KeyCode key) { return InputQueue.keysHeld.Contains(key) || MouseKey(key, InputQueue.held); }
        public static bool GetKeyDown(KeyCode key) { return InputQueue.keysDown.Contains(key) || MouseKey(key, InputQueue.down); }
        public static bool GetKeyUp(KeyCode key) { return InputQueue.keysUp.Contains(key) || MouseKey(key, InputQueue.up); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }
        public static string inputString { get { return InputQueue.inputString; } }

        static bool MouseKey(KeyCode key, bool[] states)
        {
            int i = key - KeyCode.Mouse0;
            return i >= 0 && i < 3 && states[i];
        }

        static KeyCode KeyFromName(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "escape": return KeyCode.Escape;
                case "space": return KeyCode.Space;
                case "return": case "enter": return KeyCode.Return;
                case "backspace": return KeyCode.Backspace;
                case "tab": return KeyCode.Tab;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "left shift": return KeyCode.LeftShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "left alt": return KeyCode.LeftAlt;
            }
            if (name.Length == 1 && char.IsLetter(name[0])) return KeyCode.A + (char.ToLowerInvariant(name[0]) - 'a');
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            // Any other name gives KeyCode.None, so the string overloads of GetKey, GetKeyDown and
            // GetKeyUp read it as not pressed. Unity accepts many more names, such as "right
            // shift" or "f1", and throws an ArgumentException for a name it does not know.
            return KeyCode.None;
        }

        static bool Button(string name, bool[] mouse, HashSet<KeyCode> keys)
        {
            switch (name)
            {
                case "Fire1": return mouse[0] || keys.Contains(KeyCode.LeftControl);
                case "Fire2": return mouse[1] || keys.Contains(KeyCode.LeftAlt);
                case "Fire3": return mouse[2] || keys.Contains(KeyCode.LeftShift);
                case "Jump": return keys.Contains(KeyCode.Space);
                case "Submit": return keys.Contains(KeyCode.Return);
                case "Cancel": return keys.Contains(KeyCode.Escape);
            }
            // A button name not listed above reads as false here. In Unity, buttons come from the
            // project's input settings, and a name that is not set up throws an ArgumentException.
            return false;
        }

        public static bool GetButton(string name) { return Button(name, InputQueue.held, InputQueue.keysHeld); }
        public static bool GetButtonDown(string name) { return Button(name, InputQueue.down, InputQueue.keysDown); }
        public static bool GetButtonUp(string name) { return Button(name, InputQueue.up, InputQueue.keysUp); }

        public static float GetAxis(string name)
        {
            if (InputQueue.axes.TryGetValue(name, out float v)) return v;
            switch (name)
            {
                case "Mouse X": return InputQueue.mouseDelta.x * 0.1f;
                case "Mouse Y": return -InputQueue.mouseDelta.y * 0.1f;
                case "Mouse ScrollWheel": return InputQueue.scroll * 0.1f;
                // Horizontal and Vertical jump straight to -1, 0 or 1 as keys change. Unity's
                // GetAxis eases keyboard axes towards that value by the axis' sensitivity and
                // gravity, and only GetAxisRaw gives the unsmoothed value.
                case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
                case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
            }
            // Any other axis name reads as 0 here, while Unity throws an ArgumentException for an
            // axis that is not set up.
            return 0f;
        }

        public static int touchCount { get { return InputQueue.touches.Count; } }
        public static Touch[] touches { get { return InputQueue.touches.ToArray(); } }
        public static Touch GetTouch(int index) { return InputQueue.touches[index]; }

        /// <summary>All buttons, keys and axes read as released until new input comes.</summary>
        public static void ResetInputAxes() { InputQueue.ResetAxes(); }
    }
}

namespace StandIn
{
    using UnityEngine;

    internal enum InputKind { Down, Up, Move, Scroll, KeyDown, KeyUp, Touch, Boundary }

    internal sealed class InputAction
    {
        public InputKind kind;
        public float x, y;
        public int button;
        public KeyCode key;
        public char character;
        public TouchPhase phase;
    }

    internal static class InputQueue
    {
        static readonly Queue<InputAction> queue = new Queue<InputAction>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector2 GuiMouse;
        internal static bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        internal static readonly List<Touch> touches = new List<Touch>();
        static readonly Dictionary<int, Vector2> lastTouch = new Dictionary<int, Vector2>();
        internal static Vector2 mouseDelta;
        internal static float scroll;
        internal static string inputString = "";
        static float lastClickTime = -10f;
        static int clickCount;

        internal static void Reset()
        {
            queue.Clear(); axes.Clear(); touches.Clear(); lastTouch.Clear();
            held = new bool[3]; down = new bool[3]; up = new bool[3];
            keysHeld.Clear(); keysDown.Clear(); keysUp.Clear();
            GuiMouse = Vector2.zero; mouseDelta = Vector2.zero; scroll = 0f; inputString = "";
            lastClickTime = -10f; clickCount = 0;
        }

        internal static void Add(InputAction a) { queue.Enqueue(a); }

        internal static void Click(float x, float y, int button)
        {
            Add(new InputAction { kind = InputKind.Down, x = x, y = y, button = button });
            Add(new InputAction { kind = InputKind.Boundary });
            Add(new InputAction { kind = InputKind.Up, x = x, y = y, button = button });
            Add(new InputAction { kind = InputKind.Boundary });
        }

        internal static void Key(KeyCode code, char character)
        {
            Add(new InputAction { kind = InputKind.KeyDown, key = code, character = character });
            Add(new InputAction { kind = InputKind.Boundary });
            Add(new InputAction { kind = InputKind.KeyUp, key = code });
            Add(new InputAction { kind = InputKind.Boundary });
        }

        internal static void ResetAxes()
        {
            held = new bool[3]; down = new bool[3]; up = new bool[3];
            keysHeld.Clear(); keysDown.Clear(); keysUp.Clear();
            mouseDelta = Vector2.zero; scroll = 0f;
            foreach (var k in axes.Keys.ToList()) axes[k] = 0f;
        }

        /// <summary>Applies the input queued for this frame; returns the IMGUI events it makes.</summary>
        internal static List<Event> BeginFrame()
        {
            var events = new List<Event>();
            while (queue.Count > 0)
            {
                var a = queue.Dequeue();
                if (a.kind == InputKind.Boundary) break;
                var pos = new Vector2(a.x, a.y);
                switch (a.kind)
                {
                    case InputKind.Move:
                        mouseDelta += pos - GuiMouse;
                        GuiMouse = pos;
                        if (held.Any(h => h)) events.Add(new Event { type = EventType.MouseDrag, screenMousePosition = pos, button = System.Array.IndexOf(held, true) });
                        break;
                    case InputKind.Down:
                        mouseDelta += pos - GuiMouse;
                        GuiMouse = pos;
                        held[a.button] = true; down[a.button] = true;
                        clickCount = Time.time - lastClickTime < 0.3f ? clickCount + 1 : 1;
                        lastClickTime = Time.time;
                        events.Add(new Event { type = EventType.MouseDown, screenMousePosition = pos, button = a.button, clickCount = clickCount });
                        break;
                    case InputKind.Up:
                        mouseDelta += pos - GuiMouse;
                        GuiMouse = pos;
                        held[a.button] = false; up[a.button] = true;
                        events.Add(new Event { type = EventType.MouseUp, screenMousePosition = pos, button = a.button, clickCount = clickCount });
                        break;
                    case InputKind.Scroll:
                        scroll += a.x;
                        events.Add(new Event { type = EventType.ScrollWheel, screenMousePosition = GuiMouse, delta = new Vector2(0f, a.x) });
                        break;
                    case InputKind.KeyDown:
                        keysHeld.Add(a.key); keysDown.Add(a.key);
                        if (a.character != '\0') inputString += a.character;
                        events.Add(new Event { type = EventType.KeyDown, screenMousePosition = GuiMouse, keyCode = a.key, character = a.character });
                        break;
                    case InputKind.KeyUp:
                        keysHeld.Remove(a.key); keysUp.Add(a.key);
                        events.Add(new Event { type = EventType.KeyUp, screenMousePosition = GuiMouse, keyCode = a.key });
                        break;
                    case InputKind.Touch:
                        var screenPos = new Vector2(a.x, Screen.height - a.y);
                        lastTouch.TryGetValue(a.button, out var last);
                        // tapCount is always 1 here, while Unity counts quick repeated taps at the
                        // same spot.
                        touches.Add(new Touch
                        {
                            fingerId = a.button, position = screenPos, phase = a.phase, tapCount = 1, deltaTime = Time.deltaTime,
                            deltaPosition = a.phase == TouchPhase.Began ? Vector2.zero : screenPos - last
                        });
                        if (a.phase == TouchPhase.Ended || a.phase == TouchPhase.Canceled) lastTouch.Remove(a.button);
                        else lastTouch[a.button] = screenPos;
                        break;
                }
            }
            return events;
        }

        internal static void EndFrame()
        {
            down = new bool[3]; up = new bool[3];
            keysDown.Clear(); keysUp.Clear(); touches.Clear();
            mouseDelta = Vector2.zero; scroll = 0f; inputString = "";
        }
    }
}
