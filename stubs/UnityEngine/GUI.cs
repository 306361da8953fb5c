// Stand-in for Unity's IMGUI GUI class (the engine is not available here): GUI state, labels, boxes, buttons, textures, sliders, groups and windows, reacting to the current event and recording what Repaint draws.
namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static GUISkin skinValue;

        /// <summary>Setting null gives back the default skin.</summary>
        public static GUISkin skin { get { return skinValue ?? GuiFrame.DefaultSkin; } set { skinValue = value; } }
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        static Color Background { get { return color * backgroundColor; } }
        static Color Content { get { return color * contentColor; } }

        public static void Label(Rect position, string text) { Label(position, new GUIContent(text), skin.label); }
        public static void Label(Rect position, Texture image) { Label(position, new GUIContent(image), skin.label); }
        public static void Label(Rect position, GUIContent content) { Label(position, content, skin.label); }
        public static void Label(Rect position, string text, GUIStyle style) { Label(position, new GUIContent(text), style); }
        public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, new GUIContent(image), style); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { GuiFrame.Draw("Label", position, content, style, Content); }

        public static void Box(Rect position, string text) { Box(position, new GUIContent(text), skin.box); }
        public static void Box(Rect position, Texture image) { Box(position, new GUIContent(image), skin.box); }
        public static void Box(Rect position, GUIContent content) { Box(position, content, skin.box); }
        public static void Box(Rect position, string text, GUIStyle style) { Box(position, new GUIContent(text), style); }
        public static void Box(Rect position, Texture image, GUIStyle style) { Box(position, new GUIContent(image), style); }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { GuiFrame.Draw("Box", position, content, style, Background); }

        public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), skin.button); }
        public static bool Button(Rect position, Texture image) { return Button(position, new GUIContent(image), skin.button); }
        public static bool Button(Rect position, GUIContent content) { return Button(position, content, skin.button); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image), style); }

        /// <summary>True on the MouseUp inside the rect when the MouseDown of that click was on this button too.</summary>
        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            int id = GuiFrame.NextControl();
            bool clicked = false;
            var e = Event.current;
            if (e != null && enabled)
            {
                switch (e.type)
                {
                    case EventType.MouseDown:
                        if (GuiFrame.HitTest(position)) { GuiFrame.Press(id, position); e.Use(); }
                        break;
                    case EventType.MouseDrag:
                        if (GuiFrame.IsPressed(id, position)) e.Use();
                        break;
                    case EventType.MouseUp:
                        if (GuiFrame.IsPressed(id, position))
                        {
                            GuiFrame.Release();
                            e.Use();
                            clicked = GuiFrame.HitTest(position);
                            if (clicked) changed = true;
                        }
                        break;
                }
            }
            GuiFrame.Draw("Button", position, content, style, Background, id);
            return clicked;
        }

        public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0f); }

        /// <summary>
        /// alphaBlend is accepted but never read, and the texture is recorded with GUI.color either
        /// way. Unity uses alphaBlend to choose between blending by alpha and drawing the texture
        /// opaque.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend = true, float imageAspect = 0f)
        {
            if (image == null) { Debug.LogWarning("null texture passed to GUI.DrawTexture"); return; }
            if (imageAspect == 0f && image.height > 0) imageAspect = (float)image.width / image.height;
            Rect drawn = position;
            if (scaleMode == ScaleMode.ScaleToFit && imageAspect > 0f && position.height > 0f)
            {
                if (position.width / position.height > imageAspect)
                    drawn = new Rect(position.x + (position.width - position.height * imageAspect) / 2f, position.y, position.height * imageAspect, position.height);
                else
                    drawn = new Rect(position.x, position.y + (position.height - position.width / imageAspect) / 2f, position.width, position.width / imageAspect);
            }
            GuiFrame.Draw("Texture", drawn, new GUIContent(image), null, color);
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            return HorizontalSlider(position, value, leftValue, rightValue, skin.horizontalSlider, skin.horizontalSliderThumb);
        }

        /// <summary>A MouseDown in the rect, or a MouseDrag after it, sets the value from the pointer.</summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
        {
            int id = GuiFrame.NextControl();
            float thumbWidth = thumb.fixedWidth > 0f ? thumb.fixedWidth : thumb.padding.horizontal;
            var e = Event.current;
            if (e != null && enabled)
            {
                bool down = e.type == EventType.MouseDown && GuiFrame.HitTest(position);
                // A MouseDrag that reaches the rect while no control is pressed also moves the
                // value here, without taking the press. In Unity only the control that took the
                // MouseDown handles later drags.
                bool drag = e.type == EventType.MouseDrag && (GuiFrame.IsPressed(id, position) || (!GuiFrame.AnyPressed && GuiFrame.HitTest(position)));
                if (down || drag)
                {
                    if (down) GuiFrame.Press(id, position);
                    float t = Mathf.Clamp01((e.mousePosition.x - position.x - thumbWidth / 2f) / Mathf.Max(0.0001f, position.width - thumbWidth));
                    float newValue = leftValue + (rightValue - leftValue) * t;
                    if (newValue != value) { value = newValue; changed = true; }
                    e.Use();
                }
                else if (e.type == EventType.MouseUp && GuiFrame.IsPressed(id, position))
                {
                    GuiFrame.Release();
                    e.Use();
                }
            }
            GuiFrame.Draw("HorizontalSlider", position, null, slider, Background, id);
            float at = leftValue == rightValue ? 0f : Mathf.Clamp01((value - leftValue) / (rightValue - leftValue));
            var thumbRect = new Rect(position.x + at * (position.width - thumbWidth), position.y, thumbWidth, thumb.fixedHeight > 0f ? thumb.fixedHeight : position.height);
            GuiFrame.Draw("HorizontalSliderThumb", thumbRect, null, thumb, Background, id);
            return value;
        }

        /// <summary>Makes a group: what is inside is drawn relative to its corner, and input is clipped to it.</summary>
        public static void BeginGroup(Rect position) { GuiFrame.BeginClip(position); }

        public static void EndGroup() { GuiFrame.EndClip(); }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return DoWindow(id, clientRect, func, new GUIContent(text), skin.window); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return DoWindow(id, clientRect, func, content, skin.window); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return DoWindow(id, clientRect, func, new GUIContent(text), style); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent title, GUIStyle style) { return DoWindow(id, clientRect, func, title, style); }

        /// <summary>The window function runs at once, inside the window like in a group; the rect comes back moved by DragWindow.</summary>
        static Rect DoWindow(int id, Rect clientRect, WindowFunction func, GUIContent title, GUIStyle style)
        {
            // The window is drawn and its function run at the point of the call, so controls drawn
            // later in the same OnGUI land above it. Unity instead queues window functions until
            // every OnGUI has run, draws windows over other controls and orders them by focus.
            GuiFrame.Draw("Window", clientRect, title, style, Background);
            var window = GuiFrame.BeginWindow(id, clientRect, style);
            try { func?.Invoke(id); }
            finally { GuiFrame.EndWindow(window); }
            return window.rect;
        }

        public static void DragWindow() { DragWindow(new Rect(0f, 0f, 10000f, 10000f)); }

        /// <summary>A MouseDown in the (window-local) rect grabs the window; each MouseDrag then moves it with the pointer.</summary>
        public static void DragWindow(Rect position)
        {
            var window = GuiFrame.CurrentWindow;
            var e = Event.current;
            if (window == null || e == null) { Debug.LogError("GUI.DragWindow can only be called from within a window function"); return; }
            switch (e.type)
            {
                case EventType.MouseDown:
                    if (enabled && GuiFrame.HitTest(position)) { GuiFrame.StartDrag(window.id, e.mousePosition); e.Use(); }
                    break;
                case EventType.MouseDrag:
                    if (GuiFrame.Dragging(window.id, out Vector2 grab)) { window.rect.position += e.mousePosition - grab; e.Use(); }
                    break;
                case EventType.MouseUp:
                    if (GuiFrame.Dragging(window.id, out _)) { GuiFrame.StopDrag(); e.Use(); }
                    break;
            }
        }
    }
}
