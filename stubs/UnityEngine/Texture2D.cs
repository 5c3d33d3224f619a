// Stand-in of the Unity engine (UnityEngine.Texture2D): a picture held as an array of pixels, the
// bottom row first. Nothing is uploaded to a graphics device.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		// Replaced, never changed in place, so that a copy made by Instantiate keeps its own pixels.
		Color32[] mPixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			mWidth = width;
			mHeight = height;
			mPixels = new Color32[width * height];
		}

		public Color32[] GetPixels32()
		{
			return GetPixels32(0);
		}

		public Color32[] GetPixels32(int miplevel)
		{
			return (Color32[])mPixels.Clone();
		}

		public void SetPixels32(Color32[] colors, int miplevel)
		{
			if (colors == null || colors.Length != mPixels.Length)
				throw new ArgumentException("SetPixels32 needs " + mPixels.Length + " pixels");
			mPixels = (Color32[])colors.Clone();
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || x >= mWidth || y < 0 || y >= mHeight)
				return;
			Color32[] pixels = (Color32[])mPixels.Clone();
			pixels[y * mWidth + x] = color;
			mPixels = pixels;
		}

		// Would upload the pixels to the graphics device.
		public void Apply()
		{
		}

		// Reads the rectangle of the render target into the texture at destX, destY. Nothing is
		// rendered, so the pixels read are clear.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			int w = (int)source.width;
			int h = (int)source.height;
			Color32[] pixels = (Color32[])mPixels.Clone();
			for (int y = Math.Max(destY, 0); y < Math.Min(destY + h, mHeight); y++)
			{
				for (int x = Math.Max(destX, 0); x < Math.Min(destX + w, mWidth); x++)
					pixels[y * mWidth + x] = new Color32(0, 0, 0, 0);
			}
			mPixels = pixels;
		}

		// The pixels as a PNG file: 8-bit RGBA, the top row first.
		public byte[] EncodeToPNG()
		{
			byte[] raw = new byte[(mWidth * 4 + 1) * mHeight];
			int i = 0;
			for (int y = mHeight - 1; y >= 0; y--)
			{
				raw[i++] = 0;
				for (int x = 0; x < mWidth; x++)
				{
					Color32 c = mPixels[y * mWidth + x];
					raw[i++] = c.r;
					raw[i++] = c.g;
					raw[i++] = c.b;
					raw[i++] = c.a;
				}
			}
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
				z.Write(raw, 0, raw.Length);

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] header = new byte[13];
			PutInt(header, 0, mWidth);
			PutInt(header, 4, mHeight);
			header[8] = 8;
			header[9] = 6;
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", packed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] chunk = new byte[data.Length + 12];
			PutInt(chunk, 0, data.Length);
			for (int i = 0; i < 4; i++)
				chunk[4 + i] = (byte)type[i];
			data.CopyTo(chunk, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < data.Length + 8; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++)
					crc = ((crc & 1) != 0) ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			PutInt(chunk, data.Length + 8, (int)~crc);
			s.Write(chunk, 0, chunk.Length);
		}

		static void PutInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}
	}
}
