// Stand-in for Unity's renderers, materials, textures, Animator and ParticleSystem (UnityEngine), for running the game without the engine.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Material : Object
    {
        internal Material()
        {
        }

        public Color color { get; set; } = Color.white;

        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        private Material instance;

        public bool enabled { get; set; } = true;

        // This renderer's own material, made on first use.
        public Material material
        {
            // A fresh white Material, not a copy of a shared material as Unity's getter makes.
            get { return instance ?? (instance = new Material()); }
            set { instance = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    // Nothing is drawn, so the line's points have no use here.
    public class LineRenderer : Renderer
    {
        public void SetPositions(Vector3[] positions)
        {
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }

    // Pixels are blank: nothing is drawn, so reading them gives nothing to keep.
    public class Texture2D : Texture
    {
        internal readonly TextureFormat format;

        internal Texture2D()
        {
        }

        /// <summary>
        /// mipChain is ignored, while Unity's Texture2D holds mip levels when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture()
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// format, like depth in the constructor it calls, is dropped here, while Unity's
        /// RenderTexture keeps both.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth)
        {
        }

        public static RenderTexture active { get; set; }

        public bool autoGenerateMips { get; set; } = true;

        public bool useMipMap { get; set; }
    }

    public static class ImageConversion
    {
        // A valid PNG of the texture's size with blank (zero) pixels: RGB for RGB24, else RGBA.
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            var channels = tex.format == TextureFormat.RGB24 ? 3 : 4;
            var header = new byte[13];
            WriteInt(header, 0, tex.width);
            WriteInt(header, 4, tex.height);
            header[8] = 8;
            header[9] = (byte)(channels == 3 ? 2 : 6);
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                zlib.Write(new byte[(tex.width * channels + 1) * tex.height]);
            }

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            var chunk = new byte[data.Length + 12];
            WriteInt(chunk, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            data.CopyTo(chunk, 8);
            WriteInt(chunk, data.Length + 8, (int)Crc32(chunk, 4, data.Length + 4));
            png.Write(chunk);
        }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        internal static uint Crc32(byte[] bytes, int offset, int count)
        {
            var crc = 0xFFFFFFFFu;
            for (var i = offset; i < offset + count; i++)
            {
                crc ^= bytes[i];
                for (var bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }

            return ~crc;
        }
    }

    public class Animator : Behaviour
    {
        public static int StringToHash(string name)
        {
            var bytes = Encoding.UTF8.GetBytes(name);
            return (int)ImageConversion.Crc32(bytes, 0, bytes.Length);
        }

        // There is no animation to run.
        public void Play(int stateNameHash)
        {
        }
    }

    // A played system stays alive for one second of game time (its particles' life), or until Stop.
    public class ParticleSystem : Component
    {
        private const float Lifetime = 1f;
        private float aliveUntil = float.NegativeInfinity;

        public void Play()
        {
            aliveUntil = Time.time + Lifetime;
        }

        public void Stop()
        {
            aliveUntil = float.NegativeInfinity;
        }

        /// <summary>
        /// withChildren is ignored because no child systems are tracked, while in Unity it makes
        /// the check include child particle systems.
        /// </summary>
        public bool IsAlive(bool withChildren)
        {
            return Time.time < aliveUntil;
        }
    }
}
