// The driver of the engine stand-in (the only API here that is not Unity's): the start and the tests
// build a scene, queue input and run frames through it, then read what was logged and drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace StandIn
{
    public sealed class LogEntry
    {
        public LogType type;
        public string message;
        public override string ToString() { return type + ": " + message; }
    }

    /// <summary>One thing that IMGUI drew in the last Repaint: a Label, Box, Button, Texture, Window...</summary>
    public sealed class DrawnItem
    {
        public string kind;
        public Rect rect;
        public string text;
        public string texture;
        public Color color;
        public override string ToString() { return kind + " " + rect + " '" + text + "'" + (texture != null ? " [" + texture + "]" : ""); }
    }

    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        internal static readonly List<LogEntry> log = new List<LogEntry>();
        internal static readonly List<DrawnItem> drawn = new List<DrawnItem>();
        internal static readonly List<string> openedUrls = new List<string>();
        internal static readonly List<string> externalCalls = new List<string>();
        internal static readonly Dictionary<MonoBehaviour, int> guiDepth = new Dictionary<MonoBehaviour, int>();
        static bool recording;

        /// <summary>Edit mode: Application.isPlaying is false and only [ExecuteInEditMode] scripts run.</summary>
        public static bool EditMode { get; set; }
        public static bool EchoLog { get; set; } = true;
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static Vector2 ScreenSize { get { return new Vector2(Screen.w, Screen.h); } set { Screen.w = (int)value.x; Screen.h = (int)value.y; } }
        public static bool QuitRequested { get; internal set; }
        /// <summary>How the device is held; the screen follows it while the app allows auto-rotation.</summary>
        public static ScreenOrientation DeviceOrientation { get { return Screen.device; } set { Screen.device = value; } }
        public static IReadOnlyList<LogEntry> Log { get { return log; } }
        public static IReadOnlyList<DrawnItem> Drawn { get { return drawn; } }
        public static IReadOnlyList<string> OpenedUrls { get { return openedUrls; } }
        public static IReadOnlyList<string> ExternalCalls { get { return externalCalls; } }

        /// <summary>The folder under which Application's data, persistent and streaming paths lie.</summary>
        public static string DataFolder { get; } = Path.Combine(Path.GetTempPath(), "standin-" + Environment.ProcessId);

        /// <summary>Empties the world and puts time, input, screen and the recorded lists back to their start.</summary>
        public static void Reset()
        {
            World.Reset();
            Coroutines.Reset();
            Invokes.Reset();
            InputQueue.Reset();
            Time.Reset();
            Screen.Reset();
            PlayerPrefs.DeleteAll();
            Resources.Reset();
            UnityEngine.Random.Reset();
            GuiFrame.Reset();
            RenderingFrame.Reset();
            PhysicsFrame.Reset();
            SpeechEngine.Clear();
            log.Clear();
            drawn.Clear();
            openedUrls.Clear();
            externalCalls.Clear();
            guiDepth.Clear();
            EditMode = false;
            QuitRequested = false;
            Platform = RuntimePlatform.WindowsPlayer;
            InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public static void Click(float x, float y, int button = 0) { InputQueue.Click(x, y, button); }
        public static void MouseDown(float x, float y, int button = 0) { InputQueue.Add(new InputAction { kind = InputKind.Down, x = x, y = y, button = button }); }
        public static void MouseUp(float x, float y, int button = 0) { InputQueue.Add(new InputAction { kind = InputKind.Up, x = x, y = y, button = button }); }
        public static void MouseMove(float x, float y) { InputQueue.Add(new InputAction { kind = InputKind.Move, x = x, y = y }); }
        public static void Scroll(float delta) { InputQueue.Add(new InputAction { kind = InputKind.Scroll, x = delta }); }
        public static void Key(KeyCode code, char character = '\0') { InputQueue.Key(code, character); }
        public static void KeyDown(KeyCode code, char character = '\0') { InputQueue.Add(new InputAction { kind = InputKind.KeyDown, key = code, character = character }); }
        public static void KeyUp(KeyCode code) { InputQueue.Add(new InputAction { kind = InputKind.KeyUp, key = code }); }
        /// <summary>A touch in this frame at GUI coordinates (origin top-left).</summary>
        public static void Touch(int fingerId, TouchPhase phase, float x, float y) { InputQueue.Add(new InputAction { kind = InputKind.Touch, x = x, y = y, button = fingerId, phase = phase }); }
        public static void Axis(string name, float value) { InputQueue.axes[name] = value; }

        internal static void AddLog(LogType type, string message)
        {
            log.Add(new LogEntry { type = type, message = message });
            if (EchoLog) Console.WriteLine("[" + type + "] " + message);
        }

        /// <summary>Called by the IMGUI stand-in for each thing it draws; kept only in the Repaint pass.</summary>
        internal static void Record(string kind, Rect rect, string text, Texture texture, Color color)
        {
            if (!recording) return;
            drawn.Add(new DrawnItem { kind = kind, rect = rect, text = text, texture = texture != null ? texture.name : null, color = color });
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabledFlag && mb.awoken && mb.owner != null && mb.owner.activeInHierarchy && World.RunsNow(mb);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return World.All().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().ToList();
        }

        static void Each(List<MonoBehaviour> list, string message)
        {
            foreach (var mb in list) if (Runs(mb)) Messages.Lifecycle(mb, message);
        }

        /// <summary>Runs n frames of 1/30 s: input, Start, Update, Invoke, coroutines, LateUpdate, OnGUI, frame end (in edit mode the serializer).</summary>
        public static void Frame(int n = 1)
        {
            for (int i = 0; i < n; i++)
            {
                // Each frame adds the constant FrameTime to the clock, so every frame lasts
                // exactly 1/30 s whatever the real time taken. Unity's frame time follows the time
                // that really passed.
                Time.Advance(FrameTime);
                var guiEvents = InputQueue.BeginFrame();
                PhysicsFrame.BeforeUpdate();
                var list = Behaviours();
                foreach (var mb in list)
                    if (Runs(mb) && !mb.started) { mb.started = true; Messages.Lifecycle(mb, "Start"); }
                // FixedUpdate runs exactly once per frame, just before Update. Unity runs
                // FixedUpdate on its own fixed time step, which can be zero, one or several times
                // in a frame.
                Each(list, "FixedUpdate");
                Each(list, "Update");
                Invokes.Run();
                Coroutines.Run(false);
                PhysicsFrame.AfterUpdate();
                Each(list, "LateUpdate");
                RenderingFrame.AfterLateUpdate();
                RunGui(guiEvents);
                Coroutines.Run(true);
                World.ProcessDestroyQueue();
                // The editor serializes the scripts that ran in edit mode, filling what they left null.
                if (EditMode) foreach (var mb in list) if (Runs(mb)) Serialization.FillDefaults(mb);
                InputQueue.EndFrame();
            }
        }

        static void RunGui(List<Event> events)
        {
            var gui = Behaviours().Where(mb => Runs(mb) && Messages.Has(mb, "OnGUI")).ToList();
            foreach (var e in events)
            {
                GuiPass(gui, new Event { type = EventType.Layout, screenMousePosition = e.screenMousePosition });
                GuiPass(gui, e);
            }
            var layout = new Event { type = EventType.Layout, screenMousePosition = InputQueue.GuiMouse };
            GuiPass(gui, layout);
            drawn.Clear();
            recording = true;
            try { GuiPass(gui, new Event { type = EventType.Repaint, screenMousePosition = InputQueue.GuiMouse }); }
            finally { recording = false; }
        }

        static void GuiPass(List<MonoBehaviour> gui, Event e)
        {
            int Depth(MonoBehaviour mb) { return guiDepth.TryGetValue(mb, out int d) ? d : 0; }
            bool backToFront = e.type == EventType.Repaint || e.type == EventType.Layout;
            var ordered = backToFront ? gui.OrderByDescending(Depth).ToList() : gui.OrderBy(Depth).ToList();
            GuiFrame.BeginPass(e);
            try
            {
                foreach (var mb in ordered)
                {
                    if (!Runs(mb)) continue;
                    GuiFrame.BeforeBehaviour(mb);
                    Messages.Lifecycle(mb, "OnGUI");
                    guiDepth[mb] = GuiFrame.AfterBehaviour();
                }
            }
            finally { GuiFrame.EndPass(); }
        }
    }
}
