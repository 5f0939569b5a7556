// Stand-in for the Unity engine's built-in components and assets: colliders, Rigidbody, renderers,
// sprites, materials, textures, cameras, audio, Gizmos and the immediate-mode GUILayout. There is no
// renderer or sound device: they keep their values and log what they would play.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] internal bool enabledField = true;
        public bool enabled { get { return enabledField; } set { enabledField = value; } }
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        // The world box: no rotation, scaled by the object's own localScale.
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.localScale;
                return new Bounds(transform.position + center, new Vector3(size.x * s.x, size.y * s.y, size.z * s.z));
            }
        }
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }
    public class Rigidbody : Component { }

    public class Texture : Object { public int width, height; }

    public enum TextureFormat { RGB24, ARGB32 }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }
        /// <summary>
        /// The format and mipmap arguments are ignored: every texture keeps RGBA colours, and
        /// EncodeToPNG always writes 8-bit RGBA, whereas Unity's encoding follows the texture's
        /// format, so an RGB24 texture gets no alpha channel.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height;
            pixels = new Color[width * height];
        }

        // Copies the pixels of RenderTexture.active; nothing renders here, so they are blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    if (x + destX < width && y + destY < height) pixels[(y + destY) * width + x + destX] = rt != null ? rt.background : new Color(0, 0, 0);
        }

        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    raw.WriteByte(Channel(c.r)); raw.WriteByte(Channel(c.g)); raw.WriteByte(Channel(c.b)); raw.WriteByte(Channel(c.a));
                }
            }
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)width); BigEndian(header, 4, (uint)height);
            header[8] = 8; header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte Channel(float v) { return (byte)Math.Round(Mathf.Clamp01(v) * 255f); }
        static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4]; BigEndian(len, 0, (uint)data.Length);
            s.Write(len);
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] sum = new byte[4]; BigEndian(sum, 0, ~crc);
            s.Write(sum);
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        internal Color background = new Color(0, 0, 0, 1);
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Vector2 size = new Vector2(1, 1);
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public void SetFloat(string name, float value) { properties[name] = value; }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public float GetFloat(string name) { object v; return properties.TryGetValue(name, out v) ? (float)v : 0f; }
        public Texture GetTexture(string name) { object v; return properties.TryGetValue(name, out v) ? (Texture)v : null; }
    }

    public class Renderer : Component
    {
        [SerializeField] internal bool enabledField = true;
        public bool enabled { get { return enabledField; } set { enabledField = value; } }
        Material m_Material;
        // Each renderer gets its own copy of the material on first use, as in Unity.
        public Material material
        {
            // The first read makes a fresh default Material, white with no properties, rather than
            // a copy of a shared material as Unity does; assigning material replaces it outright.
            get { if (m_Material == null) m_Material = new Material(); return m_Material; }
            set { m_Material = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Bounds bounds
        {
            get
            {
                // The box is centred on the position and ignores rotation, pivot and parent scale,
                // and the sprite's size is taken as its world size, whereas Unity's bounds follow
                // the sprite's pivot and the full transform.
                Vector2 s = sprite != null ? sprite.size : Vector2.zero;
                return new Bounds(transform.position, new Vector3(s.x * transform.localScale.x, s.y * transform.localScale.y, 0));
            }
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The size is fixed at 480 by 800 unless it is set, whereas Unity reports the camera's
        /// actual viewport in pixels.
        /// </summary>
        public int pixelWidth = 480, pixelHeight = 800;
        public RenderTexture targetTexture;
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
        /// <summary>
        /// The body is empty, so targetTexture is never drawn into and keeps its background colour.
        /// </summary>
        public void Render() { }
    }

    public class AudioClip : Object { }
    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        public void PlayOneShot(AudioClip clip) { Debug.Log("Sound: " + (clip != null ? clip.name : "none")); }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class GUILayout
    {
        static HashSet<string> pressed = new HashSet<string>();
        static HashSet<string> pressing = new HashSet<string>();
        static List<string> drawing = new List<string>();

        /// <summary>What the OnGUI calls of the last frame showed.</summary>
        public static List<string> Shown { get; private set; } = new List<string>();

        /// <summary>The player presses the button with this label: true in the next frame.</summary>
        public static void Press(string label) { pressed.Add(label); }

        public static bool Button(string text) { drawing.Add("[" + text + "]"); return pressing.Contains(text); }
        /// <summary>
        /// The text comes back unchanged, since nothing can type into it here, unlike Unity's text
        /// area, which returns the edited text.
        /// </summary>
        public static string TextArea(string text) { drawing.Add(text); return text; }
        public static void Label(string text) { drawing.Add(text); }

        internal static void Reset() { pressed.Clear(); pressing.Clear(); drawing.Clear(); Shown = new List<string>(); }
        internal static void BeginFrame() { pressing = pressed; pressed = new HashSet<string>(); drawing = new List<string>(); }
        internal static void EndFrame() { Shown = drawing; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = string.Empty; }
    public class Image : Behaviour { public float fillAmount = 1f; }
}
