// Stand-in for the Unity engine (a host these machines lack): Resources, textures (PNG reading), sprites, materials and small components.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>Loads from Engine.ResourcesPath: "name.prefab" (see PrefabLoader) or "name.png"/".jpg" for textures and sprites.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new();
        public static Object Load(string path) => Load<Object>(path);
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(Engine.ResourcesPath, path);
            if (typeof(T).IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
                return (T)Cached(path, () => PrefabLoader.Parse(File.ReadAllText(file + ".prefab"), path));
            var img = new[] { ".png", ".jpg", ".jpeg" }.Select(e => file + e).FirstOrDefault(File.Exists);
            if (img == null) return null;
            var tex = (Texture2D)Cached(path + "|tex", () => { var t = new Texture2D(2, 2) { name = Path.GetFileName(path) }; t.LoadImage(File.ReadAllBytes(img)); return t; });
            if (typeof(T).IsAssignableFrom(typeof(Texture2D))) return (T)(Object)tex;
            if (typeof(T) == typeof(Sprite))
                return (T)Cached(path + "|sprite", () => { var s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)); s.name = tex.name; return s; });
            return null;
        }
        static Object Cached(string key, Func<Object> make) => cache.TryGetValue(key, out var o) && Object.Alive(o) ? o : cache[key] = make();
        /// <summary>
        /// Returns an operation that is already done and unloads nothing, so cached textures and
        /// sprites stay alive; Unity frees assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public class Texture : Object { public virtual int width => 0; public virtual int height => 0; }

    /// <summary>Pixels row by row from the bottom, as in Unity.</summary>
    public sealed class Texture2D : Texture
    {
        int w, h;
        Color32[] px;
        public Texture2D(int width, int height) { w = width; h = height; px = new Color32[w * h]; }
        public override int width => w;
        public override int height => h;
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        /// <summary>
        /// Out-of-range coordinates are always clamped here, whatever wrapMode says; Unity clamps
        /// or repeats them according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => px[Math.Clamp(y, 0, h - 1) * w + Math.Clamp(x, 0, w - 1)];
        public Color[] GetPixels() => px.Select(c => (Color)c).ToArray();
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) px[y * w + x] = c; }
        public void SetPixels(Color[] colors) { for (int i = 0; i < px.Length; i++) px[i] = colors[i]; }
        /// <summary>
        /// Does nothing, since pixels are read straight from the array; in Unity, Apply uploads the
        /// changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>Reads a PNG (8-bit grey, grey+alpha, RGB, RGBA, palette; not interlaced). A JPEG gives its size, grey pixels.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8) return LoadJpegSize(data);
            if (data.Length < 8 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            int pos = 8, iw = 0, ih = 0, depth = 0, ct = 0, interlace = 0;
            byte[] pal = null, trns = null;
            var idat = new MemoryStream();
            while (pos + 8 <= data.Length)
            {
                int len = BE(data, pos), s = pos + 8;
                string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                if (type == "IHDR") { iw = BE(data, s); ih = BE(data, s + 4); depth = data[s + 8]; ct = data[s + 9]; interlace = data[s + 12]; }
                else if (type == "PLTE") pal = data[s..(s + len)];
                else if (type == "tRNS") trns = data[s..(s + len)];
                else if (type == "IDAT") idat.Write(data, s, len);
                else if (type == "IEND") break;
                pos = s + len + 4;
            }
            int ch = ct switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
            if (depth != 8 || interlace != 0 || ch == 0 || (ct == 3 && pal == null)) return false;
            var raw = new MemoryStream();
            idat.Position = 0;
            using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
            var b = raw.ToArray();
            int stride = iw * ch;
            var prev = new byte[stride];
            var cur = new byte[stride];
            var pixels = new Color32[iw * ih];
            for (int y = 0; y < ih; y++)
            {
                int f = b[y * (stride + 1)];
                Array.Copy(b, y * (stride + 1) + 1, cur, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= ch ? cur[i - ch] : 0, up = prev[i], c = i >= ch ? prev[i - ch] : 0;
                    int p = a + up - c, pa = Math.Abs(p - a), pb = Math.Abs(p - up), pc = Math.Abs(p - c);
                    int paeth = pa <= pb && pa <= pc ? a : pb <= pc ? up : c;
                    cur[i] = (byte)(cur[i] + f switch { 1 => a, 2 => up, 3 => (a + up) / 2, 4 => paeth, _ => 0 });
                }
                for (int x = 0; x < iw; x++)
                {
                    int o = x * ch, k = cur[o];
                    pixels[(ih - 1 - y) * iw + x] = ct switch
                    {
                        0 => new Color32(cur[o], cur[o], cur[o], 255),
                        2 => new Color32(cur[o], cur[o + 1], cur[o + 2], 255),
                        3 => new Color32(pal[k * 3], pal[k * 3 + 1], pal[k * 3 + 2], trns != null && k < trns.Length ? trns[k] : (byte)255),
                        4 => new Color32(cur[o], cur[o], cur[o], cur[o + 1]),
                        _ => new Color32(cur[o], cur[o + 1], cur[o + 2], cur[o + 3]),
                    };
                }
                (prev, cur) = (cur, prev);
            }
            (w, h, px) = (iw, ih, pixels);
            return true;
        }
        bool LoadJpegSize(byte[] d)
        {
            for (int p = 2; p + 9 < d.Length && d[p] == 0xFF; p += 2 + (d[p + 2] << 8 | d[p + 3]))
            {
                int m = d[p + 1];
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    h = d[p + 5] << 8 | d[p + 6];
                    w = d[p + 7] << 8 | d[p + 8];
                    px = Enumerable.Repeat(new Color32(128, 128, 128, 255), w * h).ToArray();
                    return true;
                }
            }
            return false;
        }
        static int BE(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>In pixels from the rect's bottom-left corner, as in Unity.</summary>
        public Vector2 pivot { get; private set; }
        /// <summary>
        /// pixelsPerUnit is ignored and not kept; in Unity it sets how many texture pixels make one
        /// world unit of the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
            => new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size) };
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, object> values = new();
        public Material(Material source) { if (source is not null) { values = new(source.values); name = source.name; } }
        public void SetColor(string name, Color value) => values[name] = value;
        public void SetVector(string name, Vector4 value) => values[name] = value;
        public Color GetColor(string name) => values.TryGetValue(name, out var v) && v is Color c ? c : default;
    }

    public sealed class Font : Object { }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour { public RenderMode renderMode { get; set; } }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Animator : Behaviour { public float speed { get; set; } = 1; }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
