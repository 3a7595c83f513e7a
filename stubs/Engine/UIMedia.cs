// Stand-in for Unity's media and rendering types: Animator, ParticleSystem, AudioSource, AudioClip,
// Sprite, Texture/Texture2D, TextureFormat, Material, MeshRenderer and UnityEngine.Video.VideoPlayer.
// They hold state only: nothing is drawn, animated or played. An animation's events (e.g. a close
// animation calling its panel's Event_Close) are sent from the console with `send`.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
        public void SetInteger(string name, int value) { }
        public void Rebind() { }
    }

    public class ParticleSystem : Component
    {
        /// <summary>Unity's defaults for a new particle system.</summary>
        public float duration { get; } = 5f;
        public float startLifetime { get; set; } = 5f;
        public void Play() { }
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds; 0 for a blank clip (nothing is decoded).</summary>
        public float length { get; internal set; }
    }

    /// <summary>Plays for the clip's length in game time (or until Stop when looping).</summary>
    public class AudioSource : Behaviour
    {
        float startedAt = -1;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get { return startedAt >= 0 && clip != null && (loop || Time.time < startedAt + clip.length); } }
        public void Play() { startedAt = Time.time; }
        public void Stop() { startedAt = -1; }
    }

    public class Sprite : Object
    {
        internal Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture.name, rect = rect };
        }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public enum TextureFormat { RGB24 = 3 }

    /// <summary>Pixels are never kept: nothing is drawn, so the screen reads black.</summary>
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public void Compress(bool highQuality) { }

        /// <summary>A real PNG of the texture's size, every pixel black.</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            MemoryStream header = new MemoryStream();
            header.Write(BigEndian((uint)width)); header.Write(BigEndian((uint)height)); header.Write(new byte[] { 8, 2, 0, 0, 0 });
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] typed = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
            data.CopyTo(typed, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1)));
            }
            png.Write(BigEndian((uint)data.Length)); png.Write(typed); png.Write(BigEndian(~crc));
        }
        static byte[] BigEndian(uint v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        public void SetFloat(string name, float value) { }
    }

    public class MeshRenderer : Component
    {
        Material material_;
        /// <summary>As Unity's: a renderer always answers a material.</summary>
        public Material material { get { return material_ ?? (material_ = new Material()); } set { material_ = value; } }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour { }
}
