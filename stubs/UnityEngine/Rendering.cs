// Stand-in for Unity's cameras, renderers, materials, textures, animator and gizmos: just the members that
// the game's scripts, the example and the tests use. Nothing is drawn; a render target only keeps one colour.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // What the screen shows: the background colour of the last camera that rendered to it.
        internal static Color screenColor = Color.black;
        internal static void ResetState() => screenColor = Color.black;

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f; // vertical, degrees
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main => StandIn.FindAll<Camera>()
            .FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"));

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Half the view height at the point's depth (fixed for an orthographic camera).
            float half = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var local = new Vector3((position.x / Screen.width - 0.5f) * 2f * half * aspect,
                (position.y / Screen.height - 0.5f) * 2f * half, position.z);
            return transform.position + transform.rotation * local;
        }

        public void Render()
        {
            if (targetTexture != null) targetTexture.fill = backgroundColor;
            else screenColor = backgroundColor;
            gameObject.Send("OnPreCull");
            gameObject.Send("OnPostRender");
        }

        // Called by the frame loop once a frame.
        internal static void RenderAll()
        {
            foreach (var c in StandIn.FindAll<Camera>().ToList())
                if (c != null && c.enabled && c.gameObject.activeInHierarchy) c.Render();
        }
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public float startWidth { get; set; }
        public float endWidth { get; set; }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color GetColor(string name) => colors.GetValueOrDefault(name);
        public void SetColor(string name, Color value) => colors[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class Sprite : Object { }

    public class Texture : Object
    {
        protected Texture(int width, int height) { this.width = width; this.height = height; }
        public int width { get; }
        public int height { get; }
    }

    public enum TextureFormat { ARGB32, RGB24 }

    public class Texture2D : Texture
    {
        readonly TextureFormat format;
        readonly Color[] pixels; // row-major, bottom row first

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height)
        {
            format = textureFormat;
            pixels = new Color[width * height];
            Array.Fill(pixels, Fit(Color.clear));
        }

        // An RGB24 texture has no alpha channel: it reads back opaque.
        Color Fit(Color c) => format == TextureFormat.RGB24 ? new Color(c.r, c.g, c.b, 1f) : c;
        bool Inside(int x, int y) => x >= 0 && y >= 0 && x < width && y < height;

        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors)
        {
            if (colors.Length < pixels.Length) throw new ArgumentException("SetPixels: the array is smaller than the texture");
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Fit(colors[i]);
        }
        public Color GetPixel(int x, int y) => Inside(x, y) ? pixels[y * width + x] : Color.clear;
        public void SetPixel(int x, int y, Color color)
        {
            if (Inside(x, y)) pixels[y * width + x] = Fit(color);
        }

        // Copies from RenderTexture.active, or from the screen when none is active; both hold one colour.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var rt = RenderTexture.active;
            Color c = rt != null ? rt.fill : Camera.screenColor;
            int sw = rt != null ? rt.width : Screen.width, sh = rt != null ? rt.height : Screen.height;
            int x0 = (int)source.x, y0 = (int)source.y;
            for (int y = Math.Max(y0, 0); y < Math.Min(y0 + (int)source.height, sh); y++)
                for (int x = Math.Max(x0, 0); x < Math.Min(x0 + (int)source.width, sw); x++)
                    SetPixel(destX + x - x0, destY + y - y0, c);
        }

        public void Apply() { } // the pixels already live on the CPU side

        // 8-bit RGBA PNG, rows top to bottom, no filtering.
        public byte[] EncodeToPNG()
        {
            var raw = new byte[(width * 4 + 1) * height];
            for (int y = height - 1, o = 0; y >= 0; y--)
            {
                raw[o++] = 0;
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw[o++] = c.r; raw[o++] = c.g; raw[o++] = c.b; raw[o++] = c.a;
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest)) zs.Write(raw);
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8; header[9] = 6; // bit depth, colour type RGBA
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[data.Length + 12];
            BinaryPrimitives.WriteInt32BigEndian(b, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            BinaryPrimitives.WriteUInt32BigEndian(b.AsSpan(b.Length - 4), Crc(b.AsSpan(4, data.Length + 4)));
            s.Write(b);
        }

        static readonly uint[] crcTable = Enumerable.Range(0, 256).Select(n =>
        {
            uint c = (uint)n;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
            return c;
        }).ToArray();

        static uint Crc(ReadOnlySpan<byte> data)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte d in data) crc = crcTable[(crc ^ d) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }

    public class RenderTexture : Texture
    {
        internal Color fill; // the background colour of the last camera that rendered into it
        public RenderTexture(int width, int height, int depth) : base(width, height) { }
        public static RenderTexture active { get; set; }
        internal static void ResetState() => active = null;
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, int> ints;
        public void SetInteger(string name, int value) => (ints ??= new Dictionary<string, int>())[name] = value;
        // The stand-in has no clips, so every state is zero seconds long.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => default;
    }

    public struct AnimatorStateInfo
    {
        public float length { get; }
    }

    public class Cloth : Component
    {
        public bool enabled { get; set; } = true;
    }

    public static class GeometryUtility
    {
        // Order left, right, bottom, top, near, far; normals point into the frustum.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Quaternion q = camera.transform.rotation;
            Vector3 p = camera.transform.position, f = q * Vector3.forward, u = q * Vector3.up, r = q * Vector3.right;
            // Perspective: the side planes pass through the eye, tilted by the half angles.
            // Orthographic: they are parallel to the view direction, half a view away from it.
            float tv = camera.orthographic ? 0f : Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad), th = tv * camera.aspect;
            float ov = camera.orthographic ? camera.orthographicSize : 0f, oh = ov * camera.aspect;
            return new[]
            {
                new Plane(r + f * th, p - r * oh), new Plane(f * th - r, p + r * oh),
                new Plane(u + f * tv, p - u * ov), new Plane(f * tv - u, p + u * ov),
                new Plane(f, p + f * camera.nearClipPlane), new Plane(-f, p + f * camera.farClipPlane),
            };
        }
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) => StandIn.Lines.Add((from, to));
    }
}

// PerfChecker has `using UnityEngine.Rendering;` and uses nothing from it; a namespace with no type in it
// would not make that using compile, so it holds this one small type.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { }
}
