// Stand-in for Unity's Texture2D and Sprite: pixels kept in memory, a real PNG encoder.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    // Pixels are stored row by row from the bottom row up, as Unity's GetPixels returns them.
    public class Texture2D : Object
    {
        private readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("Texture size must be positive: " + width + " x " + height);
            }
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = Color.white;
            }
        }

        public int width { get; }

        public int height { get; }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 ||
                x + blockWidth > width || y + blockHeight > height)
            {
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + ", " + y + ", " +
                    blockWidth + ", " + blockHeight + ") for a " + width + " x " + height + " texture");
            }
            var block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != pixels.Length)
            {
                throw new ArgumentException("SetPixels needs " + pixels.Length + " colours for a " +
                    width + " x " + height + " texture");
            }
            Array.Copy(colors, pixels, pixels.Length);
        }

        /// <summary>
        /// Does nothing in this stub, because the pixels live only in the array above. In Unity,
        /// Apply uploads the changes made with SetPixels to the GPU, and without it they don't show
        /// when the texture is drawn.
        /// </summary>
        public void Apply()
        {
        }

        // Copies the source rectangle of the screen to (destX, destY). With no renderer the
        // screen is the main camera's background colour; the parts of the source outside the
        // screen, and of the destination outside the texture, are left alone.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Camera camera = Camera.main;
            Color screen = camera != null ? camera.backgroundColor : Color.black;
            int sx = (int)source.x;
            int sy = (int)source.y;
            int w = (int)source.width;
            int h = (int)source.height;
            for (int row = 0; row < h; row++)
            {
                int ty = destY + row;
                int screenY = sy + row;
                if (ty < 0 || ty >= height || screenY < 0 || screenY >= Screen.height)
                {
                    continue;
                }
                for (int col = 0; col < w; col++)
                {
                    int tx = destX + col;
                    int screenX = sx + col;
                    if (tx < 0 || tx >= width || screenX < 0 || screenX >= Screen.width)
                    {
                        continue;
                    }
                    pixels[ty * width + tx] = screen;
                }
            }
        }

        // RGBA, 8 bits a channel, top row first.
        public byte[] EncodeToPNG()
        {
            var raw = new byte[height * (1 + width * 4)];
            int at = 0;
            for (int row = height - 1; row >= 0; row--)
            {
                raw[at++] = 0;
                for (int col = 0; col < width; col++)
                {
                    Color c = pixels[row * width + col];
                    raw[at++] = ToByte(c.r);
                    raw[at++] = ToByte(c.g);
                    raw[at++] = ToByte(c.b);
                    raw[at++] = ToByte(c.a);
                }
            }

            byte[] compressed;
            using (var packed = new MemoryStream())
            {
                using (var zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
                {
                    zlib.Write(raw, 0, raw.Length);
                }
                compressed = packed.ToArray();
            }

            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            header[10] = 0;
            header[11] = 0;
            header[12] = 0;

            using (var png = new MemoryStream())
            {
                png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                WriteChunk(png, "IHDR", header);
                WriteChunk(png, "IDAT", compressed);
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private static byte ToByte(float channel)
        {
            return (byte)Math.Round(Mathf.Clamp01(channel) * 255f);
        }

        private static void WriteBigEndian(byte[] into, int offset, uint value)
        {
            into[offset] = (byte)(value >> 24);
            into[offset + 1] = (byte)(value >> 16);
            into[offset + 2] = (byte)(value >> 8);
            into[offset + 3] = (byte)value;
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            var typeAndData = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
            {
                typeAndData[i] = (byte)type[i];
            }
            Array.Copy(data, 0, typeAndData, 4, data.Length);

            var number = new byte[4];
            WriteBigEndian(number, 0, (uint)data.Length);
            png.Write(number, 0, 4);
            png.Write(typeAndData, 0, typeAndData.Length);
            WriteBigEndian(number, 0, Crc32(typeAndData));
            png.Write(number, 0, 4);
        }

        private static uint[] crcTable;

        private static uint Crc32(byte[] bytes)
        {
            if (crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in bytes)
            {
                crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFFu;
        }
    }

    public class Sprite : Object
    {
        internal Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Rect textureRect
        {
            get { return rect; }
        }

        /// <summary>
        /// The pivot argument is dropped in this stub, and the sprite keeps only its texture and
        /// rect. Unity keeps the pivot as the sprite's pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }
}
