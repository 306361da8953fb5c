// Stand-in for Unity's IMGUI styles (the engine is not available here): GUIStyle, GUIStyleState, GUISkin, GUIContent, Font and the text enums, text measured with a fixed metric (0.5 x fontSize per character, 1.2 x fontSize per line).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }

    public enum TextClipping { Overflow, Clip }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    [Serializable]
    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public string tooltip = "";

        public static readonly GUIContent none = new GUIContent("");

        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
    }

    [Serializable]
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;

        internal GUIStyleState Copy() { return new GUIStyleState { background = background, textColor = textColor }; }
    }

    [Serializable]
    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
        public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState();
        public RectOffset border = new RectOffset(), margin = new RectOffset(), padding = new RectOffset(), overflow = new RectOffset();
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap;
        public bool richText;
        public TextClipping clipping;
        public ImagePosition imagePosition;
        public Vector2 contentOffset;
        public float fixedWidth;
        public float fixedHeight;
        public bool stretchWidth = true;
        public bool stretchHeight;

        internal static GUIStyle noneStyle;
        public static GUIStyle none { get { return noneStyle ?? (noneStyle = new GUIStyle { name = "none" }); } }

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name;
            normal = other.normal.Copy(); hover = other.hover.Copy(); active = other.active.Copy(); focused = other.focused.Copy();
            onNormal = other.onNormal.Copy(); onHover = other.onHover.Copy(); onActive = other.onActive.Copy();
            border = Copy(other.border); margin = Copy(other.margin); padding = Copy(other.padding); overflow = Copy(other.overflow);
            font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
            wordWrap = other.wordWrap; richText = other.richText; clipping = other.clipping; imagePosition = other.imagePosition;
            contentOffset = other.contentOffset; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
            stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
        }

        static RectOffset Copy(RectOffset o) { return o == null ? new RectOffset() : new RectOffset(o.left, o.right, o.top, o.bottom); }

        /// <summary>A string used as a style is the current skin's style of that name (a warning and a plain style if missing).</summary>
        public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

        /// <summary>
        /// Unity takes the line height from the style's font. Here it follows only fontSize, and a
        /// fontSize of 0 counts as 13, so the default line is 1.2 x 13 = 15.6 pixels high.
        /// </summary>
        public float lineHeight { get { return 1.2f * Size; } }

        float Size { get { return fontSize > 0 ? fontSize : 13f; } }
        float CharWidth { get { return 0.5f * Size; } }

        static readonly Regex tags = new Regex(@"</?(b|i|color|size|material)(=[^>]*)?>|<quad[^>]*>", RegexOptions.IgnoreCase);

        string Plain(GUIContent c)
        {
            string text = c?.text ?? "";
            // Rich-text tags are removed without their effect, so "<size=40>x</size>" measures
            // like a plain "x" at the style's own size. Unity's measurement follows the size tag
            // instead.
            return richText ? tags.Replace(text, "") : text;
        }

        Texture Image(GUIContent c) { return imagePosition == ImagePosition.TextOnly ? null : c?.image; }

        /// <summary>The content without padding; wrapWidth &lt; 0 means no wrapping.</summary>
        Vector2 ContentSize(GUIContent c, float wrapWidth)
        {
            Texture img = Image(c);
            string text = imagePosition == ImagePosition.ImageOnly ? "" : Plain(c);
            float iw = img != null ? img.width : 0f, ih = img != null ? img.height : 0f;
            if (img != null && text.Length == 0) return new Vector2(iw, ih);
            if (img != null && imagePosition == ImagePosition.ImageLeft && wrapWidth >= 0f) wrapWidth -= iw;
            List<string> lines = wordWrap && wrapWidth >= 0f ? Wrap(text, wrapWidth) : text.Split('\n').ToList();
            float tw = lines.Max(l => l.Length) * CharWidth, th = lines.Count * lineHeight;
            if (img == null) return new Vector2(tw, th);
            if (imagePosition == ImagePosition.ImageAbove) return new Vector2(Mathf.Max(iw, tw), ih + th);
            return new Vector2(iw + tw, Mathf.Max(ih, th));
        }

        /// <summary>Greedy word wrap; a word longer than the line is cut by characters.</summary>
        List<string> Wrap(string text, float width)
        {
            int maxChars = Mathf.Max(1, Mathf.FloorToInt(width / CharWidth + 0.0001f));
            var lines = new List<string>();
            foreach (var paragraph in text.Split('\n'))
            {
                string line = "";
                foreach (var word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (candidate.Length <= maxChars) { line = candidate; continue; }
                    if (line.Length > 0) lines.Add(line);
                    line = word;
                    while (line.Length > maxChars) { lines.Add(line.Substring(0, maxChars)); line = line.Substring(maxChars); }
                }
                lines.Add(line);
            }
            return lines;
        }

        public Vector2 CalcSize(GUIContent content)
        {
            Vector2 size = ContentSize(content, -1f) + new Vector2(padding.horizontal, padding.vertical);
            if (fixedWidth > 0f) size.x = fixedWidth;
            if (fixedHeight > 0f) size.y = fixedHeight;
            return size;
        }

        public float CalcHeight(GUIContent content, float width)
        {
            if (fixedHeight > 0f) return fixedHeight;
            return ContentSize(content, Mathf.Max(0f, width - padding.horizontal)).y + padding.vertical;
        }

        /// <summary>Max is the unwrapped width; with word wrap, min is the longest word (plus an image on the left).</summary>
        public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth)
        {
            maxWidth = CalcSize(content).x;
            minWidth = maxWidth;
            if (fixedWidth > 0f || !wordWrap) return;
            Texture img = Image(content);
            string text = imagePosition == ImagePosition.ImageOnly ? "" : Plain(content);
            float word = text.Split(' ', '\n').Max(w => w.Length) * CharWidth;
            float image = img != null ? img.width : 0f;
            minWidth = (imagePosition == ImagePosition.ImageAbove ? Mathf.Max(image, word) : image + word) + padding.horizontal;
        }

        public override string ToString() { return "GUIStyle '" + name + "'"; }
    }

    public class GUISkin : Object
    {
        public Font font;
        public GUIStyle box = new GUIStyle { name = "box" };
        public GUIStyle button = new GUIStyle { name = "button" };
        public GUIStyle label = new GUIStyle { name = "label" };
        public GUIStyle textField = new GUIStyle { name = "textfield" };
        public GUIStyle textArea = new GUIStyle { name = "textarea" };
        public GUIStyle toggle = new GUIStyle { name = "toggle" };
        public GUIStyle window = new GUIStyle { name = "window" };
        public GUIStyle horizontalSlider = new GUIStyle { name = "horizontalslider" };
        public GUIStyle horizontalSliderThumb = new GUIStyle { name = "horizontalsliderthumb" };
        public GUIStyle verticalSlider = new GUIStyle { name = "verticalslider" };
        public GUIStyle verticalSliderThumb = new GUIStyle { name = "verticalsliderthumb" };
        public GUIStyle scrollView = new GUIStyle { name = "scrollview" };
        public GUIStyle[] customStyles = new GUIStyle[0];

        /// <summary>The style of that name: the built-in ones by field name, then the custom ones; case does not matter.</summary>
        public GUIStyle FindStyle(string styleName)
        {
            if (styleName == null) return null;
            switch (styleName.ToLowerInvariant())
            {
                case "box": return box;
                case "button": return button;
                case "label": return label;
                case "textfield": return textField;
                case "textarea": return textArea;
                case "toggle": return toggle;
                case "window": return window;
                case "horizontalslider": return horizontalSlider;
                case "horizontalsliderthumb": return horizontalSliderThumb;
                case "verticalslider": return verticalSlider;
                case "verticalsliderthumb": return verticalSliderThumb;
                case "scrollview": return scrollView;
            }
            if (customStyles == null) return null;
            return customStyles.FirstOrDefault(s => s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase));
        }

        public GUIStyle GetStyle(string styleName)
        {
            var style = FindStyle(styleName);
            if (style != null) return style;
            string when = Event.current != null ? Event.current.type.ToString() : "<called outside OnGUI>";
            Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "' " + when);
            // Each miss returns a new style named as asked, so changes made to it are lost on the
            // next lookup. Unity's GetStyle returns one shared error style instead.
            return new GUIStyle { name = styleName ?? "" };
        }

        /// <summary>The skin that GUI.skin gives when no script set one: plain styles with some padding and margins.</summary>
        internal static GUISkin CreateDefault()
        {
            var skin = new GUISkin { name = "Default" };
            void Set(GUIStyle s, RectOffset padding, RectOffset margin, TextAnchor alignment)
            {
                s.padding = padding; s.margin = margin; s.alignment = alignment; s.richText = true;
            }
            Set(skin.box, new RectOffset(4, 4, 4, 4), new RectOffset(4, 4, 4, 4), TextAnchor.UpperCenter);
            Set(skin.button, new RectOffset(6, 6, 3, 3), new RectOffset(4, 4, 4, 4), TextAnchor.MiddleCenter);
            Set(skin.label, new RectOffset(3, 3, 3, 3), new RectOffset(4, 4, 4, 4), TextAnchor.UpperLeft);
            skin.label.wordWrap = true;
            Set(skin.textField, new RectOffset(3, 3, 3, 3), new RectOffset(4, 4, 4, 4), TextAnchor.UpperLeft);
            Set(skin.textArea, new RectOffset(3, 3, 3, 3), new RectOffset(4, 4, 4, 4), TextAnchor.UpperLeft);
            skin.textArea.wordWrap = true;
            Set(skin.toggle, new RectOffset(15, 0, 3, 3), new RectOffset(4, 4, 4, 4), TextAnchor.UpperLeft);
            Set(skin.window, new RectOffset(8, 8, 20, 8), new RectOffset(0, 0, 0, 0), TextAnchor.UpperCenter);
            Set(skin.horizontalSlider, new RectOffset(0, 0, 0, 0), new RectOffset(4, 4, 4, 4), TextAnchor.MiddleLeft);
            skin.horizontalSlider.fixedHeight = 12f;
            skin.horizontalSliderThumb.fixedWidth = 10f;
            skin.horizontalSliderThumb.fixedHeight = 12f;
            Set(skin.verticalSlider, new RectOffset(0, 0, 0, 0), new RectOffset(4, 4, 4, 4), TextAnchor.UpperCenter);
            skin.verticalSlider.fixedWidth = 12f;
            skin.verticalSlider.stretchWidth = false;
            skin.verticalSlider.stretchHeight = true;
            skin.verticalSliderThumb.fixedWidth = 12f;
            skin.verticalSliderThumb.fixedHeight = 10f;
            return skin;
        }
    }
}
