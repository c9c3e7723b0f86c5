// Stand-in for the Unity engine: textures, materials, renderers and text meshes. Nothing is drawn;
// the Player's `dump` prints what would be on screen.
using System;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored here; a Unity texture keeps them.
        /// </summary>
        public Texture2D(int width, int height) { }

        /// <summary>Nothing is decoded: true for PNG data.</summary>
        public bool LoadImage(byte[] data)
        {
            return data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
        }

        /// <summary>A blank PNG of the given size (the renderer's stand-in for captured frames).</summary>
        public static byte[] BlankPng(int w, int h)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryWriter bw = new BinaryWriter(ms);
                bw.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
                byte[] ihdr = new byte[13];
                Be(ihdr, 0, w); Be(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 0;
                Chunk(bw, "IHDR", ihdr);
                byte[] raw = new byte[(w + 1) * h];
                using (MemoryStream z = new MemoryStream())
                {
                    using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true))
                        zs.Write(raw, 0, raw.Length);
                    Chunk(bw, "IDAT", z.ToArray());
                }
                Chunk(bw, "IEND", new byte[0]);
                return ms.ToArray();
            }
        }
        static void Be(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
        static void Chunk(BinaryWriter bw, string type, byte[] data)
        {
            byte[] len = new byte[4]; Be(len, 0, data.Length); bw.Write(len);
            byte[] td = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) td[i] = (byte)type[i];
            Array.Copy(data, 0, td, 4, data.Length);
            bw.Write(td);
            uint crc = 0xffffffff;
            foreach (byte x in td)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] c = new byte[4]; Be(c, 0, (int)(crc ^ 0xffffffff)); bw.Write(c);
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        /// <summary>
        /// The shader is ignored here, unlike Unity, whose Material keeps it as its shader.
        /// </summary>
        public Material(Shader shader) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }
    public enum FontStyle { Bold }

    public class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
        public float lineSpacing = 1;
        public TextAnchor anchor;
        public TextAlignment alignment;
        public FontStyle fontStyle;
        public Color color = Color.white;
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize;
        public bool orthographic;
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }
}
