// Stand-in for Unity's GUIUtility, GUILayoutUtility and GUILayoutOption (the engine is not available here): GUI.matrix helpers and the two-pass automatic layout behind GUILayout.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            AroundPivot(Matrix4x4.Rotate(Quaternion.Euler(0f, 0f, angle)), pivotPoint);
        }

        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
            AroundPivot(Matrix4x4.Scale(new Vector3(scale.x, scale.y, 1f)), pivotPoint);
        }

        /// <summary>matrix = T(pivot)·M·T(-pivot)·matrix, the pivot taken out of the open groups as Unity does.</summary>
        static void AroundPivot(Matrix4x4 m, Vector2 pivotPoint)
        {
            Vector3 p = pivotPoint + GuiFrame.Offset;
            GUI.matrix = Matrix4x4.Translate(p) * m * Matrix4x4.Translate(-p) * GUI.matrix;
        }
    }

    public sealed class GUILayoutOption
    {
        // Axis = (int)kind / 4 (0 width, 1 height); (int)kind % 4 is fixed, min, max, expand.
        internal enum Kind { Width, MinWidth, MaxWidth, ExpandWidth, Height, MinHeight, MaxHeight, ExpandHeight }
        internal readonly Kind kind;
        internal readonly float value;
        internal GUILayoutOption(Kind kind, float value) { this.kind = kind; this.value = value; }
    }

    /// <summary>One node of a script's layout: an entry, a space, a flexible space or a group (areas and roots are groups).</summary>
    internal sealed class LayoutEntry
    {
        internal enum Kind { Entry, Space, Flexible, Group }
        internal Kind kind;
        internal GUIStyle style = GUIStyle.none;
        internal GUIContent content;
        internal GUILayoutOption[] options;
        internal bool vertical;          // a group that stacks its children, or a space in such a group
        internal float space;
        internal bool isArea;
        internal bool fallback;          // made in a later pass for a call that the Layout pass did not have
        internal int clipDepth;
        internal readonly List<LayoutEntry> children = new List<LayoutEntry>();
        internal Rect rect;
        internal readonly float[] min = new float[2], max = new float[2];
        internal readonly int[] weight = new int[2];
        internal readonly bool[] capped = new bool[2];
        internal int cursor;
        internal Rect last;
    }

    // The Layout pass records each script's tree of areas, groups and entries and computes the rects at the end of
    // its OnGUI; the script's following pass takes them back in the same order (a call that differs gets its own size).
    public static class GUILayoutUtility
    {
        /// <summary>Flexible spaces outrank stretching entries when leftover space is shared.</summary>
        const int Flexible = 10000;
        static readonly Rect dummy = new Rect(0f, 0f, 1f, 1f);

        sealed class Script { public readonly List<LayoutEntry> roots = new List<LayoutEntry>(); public int cursor; public int depth; }
        sealed class Context { public readonly List<LayoutEntry> stack = new List<LayoutEntry>(); public Rect rootRect; public GUIStyle rootStyle; }

        static readonly List<Script> runs = new List<Script>();
        static readonly Dictionary<object, Script> byOwner = new Dictionary<object, Script>(ReferenceEqualityComparer.Instance);
        static readonly List<Context> contexts = new List<Context>();
        static List<Script> replayOrder = new List<Script>();
        static int replayIndex;
        static Script script;
        static Rect lastRect = dummy;

        public static Rect GetLastRect() { return lastRect; }

        internal static void Reset()
        {
            runs.Clear(); byOwner.Clear(); contexts.Clear(); replayOrder.Clear();
            script = null; lastRect = dummy;
        }

        /// <summary>
        /// After a Layout pass, a script's next pass finds its layout by the script, or else by its place in the
        /// pass: the frame loop orders scripts by the depth that each set (back to front for Repaint, front to
        /// back for input), and equal depths keep their order.
        /// </summary>
        internal static void BeginPass(EventType type)
        {
            if (type == EventType.Layout) { runs.Clear(); byOwner.Clear(); return; }
            replayOrder = type == EventType.Repaint ? runs.OrderByDescending(r => r.depth).ToList() : runs.OrderBy(r => r.depth).ToList();
            replayIndex = 0;
        }

        internal static void BeginScript(object owner)
        {
            contexts.Clear();
            contexts.Add(new Context { rootRect = new Rect(0f, 0f, Screen.width, Screen.height), rootStyle = GUIStyle.none });
            lastRect = dummy;
            if (GuiFrame.IsLayout)
            {
                script = new Script();
                runs.Add(script);
                if (owner != null) byOwner[owner] = script;
                return;
            }
            if (owner != null) byOwner.TryGetValue(owner, out script);
            else script = replayIndex < replayOrder.Count ? replayOrder[replayIndex] : null;
            replayIndex++;
            script = script ?? new Script();
            script.cursor = 0;
        }

        internal static void EndScript(int depth)
        {
            contexts.Clear();
            if (script == null) return;
            script.depth = depth;
            if (GuiFrame.IsLayout)
                foreach (var root in script.roots) Compute(root);
            script = null;
        }

        internal static void BeginWindow(Rect rect, GUIStyle style)
        {
            contexts.Add(new Context { rootRect = new Rect(0f, 0f, rect.width, rect.height), rootStyle = style ?? GUIStyle.none });
        }

        internal static void EndWindow() { if (contexts.Count > 1) contexts.RemoveAt(contexts.Count - 1); }

        static Context Top { get { return contexts[contexts.Count - 1]; } }

        /// <summary>The group that takes the next entry; outside any area, the screen (or the window) is an implicit one.</summary>
        static LayoutEntry Current()
        {
            if (script == null) BeginScript(null);
            var context = Top;
            if (context.stack.Count == 0) context.stack.Add(TakeRoot(context.rootRect, context.rootStyle, false));
            return context.stack[context.stack.Count - 1];
        }

        static LayoutEntry TakeRoot(Rect rect, GUIStyle style, bool isArea)
        {
            LayoutEntry root;
            if (GuiFrame.IsLayout)
            {
                root = new LayoutEntry { kind = LayoutEntry.Kind.Group, vertical = true, isArea = isArea, style = style, rect = rect };
                script.roots.Add(root);
                return root;
            }
            if (script.cursor < script.roots.Count && script.roots[script.cursor].isArea == isArea) root = script.roots[script.cursor++];
            else root = new LayoutEntry { kind = LayoutEntry.Kind.Group, vertical = true, isArea = isArea, style = style, rect = rect, fallback = true };
            root.cursor = 0;
            root.last = new Rect(root.rect.x + root.style.padding.left, root.rect.y + root.style.padding.top, 0f, 0f);
            return root;
        }

        internal static void BeginArea(Rect screenRect)
        {
            if (script == null) BeginScript(null);
            int clipDepth = GuiFrame.ClipDepth;
            GuiFrame.BeginClip(screenRect);
            var root = TakeRoot(new Rect(0f, 0f, screenRect.width, screenRect.height), GUIStyle.none, true);
            root.clipDepth = clipDepth;
            Top.stack.Add(root);
        }

        internal static void EndArea()
        {
            var stack = Top.stack;
            int at = stack.FindLastIndex(g => g.isArea);
            if (at < 0) { Debug.LogError("You are ending an area that was never begun (GUILayout.EndArea without BeginArea)."); return; }
            GuiFrame.RestoreClips(stack[at].clipDepth);
            stack.RemoveRange(at, stack.Count - at);
        }

        /// <summary>The next entry of the current group if the Layout pass had one of that kind here, else null.</summary>
        static LayoutEntry Next(LayoutEntry group, LayoutEntry.Kind kind, bool vertical)
        {
            // Unity throws an ArgumentException when a pass asks for more controls than its Layout
            // pass recorded. Here that case, and a kind mismatch, give null, and the caller places
            // the call by its own size instead.
            if (group.fallback || group.cursor >= group.children.Count) return null;
            var next = group.children[group.cursor];
            if (next.kind != kind || (kind == LayoutEntry.Kind.Group && next.vertical != vertical)) return null;
            group.cursor++;
            return next;
        }

        /// <summary>A call that the Layout pass did not have: its own size, just after the last rect of its group.</summary>
        static Rect Fallback(LayoutEntry group, LayoutEntry entry)
        {
            Calc(entry, 0);
            entry.rect.width = entry.max[0];
            Calc(entry, 1);
            entry.rect.height = entry.max[1];
            entry.rect.position = group.vertical ? new Vector2(group.last.x, group.last.yMax) : new Vector2(group.last.xMax, group.last.y);
            return entry.rect;
        }

        static Rect Placed(LayoutEntry group, Rect rect)
        {
            group.last = rect;
            if (group.fallback && !group.isArea) group.rect = Union(group.rect, rect);
            lastRect = rect;
            return rect;
        }

        static Rect Union(Rect a, Rect b)
        {
            return Rect.MinMaxRect(Mathf.Min(a.xMin, b.xMin), Mathf.Min(a.yMin, b.yMin), Mathf.Max(a.xMax, b.xMax), Mathf.Max(a.yMax, b.yMax));
        }

        static Rect Add(LayoutEntry entry)
        {
            var group = Current();
            entry.vertical = entry.kind == LayoutEntry.Kind.Group ? entry.vertical : group.vertical;
            if (GuiFrame.IsLayout) { group.children.Add(entry); lastRect = dummy; return dummy; }
            var found = Next(group, entry.kind, entry.vertical);
            return Placed(group, found != null ? found.rect : Fallback(group, entry));
        }

        internal static Rect GetRect(GUIContent content, GUIStyle style, GUILayoutOption[] options)
        {
            return Add(new LayoutEntry { content = content, style = style ?? GUIStyle.none, options = options });
        }

        internal static void Space(float pixels) { Add(new LayoutEntry { kind = LayoutEntry.Kind.Space, space = pixels }); }

        internal static void FlexibleSpace() { Add(new LayoutEntry { kind = LayoutEntry.Kind.Flexible }); }

        internal static Rect BeginGroup(bool vertical, GUIStyle style, GUILayoutOption[] options)
        {
            var parent = Current();
            var group = new LayoutEntry { kind = LayoutEntry.Kind.Group, vertical = vertical, style = style ?? GUIStyle.none, options = options };
            if (GuiFrame.IsLayout) parent.children.Add(group);
            else
            {
                var found = Next(parent, LayoutEntry.Kind.Group, vertical);
                if (found != null) group = found;
                else
                {
                    group.fallback = true;
                    group.rect = new Rect(parent.vertical ? parent.last.x : parent.last.xMax, parent.vertical ? parent.last.yMax : parent.last.y, 0f, 0f);
                }
                group.cursor = 0;
                group.last = new Rect(group.rect.x + group.style.padding.left, group.rect.y + group.style.padding.top, 0f, 0f);
            }
            Top.stack.Add(group);
            return GuiFrame.IsLayout ? dummy : group.rect;
        }

        internal static void EndGroup(bool vertical)
        {
            var stack = Top.stack;
            if (stack.Count == 0 || stack[stack.Count - 1].isArea || stack.Count == 1)
            {
                Debug.LogError("EndLayoutGroup: BeginLayoutGroup must be called first.");
                return;
            }
            var group = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            if (GuiFrame.IsLayout) { lastRect = dummy; return; }
            if (group.fallback) group.rect = Union(group.rect, new Rect(group.last.xMax + group.style.padding.right, group.last.yMax + group.style.padding.bottom, 0f, 0f));
            Placed(stack[stack.Count - 1], group.rect);
        }

        // ---- The layout computation: sizes bottom-up, then rects top-down, widths first, then heights. ----

        static void Compute(LayoutEntry root)
        {
            for (int axis = 0; axis < 2; axis++)
            {
                Calc(root, axis);
                Set(root, axis, axis == 0 ? root.rect.x : root.rect.y, axis == 0 ? root.rect.width : root.rect.height);
            }
        }

        static float Start(RectOffset o, int axis) { return axis == 0 ? o.left : o.top; }
        static float End(RectOffset o, int axis) { return axis == 0 ? o.right : o.bottom; }

        /// <summary>The min and max size of an entry on one axis, and how much it wants the leftover space.</summary>
        static void Calc(LayoutEntry e, int axis)
        {
            float lo = 0f, hi = 0f;
            int weight = 0;
            bool capped = false;
            bool main = e.vertical == (axis == 1);
            GUIStyle style = e.style;
            float fixedSize = axis == 0 ? style.fixedWidth : style.fixedHeight;
            switch (e.kind)
            {
                case LayoutEntry.Kind.Space:
                    lo = hi = main ? e.space : 0f;
                    break;
                case LayoutEntry.Kind.Flexible:
                    weight = main ? Flexible : 0;
                    break;
                case LayoutEntry.Kind.Group:
                    LayoutEntry previous = null;
                    foreach (var c in e.children)
                    {
                        Calc(c, axis);
                        RectOffset m = c.style.margin;
                        if (main)
                        {
                            float gap = previous == null ? Start(m, axis) : Mathf.Max(End(previous.style.margin, axis), Start(m, axis));
                            lo += gap + c.min[axis];
                            hi += gap + c.max[axis];
                        }
                        else
                        {
                            lo = Mathf.Max(lo, Start(m, axis) + c.min[axis] + End(m, axis));
                            hi = Mathf.Max(hi, Start(m, axis) + c.max[axis] + End(m, axis));
                        }
                        weight = Mathf.Max(weight, c.weight[axis]);
                        previous = c;
                    }
                    if (main && previous != null) { lo += End(previous.style.margin, axis); hi += End(previous.style.margin, axis); }
                    if (axis == 0 ? style.stretchWidth : style.stretchHeight) weight = Mathf.Max(weight, 1);
                    float padding = Start(style.padding, axis) + End(style.padding, axis);
                    lo += padding;
                    hi += padding;
                    if (fixedSize > 0f) { lo = hi = fixedSize; weight = 0; capped = true; }
                    break;
                default:
                    if (fixedSize > 0f) lo = hi = fixedSize;
                    else if (axis == 0 && style.wordWrap) style.CalcMinMaxWidth(e.content, out lo, out hi);
                    else if (axis == 0) lo = hi = style.CalcSize(e.content).x;
                    else lo = hi = style.wordWrap ? style.CalcHeight(e.content, e.rect.width) : style.CalcSize(e.content).y;
                    weight = fixedSize <= 0f && (axis == 0 ? style.stretchWidth : style.stretchHeight) ? 1 : 0;
                    break;
            }
            if (e.options != null)
                foreach (var o in e.options)
                {
                    if (o == null || (int)o.kind / 4 != axis) continue;
                    switch ((int)o.kind % 4)
                    {
                        case 0: lo = hi = o.value; weight = 0; capped = true; break;
                        case 1: lo = o.value; hi = Mathf.Max(hi, lo); break;
                        case 2: hi = o.value; lo = Mathf.Min(lo, hi); capped = true; break;
                        case 3: weight = o.value != 0f ? Mathf.Max(weight, 1) : 0; break;
                    }
                }
            e.min[axis] = lo;
            e.max[axis] = hi;
            e.weight[axis] = weight;
            e.capped[axis] = capped;
        }

        /// <summary>Places an entry on one axis and, for a group, shares its space among the children.</summary>
        static void Set(LayoutEntry e, int axis, float position, float size)
        {
            if (axis == 0) { e.rect.x = position; e.rect.width = size; }
            else { e.rect.y = position; e.rect.height = size; }
            if (e.kind != LayoutEntry.Kind.Group || e.children.Count == 0) return;
            float start = position + Start(e.style.padding, axis);
            float inner = size - Start(e.style.padding, axis) - End(e.style.padding, axis);
            var children = e.children;
            if (e.vertical != (axis == 1))
            {
                // Across the group: a stretching child takes the whole width (height), another its own size.
                foreach (var c in children)
                {
                    RectOffset m = c.style.margin;
                    float available = inner - Start(m, axis) - End(m, axis);
                    float length = c.weight[axis] > 0 ? Mathf.Max(available, c.min[axis]) : Mathf.Max(c.min[axis], Mathf.Min(available, c.max[axis]));
                    if (c.weight[axis] > 0 && c.capped[axis]) length = Mathf.Min(length, c.max[axis]);
                    Set(c, axis, start + Start(m, axis), length);
                }
                return;
            }
            // Along the group: min sizes if space is short, up to max sizes, then the leftover to the
            // strongest stretching children (flexible spaces first), shared equally.
            var gaps = new float[children.Count + 1];
            for (int i = 0; i <= children.Count; i++)
            {
                if (i == 0) gaps[i] = Start(children[0].style.margin, axis);
                else if (i == children.Count) gaps[i] = End(children[i - 1].style.margin, axis);
                else gaps[i] = Mathf.Max(End(children[i - 1].style.margin, axis), Start(children[i].style.margin, axis));
            }
            float available2 = inner - gaps.Sum();
            float sumMin = children.Sum(c => c.min[axis]), sumMax = children.Sum(c => c.max[axis]);
            var sizes = new float[children.Count];
            for (int i = 0; i < children.Count; i++)
            {
                var c = children[i];
                if (available2 <= sumMin) sizes[i] = c.min[axis];
                else if (available2 <= sumMax) sizes[i] = c.min[axis] + (c.max[axis] - c.min[axis]) * (available2 - sumMin) / (sumMax - sumMin);
                else sizes[i] = c.max[axis];
            }
            if (available2 > sumMax)
            {
                int top = children.Where(c => !c.capped[axis]).Select(c => c.weight[axis]).DefaultIfEmpty(0).Max();
                int takers = children.Count(c => !c.capped[axis] && c.weight[axis] == top);
                if (top > 0)
                    for (int i = 0; i < children.Count; i++)
                        if (!children[i].capped[axis] && children[i].weight[axis] == top) sizes[i] += (available2 - sumMax) / takers;
            }
            float at = start;
            for (int i = 0; i < children.Count; i++)
            {
                at += gaps[i];
                Set(children[i], axis, at, sizes[i]);
                at += sizes[i];
            }
        }
    }
}
