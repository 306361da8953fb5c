// Stand-in for Unity's Texture, Texture2D and RenderTexture (the engine is not available here): textures
// keep their size and pixels (with a mip chain), PNG is decoded for real, render targets are blank.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, DefaultHDR = 9 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture : Object
    {
        internal int w, h;

        public virtual int width { get { return w; } }
        public virtual int height { get { return h; } }
        /// <summary>How GetPixel and GetPixelBilinear treat coordinates outside the texture.</summary>
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
    }

    public class Texture2D : Texture
    {
        Color[][] levels;
        TextureFormat textureFormat;
        bool hasMips;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Allocate(width, height, format, mipmap); }

        public TextureFormat format { get { return textureFormat; } }

        void Allocate(int width, int height, TextureFormat format, bool mipmap)
        {
            w = Math.Max(0, width);
            h = Math.Max(0, height);
            textureFormat = format;
            hasMips = mipmap;
            int count = 1;
            if (mipmap) for (int s = Math.Max(w, h); s > 1; s >>= 1) count++;
            levels = new Color[count][];
            for (int i = 0; i < count; i++) levels[i] = Blank(LevelWidth(i) * LevelHeight(i));
        }

        Color[] Blank(int n)
        {
            var a = new Color[n];
            var c = Stored(Color.clear);
            for (int i = 0; i < n; i++) a[i] = c;
            return a;
        }

        int LevelWidth(int level) { return Math.Max(1, w >> level); }
        int LevelHeight(int level) { return Math.Max(1, h >> level); }

        static byte Byte(float f) { return (byte)Mathf.Round(Mathf.Clamp01(f) * 255f); }

        /// <summary>A colour as this format keeps it: 8 bits a channel, alpha 1 without an alpha channel, white without colour channels.</summary>
        Color Stored(Color c)
        {
            // Unity keeps each format at its own precision: RGB565 holds 5/6/5 bits, ARGB4444 and
            // RGBA4444 hold 4 bits a channel, and DXT1 and DXT5 are block-compressed. It also
            // refuses SetPixel on the compressed formats. This stub rounds every format to 8 bits
            // a channel and accepts writes to all of them, so values read back here can differ
            // from a device.
            switch (textureFormat)
            {
                case TextureFormat.RGB24:
                case TextureFormat.RGB565:
                case TextureFormat.DXT1:
                    return new Color(Byte(c.r) / 255f, Byte(c.g) / 255f, Byte(c.b) / 255f, 1f);
                case TextureFormat.Alpha8:
                    return new Color(1f, 1f, 1f, Byte(c.a) / 255f);
                default:
                    return (Color32)c;
            }
        }

        int Wrap(int v, int size)
        {
            if (wrapMode == TextureWrapMode.Clamp) return Mathf.Clamp(v, 0, size - 1);
            v %= size;
            return v < 0 ? v + size : v;
        }

        public Color GetPixel(int x, int y)
        {
            if (w == 0 || h == 0) return Color.clear;
            return levels[0][Wrap(y, h) * w + Wrap(x, w)];
        }

        public Color GetPixelBilinear(float u, float v)
        {
            if (w == 0 || h == 0) return Color.clear;
            float x = u * w - 0.5f, y = v * h - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            var bottom = Color.LerpUnclamped(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
            var top = Color.LerpUnclamped(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Color.LerpUnclamped(bottom, top, fy);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= w || y >= h) return;
            levels[0][y * w + x] = Stored(color);
        }

        public Color[] GetPixels(int miplevel) { return (Color[])Level(miplevel).Clone(); }

        public void SetPixels(Color[] colors, int miplevel)
        {
            var dst = Level(miplevel);
            if (colors == null || colors.Length < dst.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < dst.Length; i++) dst[i] = Stored(colors[i]);
        }

        public Color32[] GetPixels32(int miplevel)
        {
            var src = Level(miplevel);
            var result = new Color32[src.Length];
            for (int i = 0; i < src.Length; i++) result[i] = src[i];
            return result;
        }

        public void SetPixels32(Color32[] colors, int miplevel)
        {
            var converted = new Color[colors.Length];
            for (int i = 0; i < colors.Length; i++) converted[i] = colors[i];
            SetPixels(converted, miplevel);
        }

        Color[] Level(int miplevel)
        {
            if (miplevel < 0 || miplevel >= levels.Length) throw new ArgumentException("Invalid mip level " + miplevel);
            return levels[miplevel];
        }

        public void Apply() { Apply(true); }

        /// <summary>Rebuilds the mip chain from level 0 by 2x2 averaging when asked.</summary>
        public void Apply(bool updateMipmaps)
        {
            // Apply(false) does nothing in this stub, while Unity still uploads level 0 to the
            // GPU. With true, only the mip levels kept here are rebuilt; nothing is uploaded.
            if (!updateMipmaps) return;
            for (int level = 1; level < levels.Length; level++)
            {
                int pw = LevelWidth(level - 1), ph = LevelHeight(level - 1), lw = LevelWidth(level), lh = LevelHeight(level);
                var src = levels[level - 1];
                var dst = levels[level];
                for (int y = 0; y < lh; y++)
                    for (int x = 0; x < lw; x++)
                    {
                        int x0 = Math.Min(x * 2, pw - 1), x1 = Math.Min(x * 2 + 1, pw - 1);
                        int y0 = Math.Min(y * 2, ph - 1), y1 = Math.Min(y * 2 + 1, ph - 1);
                        var sum = src[y0 * pw + x0] + src[y0 * pw + x1] + src[y1 * pw + x0] + src[y1 * pw + x1];
                        dst[y * lw + x] = Stored(sum / 4f);
                    }
            }
        }

        /// <summary>Reallocates, as Unity 4 does: the pixels after it are undefined, here blank.</summary>
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            Allocate(width, height, format, hasMipMap);
            return true;
        }

        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

        /// <summary>Copies from RenderTexture.active (or the screen when it is null): what a stand-in target holds, else its clear colour.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            // The recalculateMipMaps flag is ignored: only level 0 is written, and the mip levels
            // keep their old pixels until Apply(true). Unity recalculates the mipmaps after the
            // copy when the flag is true. Unity also copies what was actually rendered, while here
            // the source is only the pixels a target holds or its clear colour.
            var target = RenderTexture.active;
            int sx = Mathf.FloorToInt(source.x), sy = Mathf.FloorToInt(source.y);
            int sw = Mathf.FloorToInt(source.width), sh = Mathf.FloorToInt(source.height);
            for (int row = 0; row < sh; row++)
                for (int col = 0; col < sw; col++)
                {
                    int dx = destX + col, dy = destY + row;
                    if (dx < 0 || dy < 0 || dx >= w || dy >= h) continue;
                    var c = target != null ? target.ReadPixel(sx + col, sy + row) : RenderTexture.screenColor;
                    levels[0][dy * w + dx] = Stored(c);
                }
        }

        /// <summary>
        /// Decodes a PNG (8/16-bit greyscale, RGB, RGBA, grey+alpha, 1-8 bit palette, interlaced or not) and
        /// takes its size; a PNG texture becomes ARGB32. Anything else (JPEG included) cannot be decoded here:
        /// the texture becomes 8x8 blank and false is returned.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            Color32[] pixels;
            int width, height;
            try { pixels = Png.Decode(data, out width, out height); }
            catch (Exception) { pixels = null; width = height = 0; }
            if (pixels == null)
            {
                // Unity replaces a texture it cannot decode with a small red question-mark image.
                // This stub leaves it 8x8 blank, with the old format and mip setting kept.
                Allocate(8, 8, textureFormat, hasMips);
                return false;
            }
            Allocate(width, height, TextureFormat.ARGB32, hasMips);
            SetPixels32(pixels, 0);
            Apply(true);
            return true;
        }

        internal override Object CloneObject()
        {
            var copy = (Texture2D)ShallowCopy();
            copy.levels = new Color[levels.Length][];
            for (int i = 0; i < levels.Length; i++) copy.levels[i] = (Color[])levels[i].Clone();
            return copy;
        }

        /// <summary>A PNG reader: chunks, zlib inflate, the five row filters and Adam7; rows come out bottom-up.</summary>
        static class Png
        {
            static readonly byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

            static int Int(byte[] d, int at) { return (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3]; }

            internal static Color32[] Decode(byte[] data, out int width, out int height)
            {
                width = height = 0;
                if (data == null || data.Length < 8) return null;
                for (int i = 0; i < 8; i++) if (data[i] != signature[i]) return null;
                int bitDepth = 0, colorType = 0, interlace = 0;
                byte[] palette = null, trns = null;
                var idat = new MemoryStream();
                for (int at = 8; at + 8 <= data.Length;)
                {
                    int length = Int(data, at);
                    string type = System.Text.Encoding.ASCII.GetString(data, at + 4, 4);
                    int body = at + 8;
                    if (type == "IHDR")
                    {
                        width = Int(data, body); height = Int(data, body + 4);
                        bitDepth = data[body + 8]; colorType = data[body + 9]; interlace = data[body + 12];
                    }
                    else if (type == "PLTE") palette = data.AsSpan(body, length).ToArray();
                    else if (type == "tRNS") trns = data.AsSpan(body, length).ToArray();
                    else if (type == "IDAT") idat.Write(data, body, length);
                    else if (type == "IEND") break;
                    at = body + length + 4;
                }
                if (width <= 0 || height <= 0) return null;
                byte[] raw;
                using (var z = new ZLibStream(new MemoryStream(idat.ToArray()), CompressionMode.Decompress))
                using (var output = new MemoryStream())
                {
                    z.CopyTo(output);
                    raw = output.ToArray();
                }
                int channels = colorType switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
                if (channels == 0) return null;
                int bitsPerPixel = channels * bitDepth;
                var result = new Color32[width * height];
                int pos = 0;
                var passes = interlace == 1
                    ? new[] { (0, 0, 8, 8), (4, 0, 8, 8), (0, 4, 4, 8), (2, 0, 4, 4), (0, 2, 2, 4), (1, 0, 2, 2), (0, 1, 1, 2) }
                    : new[] { (0, 0, 1, 1) };
                foreach (var (x0, y0, dx, dy) in passes)
                {
                    int pw = (width - x0 + dx - 1) / dx, ph = (height - y0 + dy - 1) / dy;
                    if (pw <= 0 || ph <= 0) continue;
                    int stride = (pw * bitsPerPixel + 7) / 8, bpp = Math.Max(1, bitsPerPixel / 8);
                    var prev = new byte[stride];
                    var line = new byte[stride];
                    for (int row = 0; row < ph; row++)
                    {
                        int filter = raw[pos++];
                        Array.Copy(raw, pos, line, 0, stride);
                        pos += stride;
                        Unfilter(filter, line, prev, bpp);
                        for (int col = 0; col < pw; col++)
                        {
                            int x = x0 + col * dx, y = y0 + row * dy;
                            result[(height - 1 - y) * width + x] = Pixel(line, col, bitDepth, colorType, channels, palette, trns);
                        }
                        (prev, line) = (line, prev);
                    }
                }
                return result;
            }

            static void Unfilter(int filter, byte[] line, byte[] prev, int bpp)
            {
                for (int i = 0; i < line.Length; i++)
                {
                    int a = i >= bpp ? line[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                    int add = filter switch
                    {
                        1 => a,
                        2 => b,
                        3 => (a + b) / 2,
                        4 => Paeth(a, b, c),
                        _ => 0
                    };
                    line[i] = (byte)(line[i] + add);
                }
            }

            static int Paeth(int a, int b, int c)
            {
                int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
            }

            /// <summary>Sample n of a row, scaled to 8 bits (16-bit samples keep their high byte).</summary>
            static int Sample(byte[] line, int n, int bitDepth)
            {
                if (bitDepth == 8) return line[n];
                if (bitDepth == 16) return line[n * 2];
                int bit = n * bitDepth, value = (line[bit / 8] >> (8 - bitDepth - bit % 8)) & ((1 << bitDepth) - 1);
                return value;
            }

            static Color32 Pixel(byte[] line, int col, int bitDepth, int colorType, int channels, byte[] palette, byte[] trns)
            {
                int first = col * channels;
                if (colorType == 3)
                {
                    int index = Sample(line, first, bitDepth);
                    byte alpha = trns != null && index < trns.Length ? trns[index] : (byte)255;
                    if (palette == null || index * 3 + 2 >= palette.Length) return new Color32(0, 0, 0, alpha);
                    return new Color32(palette[index * 3], palette[index * 3 + 1], palette[index * 3 + 2], alpha);
                }
                int scale = bitDepth < 8 ? 255 / ((1 << bitDepth) - 1) : 1;
                if (colorType == 0 || colorType == 4)
                {
                    int raw = Sample(line, first, bitDepth);
                    byte grey = (byte)(raw * scale);
                    byte alpha = colorType == 4 ? (byte)Sample(line, first + 1, bitDepth) : (byte)255;
                    if (colorType == 0 && trns != null && trns.Length >= 2)
                    {
                        int key = (trns[0] << 8) | trns[1];
                        if (bitDepth == 16 ? key == ((line[first * 2] << 8) | line[first * 2 + 1]) : key == raw) alpha = 0;
                    }
                    return new Color32(grey, grey, grey, alpha);
                }
                byte r = (byte)Sample(line, first, bitDepth), g = (byte)Sample(line, first + 1, bitDepth), b = (byte)Sample(line, first + 2, bitDepth);
                byte a = colorType == 6 ? (byte)Sample(line, first + 3, bitDepth) : (byte)255;
                if (colorType == 2 && trns != null && trns.Length >= 6 && bitDepth == 8 && trns[1] == r && trns[3] == g && trns[5] == b) a = 0;
                return new Color32(r, g, b, a);
            }
        }
    }

    public class RenderTexture : Texture
    {
        static RenderTexture activeTarget;
        internal static Color screenColor = Color.clear;

        public int depth;
        public RenderTextureFormat format;
        public int antiAliasing = 1;
        internal Color clearColor = Color.clear;
        internal Color[] pixels;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            w = width;
            h = height;
            this.depth = depth;
            this.format = format;
        }

        /// <summary>The target that ReadPixels reads; null is the screen.</summary>
        public static RenderTexture active
        {
            get { return activeTarget; }
            set { activeTarget = value; }
        }

        /// <summary>
        /// Create only reports success and allocates nothing, whereas Unity creates the target on
        /// the GPU. Release drops any held pixels, so later reads fall back to the clear colour.
        /// </summary>
        public bool Create() { return true; }
        public void Release() { pixels = null; }

        /// <summary>A render target that was drawn to by a clearing camera holds its clear colour everywhere.</summary>
        internal void Clear(Color color)
        {
            pixels = null;
            clearColor = color;
        }

        internal Color ReadPixel(int x, int y)
        {
            if (pixels == null || x < 0 || y < 0 || x >= w || y >= h) return clearColor;
            return pixels[y * w + x];
        }

        internal static void Reset()
        {
            activeTarget = null;
            screenColor = Color.clear;
        }
    }
}
