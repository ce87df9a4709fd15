// Stand-in for the Unity engine (UnityEngine): Texture, Texture2D (pixels kept, real PNG encoding), RenderTexture and their format enums.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine {
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }

	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7 }

	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture {
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
			this.format = format;
		}

		public TextureFormat format { get; private set; }

		Color[] Pixels { get { return pixels ??= new Color[width * height]; } }

		public void SetPixel(int x, int y, Color color) {
			// In this stub coordinates outside the texture are dropped, unlike Unity, which clamps
			// or repeats them according to the wrap mode.
			if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = color;
		}

		/// <summary>
		/// In this stub nothing is read from the active render target: the destination rectangle is
		/// set to Color.clear, unlike Unity, which copies the rendered pixels.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) {
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, Color.clear);
		}

		public byte[] EncodeToPNG() {
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true)) {
				Color[] p = Pixels;
				for (int y = height - 1; y >= 0; y--) {
					z.WriteByte(0);
					for (int x = 0; x < width; x++) {
						Color c = p[y * width + x];
						z.WriteByte(Byte(c.r));
						z.WriteByte(Byte(c.g));
						z.WriteByte(Byte(c.b));
						z.WriteByte(Byte(c.a));
					}
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, width);
			BigEndian(ihdr, 4, height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte Byte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }

		static void BigEndian(byte[] b, int o, int v) {
			b[o] = (byte)(v >> 24);
			b[o + 1] = (byte)(v >> 16);
			b[o + 2] = (byte)(v >> 8);
			b[o + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data) {
			byte[] head = new byte[8];
			BigEndian(head, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++) {
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			BigEndian(tail, 0, (int)~crc);
			s.Write(head);
			s.Write(data);
			s.Write(tail);
		}

		/// <summary>
		/// In this stub only width and height are read from the PNG header and no pixels are
		/// decoded, so every pixel of the texture stays at its default value.
		/// </summary>
		internal static Texture2D FromPng(string name, byte[] d) {
			int w = d.Length >= 24 ? d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19] : 0;
			int h = d.Length >= 24 ? d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23] : 0;
			return new Texture2D(w, h) { name = name };
		}
	}

	public class RenderTexture : Texture {
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) {
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		public static RenderTexture active { get; set; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
	}
}
