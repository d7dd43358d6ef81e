// Stand-ins for Unity's textures, sprites and Resources, read from the files under Resources/ in
// the output folder.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { RGB24, RGBA32 }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        /// <summary>
        /// Format and mipChain are ignored, unlike Unity: every texture holds 32-bit RGBA pixels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        // Takes the size from the PNG header; the pixels stay blank.
        public bool LoadImage(byte[] data)
        {
            // Unity's LoadImage also decodes JPG; here only data carrying the PNG signature loads,
            // and a JPG gives false.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return false;
            }

            width = ReadInt(data, 16);
            height = ReadInt(data, 20);
            pixels = new Color32[width * height];
            return true;
        }

        public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }

        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }

        // A real PNG: RGBA rows, unfiltered, deflated, each chunk with its CRC.
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();

            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);

                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw.Write(new[] { c.r, c.g, c.b, c.a });
                }
            }

            MemoryStream deflated = new MemoryStream();

            using (ZLibStream zlib = new ZLibStream(deflated, CompressionLevel.Optimal, true))
            {
                zlib.Write(raw.ToArray());
            }

            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", deflated.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(MemoryStream png, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            WriteInt(chunk, 0, data.Length);
            System.Text.Encoding.ASCII.GetBytes(type).CopyTo(chunk, 4);
            data.CopyTo(chunk, 8);
            uint crc = 0xFFFFFFFF;

            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= chunk[i];

                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }

            WriteInt(chunk, data.Length + 8, (int)~crc);
            png.Write(chunk);
        }

        private static int ReadInt(byte[] data, int offset)
        {
            return data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];
        }

        private static void WriteInt(byte[] data, int offset, int value)
        {
            for (int i = 0; i < 4; i++)
            {
                data[offset + i] = (byte)(value >> (24 - 8 * i));
            }
        }
    }

    public class Sprite : Object { }

    public static class Resources
    {
        // Null when there is no such file, as in Unity.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object asset = null;

            // Only .wav clips, .png textures and sprites and .prefab name lists are found; other
            // types and file formats, which Unity loads, give null here.
            if (typeof(T) == typeof(AudioClip) && File.Exists(file + ".wav"))
            {
                asset = AudioClip.FromWav(File.ReadAllBytes(file + ".wav"));
            }
            else if (typeof(T) == typeof(Texture2D) && File.Exists(file + ".png"))
            {
                Texture2D texture = new Texture2D(1, 1);
                texture.LoadImage(File.ReadAllBytes(file + ".png"));
                asset = texture;
            }
            else if (typeof(T) == typeof(Sprite) && File.Exists(file + ".png"))
            {
                // Unlike Unity, the sprite carries no texture, rect or size.
                asset = new Sprite();
            }
            else if (typeof(T) == typeof(GameObject) && File.Exists(file + ".prefab"))
            {
                // A placeholder prefab names its empty child objects, one a line.
                GameObject prefab = new GameObject();

                foreach (string child in File.ReadAllLines(file + ".prefab"))
                {
                    new GameObject(child).transform.parent = prefab.transform;
                }

                prefab.MakeAsset();
                asset = prefab;
            }

            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
            }

            return (T)asset;
        }

        // Nothing is cached here: assets that no script holds are freed by the garbage collector.
        public static void UnloadUnusedAssets() { }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            // Unlike JsonUtility, System.Text.Json here also fills public properties and needs no
            // Serializable attribute on nested types.
            return System.Text.Json.JsonSerializer.Deserialize<T>(json, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
        }
    }
}
