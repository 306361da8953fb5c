// Stand-in for Unity's IMGUI Event (the engine is not available here): the frame loop makes one for
// each queued mouse or key input, plus the Layout and Repaint passes.
namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6,
        Repaint = 7, Layout = 8, DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12
    }

    [System.Flags]
    public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8 }

    public sealed class Event
    {
        public EventType type;
        internal Vector2 screenMousePosition;
        public Vector2 delta;
        public int button;
        public KeyCode keyCode;
        public char character;
        public int clickCount;
        public EventModifiers modifiers;

        public static Event current { get; set; }

        /// <summary>The pointer in the coordinates of the current GUI matrix, group and window.</summary>
        public Vector2 mousePosition
        {
            get { return GuiFrame.ScreenToLocal(screenMousePosition); }
            set { screenMousePosition = GuiFrame.LocalToScreen(value); }
        }

        public bool shift { get { return (modifiers & EventModifiers.Shift) != 0; } }
        public bool control { get { return (modifiers & EventModifiers.Control) != 0; } }
        public bool alt { get { return (modifiers & EventModifiers.Alt) != 0; } }

        public void Use()
        {
            if (type != EventType.Repaint && type != EventType.Layout) type = EventType.Used;
        }
    }
}
