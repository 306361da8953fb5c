// Stand-in for Unity's uGUI (the UnityEngine.UI package: Text, Image, InputField, Button, ScrollRect), for
// CanvasGroup and RectTransform of the engine, and for the UnityEvent callbacks these controls raise
// (not available here). Plain components that keep the fields and values the scripts set and read; no
// canvas is rendered. The GameObject's own transform stays a plain Transform: RectTransform is a
// component added beside it that holds the rect layout (anchors, pivot, size, anchored position).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call that the editor stores with an event: a method of an object, with an object as its argument or none.</summary>
    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public System.Reflection.MethodInfo method;
        public object[] arguments;

        internal void Invoke() { method.Invoke(target, arguments); }
    }

    /// <summary>The calls stored with the scene or prefab (copied, and pointed at the copy, when it is instantiated); they run before the listeners added at run time.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> persistentCalls = new List<PersistentCall>();
        protected void InvokePersistent() { foreach (var c in persistentCalls.ToArray()) c.Invoke(); }
    }

    /// <summary>A persistent callback list: listeners run in the order they were added.</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { InvokePersistent(); foreach (var c in calls.ToArray()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0) { InvokePersistent(); foreach (var c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine
{
    /// <summary>Alpha and input blocking of a UI subtree.</summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    /// <summary>
    /// The rect of a UI element. Its size is sizeDelta plus the anchor span of the parent's rect (the
    /// parent's RectTransform, if it has one), the rect is placed around the pivot, as in Unity.
    /// </summary>
    public class RectTransform : Component
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        RectTransform ParentRect
        {
            get { var p = transform.parent; return p == null ? null : p.GetComponent<RectTransform>(); }
        }

        Vector2 Size
        {
            get
            {
                var parent = ParentRect;
                if (parent == null) return sizeDelta;
                Vector2 ps = parent.Size;
                return new Vector2(sizeDelta.x + (anchorMax.x - anchorMin.x) * ps.x, sizeDelta.y + (anchorMax.y - anchorMin.y) * ps.y);
            }
        }

        public Rect rect
        {
            get { Vector2 s = Size; return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y); }
        }

        /// <summary>The upper-right corner relative to the upper-right anchor.</summary>
        public Vector2 offsetMax
        {
            get { return new Vector2(anchoredPosition.x + sizeDelta.x * (1f - pivot.x), anchoredPosition.y + sizeDelta.y * (1f - pivot.y)); }
            set
            {
                Vector2 d = new Vector2(value.x - offsetMax.x, value.y - offsetMax.y);
                sizeDelta = new Vector2(sizeDelta.x + d.x, sizeDelta.y + d.y);
                anchoredPosition = new Vector2(anchoredPosition.x + d.x * pivot.x, anchoredPosition.y + d.y * pivot.y);
            }
        }

        public int childCount { get { return transform.childCount; } }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
    }

    /// <summary>
    /// A label. Its preferred size uses the fixed text metric of the stand-in's GUI: each character
    /// 0.5 x fontSize wide, each line 1.2 x fontSize high.
    /// </summary>
    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public int resizeTextMinSize = 10;
        public int resizeTextMaxSize = 40;

        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (var line in (text ?? "").Split('\n')) longest = Math.Max(longest, line.Length);
                return longest * 0.5f * fontSize;
            }
        }

        public float preferredHeight { get { return (text ?? "").Split('\n').Length * 1.2f * fontSize; } }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>A text box: setting a different text raises onValueChanged with it, as typing does.</summary>
    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : Events.UnityEvent<string> { }

        public OnChangeEvent onValueChanged = new OnChangeEvent();

        string value = "";

        public string text
        {
            get { return value; }
            set
            {
                string v = value ?? "";
                if (v == this.value) return;
                this.value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    /// <summary>
    /// A scroll view. Setting verticalNormalizedPosition (1 = top, 0 = bottom) moves the content over
    /// the part of it that overflows the view, and raises onValueChanged with the normalized position.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : Events.UnityEvent<Vector2> { }

        public RectTransform content;
        public Vector2 velocity;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        float normalizedY = 1f;

        public float verticalNormalizedPosition
        {
            get { return normalizedY; }
            set
            {
                if (value == normalizedY) return;
                normalizedY = value;
                if (content != null)
                {
                    RectTransform view = GetComponent<RectTransform>();
                    float overflow = content.rect.height - (view != null ? view.rect.height : 0f);
                    if (overflow > 0f) content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1f - value) * overflow);
                }
                onValueChanged.Invoke(new Vector2(0f, value));
            }
        }
    }
}
