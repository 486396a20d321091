// Stand-in for Unity's asset classes: Texture, Texture2D (pixels kept in memory; LoadImage reads PNG (8/16-bit) for real
// and the size of JPEG; EncodeToPNG writes a valid PNG of the pixels, blank unless set), RenderTexture, Sprite, Material,
// Shader, Mesh, BoneWeight, TextAsset and Font. Nothing reaches a GPU.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13,
		BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20, YUY2 = 21,
		PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ETC2_RGB = 45, ETC2_RGBA8 = 47,
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7, DefaultHDR = 9, RFloat = 14, R8 = 16 }
	public enum RenderTextureReadWrite { Default, Linear, sRGB }
	public enum SpriteMeshType { FullRect, Tight }
	public enum SpritePackingMode { Tight, Rectangle }

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		/// <summary>
		/// wrapModeU and wrapModeV below both read and write this one wrapMode, so setting either
		/// axis changes both; in Unity the two axes are stored separately.
		/// </summary>
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public TextureWrapMode wrapModeU { get { return wrapMode; } set { wrapMode = value; } }
		public TextureWrapMode wrapModeV { get { return wrapMode; } set { wrapMode = value; } }
		public int anisoLevel { get; set; } = 1;
		public float mipMapBias { get; set; }
		public virtual int mipmapCount { get { return 1; } }
		public Vector2 texelSize { get { return new Vector2(m_Width > 0 ? 1f / m_Width : 0f, m_Height > 0 ? 1f / m_Height : 0f); } }
		/// <summary>
		/// Always gives IntPtr.Zero here, unlike Unity, which returns the native graphics texture
		/// handle.
		/// </summary>
		public IntPtr GetNativeTexturePtr() { return IntPtr.Zero; }
	}

	public class Texture2D : Texture
	{
		Color32[] m_Pixels;
		bool m_Mip;

		/// A blank 2 x 2 texture (what a placeholder asset gets).
		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
		{
			m_Width = Math.Max(0, width); m_Height = Math.Max(0, height); format = textureFormat; m_Mip = mipChain;
		}

		public TextureFormat format { get; private set; }
		public override int mipmapCount { get { return m_Mip ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(m_Width, m_Height)), 2)) : 1; } }
		/// <summary>
		/// Always true here; in Unity a texture stops being readable after Apply with
		/// makeNoLongerReadable set, or when it is imported without read/write enabled.
		/// </summary>
		public bool isReadable { get { return true; } }
		public bool alphaIsTransparency { get; set; }

		/// <summary>
		/// Each access builds a new 4 x 4 texture, so two reads give two different objects; Unity
		/// hands out one built-in texture.
		/// </summary>
		public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); t.Fill(new Color32(255, 255, 255, 255)); return t; } }
		public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); t.Fill(new Color32(0, 0, 0, 255)); return t; } }

		Color32[] Pixels
		{
			get
			{
				int n = m_Width * m_Height;
				if (m_Pixels == null || m_Pixels.Length != n) m_Pixels = new Color32[n];
				return m_Pixels;
			}
		}
		void Fill(Color32 c) { var p = Pixels; for (int i = 0; i < p.Length; i++) p[i] = c; }

		public bool Resize(int width, int height) { m_Width = width; m_Height = height; m_Pixels = null; return true; }
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; m_Mip = hasMipMap; return Resize(width, height); }
		public bool Reinitialize(int width, int height) { return Resize(width, height); }
		/// <summary>
		/// Apply does nothing in this stub because pixels already live in memory; in Unity, Apply
		/// uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		/// <summary>
		/// Ignored here and the format stays unchanged; in Unity, Compress converts the texture to
		/// a compressed format.
		/// </summary>
		public void Compress(bool highQuality) { }

		public Color GetPixel(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0) return new Color(0f, 0f, 0f, 0f);
			x = WrapCoord(x, m_Width); y = WrapCoord(y, m_Height);
			return Pixels[y * m_Width + x];
		}
		int WrapCoord(int v, int size) { return wrapMode == TextureWrapMode.Repeat ? ((v % size) + size) % size : Math.Max(0, Math.Min(size - 1, v)); }
		public Color GetPixelBilinear(float u, float v)
		{
			if (m_Width == 0 || m_Height == 0) return new Color(0f, 0f, 0f, 0f);
			float x = u * m_Width - 0.5f, y = v * m_Height - 0.5f;
			int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
			float fx = x - x0, fy = y - y0;
			Color a = Color.LerpUnclamped(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
			Color b = Color.LerpUnclamped(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
			return Color.LerpUnclamped(a, b, fy);
		}
		/// <summary>
		/// Coordinates outside the texture are dropped here, whereas Unity clamps or repeats them
		/// according to the wrap mode before writing.
		/// </summary>
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			Pixels[y * m_Width + x] = color;
		}
		public Color[] GetPixels() { return GetPixels(0, 0, m_Width, m_Height); }
		/// <summary>
		/// The mip level is ignored and level 0 is returned; Unity returns the pixels of the
		/// requested mip level.
		/// </summary>
		public Color[] GetPixels(int miplevel) { return GetPixels(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
			return r;
		}
		public Color32[] GetPixels32() { return (Color32[])Pixels.Clone(); }
		public Color32[] GetPixels32(int miplevel) { return GetPixels32(); }
		public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }
		public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}
		public void SetPixels32(Color32[] colors)
		{
			var p = Pixels;
			Array.Copy(colors, p, Math.Min(colors.Length, p.Length));
		}
		public void SetPixels32(Color32[] colors, int miplevel) { SetPixels32(colors); }

		/// Copies from the screen (or the active RenderTexture). Nothing is drawn here, so the pixels read are opaque black.
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			int w = (int)source.width, h = (int)source.height;
			var black = new Color32(0, 0, 0, 255);
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(destX + i, destY + j, black);
		}

		/// <summary>
		/// Always four bytes per pixel in r, g, b, a order, whatever the format; Unity returns the
		/// bytes in the texture's own format, such as 3 per pixel for RGB24.
		/// </summary>
		public byte[] GetRawTextureData()
		{
			var p = Pixels;
			var b = new byte[p.Length * 4];
			for (int i = 0; i < p.Length; i++) { b[i * 4] = p[i].r; b[i * 4 + 1] = p[i].g; b[i * 4 + 2] = p[i].b; b[i * 4 + 3] = p[i].a; }
			return b;
		}
		public void LoadRawTextureData(byte[] data)
		{
			var p = Pixels;
			for (int i = 0; i < p.Length && i * 4 + 3 < data.Length; i++) p[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
		}

		/// Loads a PNG or JPEG: the texture takes the image's size (and, for PNG, its pixels). False if the data is no image.
		public bool LoadImage(byte[] data) { return LoadImage(data, false); }
		/// <summary>
		/// A JPEG gives only its size and blank pixels here, and any failure leaves a blank 8 x 8
		/// texture; Unity decodes JPEG pixels and on failure shows an 8 x 8 question-mark image.
		/// </summary>
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			int w, h; Color32[] px;
			if (data != null && Png.TryDecode(data, out w, out h, out px)) { m_Width = w; m_Height = h; m_Pixels = px ?? new Color32[w * h]; if (format != TextureFormat.RGB24) format = TextureFormat.RGBA32; return true; }
			if (data != null && Png.TryJpegSize(data, out w, out h)) { m_Width = w; m_Height = h; m_Pixels = null; format = TextureFormat.RGB24; return true; }
			m_Width = 8; m_Height = 8; m_Pixels = null;
			return false;
		}
		public byte[] EncodeToPNG() { return Png.Encode(m_Width, m_Height, Pixels, HasAlpha(format)); }
		static bool HasAlpha(TextureFormat f) { return f != TextureFormat.RGB24 && f != TextureFormat.RGB565 && f != TextureFormat.DXT1 && f != TextureFormat.ETC_RGB4 && f != TextureFormat.ETC2_RGB && f != TextureFormat.PVRTC_RGB2 && f != TextureFormat.PVRTC_RGB4; }
	}

	/// PNG writing and reading, and the size of a JPEG.
	static class Png
	{
		static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		public static byte[] Encode(int width, int height, Color32[] pixels, bool alpha)
		{
			int ch = alpha ? 4 : 3, stride = width * ch;
			var raw = new byte[(stride + 1) * height];
			for (int row = 0; row < height; row++)
			{
				int src = (height - 1 - row) * width, dst = row * (stride + 1);
				raw[dst++] = 0;
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[src + x];
					raw[dst++] = c.r; raw[dst++] = c.g; raw[dst++] = c.b;
					if (alpha) raw[dst++] = c.a;
				}
			}
			byte[] z;
			using (var ms = new MemoryStream())
			{
				using (var zs = new ZLibStream(ms, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
				z = ms.ToArray();
			}
			using (var o = new MemoryStream())
			{
				o.Write(Signature, 0, 8);
				var ihdr = new byte[13];
				BE(ihdr, 0, width); BE(ihdr, 4, height);
				ihdr[8] = 8; ihdr[9] = (byte)(alpha ? 6 : 2); ihdr[10] = 0; ihdr[11] = 0; ihdr[12] = 0;
				Chunk(o, "IHDR", ihdr);
				Chunk(o, "IDAT", z);
				Chunk(o, "IEND", new byte[0]);
				return o.ToArray();
			}
		}
		static void BE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static int BE(byte[] b, int o) { return (b[o] << 24) | (b[o + 1] << 16) | (b[o + 2] << 8) | b[o + 3]; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var len = new byte[4]; BE(len, 0, data.Length); s.Write(len, 0, 4);
			var td = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, td, 0);
			Array.Copy(data, 0, td, 4, data.Length);
			s.Write(td, 0, td.Length);
			var crc = new byte[4]; BE(crc, 0, (int)AnimHash.Crc32(td, 0, td.Length)); s.Write(crc, 0, 4);
		}

		/// Reads a PNG. pixels is null when the format is one this reader does not unpack (then only the size is known).
		public static bool TryDecode(byte[] d, out int width, out int height, out Color32[] pixels)
		{
			width = height = 0; pixels = null;
			if (d.Length < 33) return false;
			for (int i = 0; i < 8; i++) if (d[i] != Signature[i]) return false;
			int depth = 0, type = 0, interlace = 0;
			byte[] palette = null, trns = null;
			var idat = new MemoryStream();
			int p = 8;
			while (p + 8 <= d.Length)
			{
				int len = BE(d, p); string t = Encoding.ASCII.GetString(d, p + 4, 4);
				int data = p + 8;
				if (len < 0 || data + len > d.Length) break;
				if (t == "IHDR") { width = BE(d, data); height = BE(d, data + 4); depth = d[data + 8]; type = d[data + 9]; interlace = d[data + 12]; }
				else if (t == "PLTE") { palette = new byte[len]; Array.Copy(d, data, palette, 0, len); }
				else if (t == "tRNS") { trns = new byte[len]; Array.Copy(d, data, trns, 0, len); }
				else if (t == "IDAT") idat.Write(d, data, len);
				else if (t == "IEND") break;
				p = data + len + 4;
			}
			if (width <= 0 || height <= 0) return false;
			if ((depth != 8 && depth != 16) || interlace != 0) return true;
			int ch;
			switch (type) { case 0: ch = 1; break; case 2: ch = 3; break; case 3: ch = 1; break; case 4: ch = 2; break; case 6: ch = 4; break; default: return true; }
			int bps = depth / 8, bpp = ch * bps, stride = width * bpp;
			var raw = new byte[(stride + 1) * height];
			try
			{
				idat.Position = 0;
				using (var zs = new ZLibStream(idat, CompressionMode.Decompress))
				{
					int read = 0, n;
					while (read < raw.Length && (n = zs.Read(raw, read, raw.Length - read)) > 0) read += n;
					if (read < raw.Length) return true;
				}
			}
			catch (InvalidDataException) { return true; }
			var cur = new byte[stride]; var prev = new byte[stride];
			pixels = new Color32[width * height];
			for (int row = 0; row < height; row++)
			{
				int f = raw[row * (stride + 1)];
				Array.Copy(raw, row * (stride + 1) + 1, cur, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
					switch (f)
					{
						case 1: cur[i] = (byte)(cur[i] + a); break;
						case 2: cur[i] = (byte)(cur[i] + b); break;
						case 3: cur[i] = (byte)(cur[i] + ((a + b) >> 1)); break;
						case 4:
							int pa = Math.Abs(b - c), pb = Math.Abs(a - c), pc = Math.Abs(a + b - 2 * c);
							cur[i] = (byte)(cur[i] + (pa <= pb && pa <= pc ? a : (pb <= pc ? b : c)));
							break;
					}
				}
				int dst = (height - 1 - row) * width;
				for (int x = 0; x < width; x++)
				{
					int o = x * bpp;
					byte s0 = cur[o], s1 = ch > 1 ? cur[o + bps] : (byte)0, s2 = ch > 2 ? cur[o + 2 * bps] : (byte)0, s3 = ch > 3 ? cur[o + 3 * bps] : (byte)255;
					Color32 px;
					switch (type)
					{
						case 0: px = new Color32(s0, s0, s0, 255); break;
						case 3:
							int pi = s0 * 3;
							px = palette != null && pi + 2 < palette.Length ? new Color32(palette[pi], palette[pi + 1], palette[pi + 2], trns != null && s0 < trns.Length ? trns[s0] : (byte)255) : new Color32(0, 0, 0, 255);
							break;
						case 4: px = new Color32(s0, s0, s0, s1); break;
						case 2: px = new Color32(s0, s1, s2, 255); break;
						default: px = new Color32(s0, s1, s2, s3); break;
					}
					pixels[dst + x] = px;
				}
				var tmp = prev; prev = cur; cur = tmp;
			}
			return true;
		}

		public static bool TryJpegSize(byte[] d, out int width, out int height)
		{
			width = height = 0;
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
			int p = 2;
			while (p + 9 < d.Length)
			{
				if (d[p] != 0xFF) { p++; continue; }
				byte m = d[p + 1];
				if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7) || m == 0xFF) { p += m == 0xFF ? 1 : 2; continue; }
				int len = (d[p + 2] << 8) | d[p + 3];
				if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
				{
					height = (d[p + 5] << 8) | d[p + 6];
					width = (d[p + 7] << 8) | d[p + 8];
					return width > 0 && height > 0;
				}
				p += 2 + len;
			}
			return false;
		}
	}

	public class RenderTexture : Texture
	{
		bool m_Created;
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width; m_Height = height; this.depth = depth; this.format = format;
		}
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format) { }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public int antiAliasing { get; set; } = 1;
		public bool useMipMap { get; set; }
		public bool autoGenerateMips { get; set; } = true;
		public static RenderTexture active { get; set; }
		/// <summary>
		/// Only sets a flag and allocates nothing; in Unity, Create makes the GPU surface.
		/// </summary>
		public bool Create() { m_Created = true; return true; }
		public void Release() { m_Created = false; }
		public bool IsCreated() { return m_Created; }
		public void DiscardContents() { }
		/// <summary>
		/// Returns a new RenderTexture on every call and ReleaseTemporary only releases it; Unity
		/// reuses pooled textures of matching size and format.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			return new RenderTexture(width, height, depthBuffer, format);
		}
		public static void ReleaseTemporary(RenderTexture temp) { if (temp != null) temp.Release(); }
	}

	/// A sprite: a rectangle of a texture, with its pivot (in pixels) and pixels per unit. A blank sprite is 100 x 100.
	public class Sprite : Object
	{
		Texture2D m_Texture;

		public Sprite() { rect = new Rect(0f, 0f, 100f, 100f); pivot = new Vector2(50f, 50f); pixelsPerUnit = 100f; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, Vector4.zero); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero); }
		/// pivot is given normalized (0..1) as in Unity.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
		{
			if (texture == null) return null;
			var s = new Sprite();
			s.m_Texture = texture;
			s.rect = rect;
			s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			s.pixelsPerUnit = pixelsPerUnit > 0f ? pixelsPerUnit : 100f;
			s.border = border;
			s.name = texture.name;
			return s;
		}

		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		public Vector2 textureRectOffset { get { return Vector2.zero; } }
		/// The pivot in pixels from the rectangle's lower-left corner.
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public Vector4 border { get; private set; }
		/// <summary>
		/// Always false here, even for a sprite in an atlas; in Unity it is true when the sprite is
		/// packed into an atlas.
		/// </summary>
		public bool packed { get { return false; } }
		public SpritePackingMode packingMode { get { return SpritePackingMode.Rectangle; } }
		public Texture2D associatedAlphaSplitTexture { get { return null; } }
		public Texture2D texture
		{
			get
			{
				if (m_Texture == null) { m_Texture = new Texture2D((int)rect.width, (int)rect.height); m_Texture.name = name; }
				return m_Texture;
			}
		}
		public Bounds bounds
		{
			get
			{
				Vector2 size = rect.size / pixelsPerUnit;
				Vector2 center = (rect.size * 0.5f - pivot) / pixelsPerUnit;
				return new Bounds(new Vector3(center.x, center.y, 0f), new Vector3(size.x, size.y, 0f));
			}
		}
		public Vector2[] vertices
		{
			get
			{
				Bounds b = bounds;
				return new[] { new Vector2(b.min.x, b.min.y), new Vector2(b.min.x, b.max.y), new Vector2(b.max.x, b.max.y), new Vector2(b.max.x, b.min.y) };
			}
		}
		public ushort[] triangles { get { return new ushort[] { 0, 1, 2, 2, 3, 0 }; } }
		public Vector2[] uv
		{
			get
			{
				float tw = texture.width > 0 ? texture.width : 1f, th = texture.height > 0 ? texture.height : 1f;
				float x0 = rect.xMin / tw, x1 = rect.xMax / tw, y0 = rect.yMin / th, y1 = rect.yMax / th;
				return new[] { new Vector2(x0, y0), new Vector2(x0, y1), new Vector2(x1, y1), new Vector2(x1, y0) };
			}
		}
	}

	/// Holds the shader's properties that the code sets (colors, floats, textures, vectors, keywords).
	public class Material : Object
	{
		// Copied on write, so materials made from one another never share later changes.
		Dictionary<string, object> m_Props = new Dictionary<string, object>();
		HashSet<string> m_Keywords = new HashSet<string>();
		int m_RenderQueue = -1;

		public Material() : this(Shader.Find("Standard")) { }
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			if (source == null) return;
			shader = source.shader;
			m_Props = new Dictionary<string, object>(source.m_Props);
			m_Keywords = new HashSet<string>(source.m_Keywords);
			m_RenderQueue = source.m_RenderQueue;
			name = source.name;
		}

		public Shader shader { get; set; }
		public int renderQueue { get { return m_RenderQueue >= 0 ? m_RenderQueue : (shader != null ? shader.renderQueue : 2000); } set { m_RenderQueue = value; } }
		/// <summary>
		/// Always 1 here, and SetPass always succeeds without drawing; in Unity both depend on the
		/// shader's passes.
		/// </summary>
		public int passCount { get { return 1; } }
		public bool enableInstancing { get; set; }
		public bool doubleSidedGI { get; set; }
		public string[] shaderKeywords
		{
			get { var a = new string[m_Keywords.Count]; m_Keywords.CopyTo(a); return a; }
			set { m_Keywords = new HashSet<string>(value ?? new string[0]); }
		}

		void Set(string name, object value) { var d = new Dictionary<string, object>(m_Props); d[name] = value; m_Props = d; }
		T Get<T>(string name, T fallback) { object v; return m_Props.TryGetValue(name, out v) && v is T t ? t : fallback; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		/// <summary>
		/// Looks only at values stored on this material, plus _Color and _MainTex; Unity checks the
		/// properties the shader declares, so a declared but never-set property is false here.
		/// </summary>
		public bool HasProperty(string name) { return m_Props.ContainsKey(name) || name == "_Color" || name == "_MainTex"; }
		public bool HasProperty(int nameID) { return HasProperty(Shader.IDToName(nameID)); }
		public void SetColor(string name, Color value) { Set(name, value); }
		public void SetColor(int nameID, Color value) { Set(Shader.IDToName(nameID), value); }
		public Color GetColor(string name) { return Get(name, name == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f)); }
		public Color GetColor(int nameID) { return GetColor(Shader.IDToName(nameID)); }
		public void SetFloat(string name, float value) { Set(name, value); }
		public void SetFloat(int nameID, float value) { Set(Shader.IDToName(nameID), value); }
		public float GetFloat(string name) { return Get(name, 0f); }
		public float GetFloat(int nameID) { return GetFloat(Shader.IDToName(nameID)); }
		public void SetInt(string name, int value) { Set(name, (float)value); }
		public void SetInt(int nameID, int value) { Set(Shader.IDToName(nameID), (float)value); }
		public int GetInt(string name) { return (int)Get(name, 0f); }
		public int GetInt(int nameID) { return GetInt(Shader.IDToName(nameID)); }
		public void SetVector(string name, Vector4 value) { Set(name, value); }
		public void SetVector(int nameID, Vector4 value) { Set(Shader.IDToName(nameID), value); }
		public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
		public Vector4 GetVector(int nameID) { return GetVector(Shader.IDToName(nameID)); }
		public void SetTexture(string name, Texture value) { Set(name, value); }
		public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IDToName(nameID), value); }
		public Texture GetTexture(string name) { object v; return m_Props.TryGetValue(name, out v) ? v as Texture : null; }
		public Texture GetTexture(int nameID) { return GetTexture(Shader.IDToName(nameID)); }
		public void SetTextureOffset(string name, Vector2 value) { Set(name + "_ST_Offset", value); }
		public Vector2 GetTextureOffset(string name) { return Get(name + "_ST_Offset", Vector2.zero); }
		public void SetTextureScale(string name, Vector2 value) { Set(name + "_ST_Scale", value); }
		public Vector2 GetTextureScale(string name) { return Get(name + "_ST_Scale", Vector2.one); }
		public void EnableKeyword(string keyword) { var k = new HashSet<string>(m_Keywords) { keyword }; m_Keywords = k; }
		public void DisableKeyword(string keyword) { var k = new HashSet<string>(m_Keywords); k.Remove(keyword); m_Keywords = k; }
		public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }
		public void CopyPropertiesFromMaterial(Material mat)
		{
			if (mat == null) return;
			m_Props = new Dictionary<string, object>(mat.m_Props);
			m_Keywords = new HashSet<string>(mat.m_Keywords);
		}
		/// <summary>
		/// Only the main color is blended; Unity's Material.Lerp also interpolates float
		/// properties.
		/// </summary>
		public void Lerp(Material start, Material end, float t)
		{
			color = Color.Lerp(start.color, end.color, t);
		}
		public bool SetPass(int pass) { return true; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		static readonly List<string> s_PropNames = new List<string>();
		static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();

		/// Any shader name is found: the stand-in has every shader.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			lock (s_Shaders)
			{
				Shader s;
				if (!s_Shaders.TryGetValue(name, out s))
				{
					s = new Shader();
					s.name = name;
					s.renderQueue = name.IndexOf("Transparent", StringComparison.OrdinalIgnoreCase) >= 0 || name.StartsWith("Sprites/", StringComparison.Ordinal) || name.StartsWith("Unlit/Transparent", StringComparison.Ordinal) ? 3000 : 2000;
					s_Shaders[name] = s;
				}
				return s;
			}
		}
		public static int PropertyToID(string name)
		{
			lock (s_PropNames)
			{
				int i = s_PropNames.IndexOf(name);
				if (i < 0) { s_PropNames.Add(name); i = s_PropNames.Count - 1; }
				return i + 1;
			}
		}
		internal static string IDToName(int id) { lock (s_PropNames) return id >= 1 && id <= s_PropNames.Count ? s_PropNames[id - 1] : "#" + id; }

		public int renderQueue { get; internal set; } = 2000;
		public bool isSupported { get { return true; } }
		public int maximumLOD { get; set; } = -1;
		public static int globalMaximumLOD { get; set; } = -1;
		public static void SetGlobalColor(string name, Color value) { lock (s_Globals) s_Globals[name] = value; }
		public static void SetGlobalFloat(string name, float value) { lock (s_Globals) s_Globals[name] = value; }
		public static void SetGlobalVector(string name, Vector4 value) { lock (s_Globals) s_Globals[name] = value; }
		public static void SetGlobalTexture(string name, Texture value) { lock (s_Globals) s_Globals[name] = value; }
		public static Color GetGlobalColor(string name) { lock (s_Globals) { object v; return s_Globals.TryGetValue(name, out v) && v is Color c ? c : default(Color); } }
		public static float GetGlobalFloat(string name) { lock (s_Globals) { object v; return s_Globals.TryGetValue(name, out v) && v is float f ? f : 0f; } }
		/// <summary>
		/// The global keyword calls do nothing here, unlike Unity, where they turn a keyword on or
		/// off for every shader.
		/// </summary>
		public static void EnableKeyword(string keyword) { }
		public static void DisableKeyword(string keyword) { }
		public static void WarmupAllShaders() { }
	}

	public struct BoneWeight
	{
		public float weight0 { get; set; }
		public float weight1 { get; set; }
		public float weight2 { get; set; }
		public float weight3 { get; set; }
		public int boneIndex0 { get; set; }
		public int boneIndex1 { get; set; }
		public int boneIndex2 { get; set; }
		public int boneIndex3 { get; set; }
	}

	public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

	/// Keeps its vertex data. The arrays are copied in and out, as Unity does.
	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
		Vector4[] m_Tangents = new Vector4[0];
		Vector2[] m_Uv = new Vector2[0], m_Uv2 = new Vector2[0];
		Color[] m_Colors = new Color[0];
		int[][] m_SubMeshes = { new int[0] };
		BoneWeight[] m_BoneWeights = new BoneWeight[0];
		Matrix4x4[] m_BindPoses = new Matrix4x4[0];

		public Mesh() { }
		internal static Mesh Copy(Mesh m)
		{
			var c = new Mesh();
			c.name = m.name;
			c.m_Vertices = m.m_Vertices; c.m_Normals = m.m_Normals; c.m_Tangents = m.m_Tangents; c.m_Uv = m.m_Uv; c.m_Uv2 = m.m_Uv2;
			c.m_Colors = m.m_Colors; c.m_SubMeshes = (int[][])m.m_SubMeshes.Clone(); c.m_BoneWeights = m.m_BoneWeights; c.m_BindPoses = m.m_BindPoses;
			c.bounds = m.bounds;
			return c;
		}
		static T[] In<T>(T[] v) { return v != null ? (T[])v.Clone() : new T[0]; }

		public Vector3[] vertices { get { return In(m_Vertices); } set { m_Vertices = In(value); } }
		public Vector3[] normals { get { return In(m_Normals); } set { m_Normals = In(value); } }
		public Vector4[] tangents { get { return In(m_Tangents); } set { m_Tangents = In(value); } }
		public Vector2[] uv { get { return In(m_Uv); } set { m_Uv = In(value); } }
		public Vector2[] uv2 { get { return In(m_Uv2); } set { m_Uv2 = In(value); } }
		public Color[] colors { get { return In(m_Colors); } set { m_Colors = In(value); } }
		public Color32[] colors32
		{
			get { return Array.ConvertAll(m_Colors, c => (Color32)c); }
			set { m_Colors = value != null ? Array.ConvertAll(value, c => (Color)c) : new Color[0]; }
		}
		public BoneWeight[] boneWeights { get { return In(m_BoneWeights); } set { m_BoneWeights = In(value); } }
		public Matrix4x4[] bindposes { get { return In(m_BindPoses); } set { m_BindPoses = In(value); } }
		public int[] triangles
		{
			get { var all = new List<int>(); foreach (var s in m_SubMeshes) all.AddRange(s); return all.ToArray(); }
			set { m_SubMeshes = new[] { In(value) }; }
		}
		public int vertexCount { get { return m_Vertices.Length; } }
		public int subMeshCount
		{
			get { return m_SubMeshes.Length; }
			set { var s = new int[Math.Max(0, value)][]; for (int i = 0; i < s.Length; i++) s[i] = i < m_SubMeshes.Length ? m_SubMeshes[i] : new int[0]; m_SubMeshes = s; }
		}
		public Bounds bounds { get; set; }
		public bool isReadable { get { return true; } }

		public int[] GetTriangles(int submesh) { return In(m_SubMeshes[submesh]); }
		public int[] GetIndices(int submesh) { return GetTriangles(submesh); }
		/// <summary>
		/// Indices are stored without checking them against the vertex count; Unity rejects
		/// triangles that point past the last vertex.
		/// </summary>
		public void SetTriangles(int[] triangles, int submesh) { if (submesh >= m_SubMeshes.Length) subMeshCount = submesh + 1; m_SubMeshes[submesh] = In(triangles); }
		public void SetTriangles(List<int> triangles, int submesh) { SetTriangles(triangles.ToArray(), submesh); }
		/// <summary>
		/// The topology is ignored and the indices are stored as triangles; Unity keeps lines,
		/// points and quads as given.
		/// </summary>
		public void SetIndices(int[] indices, MeshTopology topology, int submesh) { SetTriangles(indices, submesh); }
		public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
		public void SetNormals(List<Vector3> inNormals) { normals = inNormals.ToArray(); }
		public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); else if (channel == 1) uv2 = uvs.ToArray(); }
		public void SetColors(List<Color> inColors) { colors = inColors.ToArray(); }
		public void GetVertices(List<Vector3> vertices) { vertices.Clear(); vertices.AddRange(m_Vertices); }
		public void Clear() { Clear(true); }
		public void Clear(bool keepVertexLayout)
		{
			m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_Tangents = new Vector4[0]; m_Uv = new Vector2[0]; m_Uv2 = new Vector2[0];
			m_Colors = new Color[0]; m_SubMeshes = new[] { new int[0] }; m_BoneWeights = new BoneWeight[0];
			bounds = new Bounds();
		}
		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
			Vector3 min = m_Vertices[0], max = m_Vertices[0];
			foreach (var v in m_Vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			var b = new Bounds(); b.SetMinMax(min, max); bounds = b;
		}
		public void RecalculateNormals()
		{
			var n = new Vector3[m_Vertices.Length];
			int[] t = triangles;
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				Vector3 a = m_Vertices[t[i]], b = m_Vertices[t[i + 1]], c = m_Vertices[t[i + 2]];
				Vector3 f = Vector3.Cross(b - a, c - a);
				n[t[i]] += f; n[t[i + 1]] += f; n[t[i + 2]] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}
		/// <summary>
		/// Does nothing here and leaves tangents as they were, whereas Unity computes them from the
		/// normals and UVs.
		/// </summary>
		public void RecalculateTangents() { }
		public void Optimize() { }
		public void MarkDynamic() { }
		public void UploadMeshData(bool markNoLongerReadable) { }
		public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }
		/// <summary>
		/// Only vertices, normals and the first UV channel are merged; Unity also combines colors,
		/// tangents and the other UV channels.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			var verts = new List<Vector3>(); var norms = new List<Vector3>(); var uvs = new List<Vector2>(); var subs = new List<int[]>(); var tris = new List<int>();
			foreach (var ci in combine)
			{
				if (ci.mesh == null) continue;
				int baseIndex = verts.Count;
				foreach (var v in ci.mesh.m_Vertices) verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
				foreach (var v in ci.mesh.m_Normals) norms.Add(useMatrices ? ci.transform.MultiplyVector(v).normalized : v);
				uvs.AddRange(ci.mesh.m_Uv);
				var t = Array.ConvertAll(ci.mesh.GetTriangles(Math.Min(ci.subMeshIndex, ci.mesh.subMeshCount - 1)), i => i + baseIndex);
				if (mergeSubMeshes) tris.AddRange(t); else subs.Add(t);
			}
			m_Vertices = verts.ToArray(); m_Normals = norms.ToArray(); m_Uv = uvs.ToArray();
			m_SubMeshes = mergeSubMeshes ? new[] { tris.ToArray() } : subs.ToArray();
			RecalculateBounds();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	/// A text or binary file asset. Resources and asset bundles make one from a file's bytes.
	public class TextAsset : Object
	{
		byte[] m_Bytes;
		string m_Text;

		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Text = text ?? ""; }
		public TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

		public byte[] bytes { get { if (m_Bytes == null) m_Bytes = Encoding.UTF8.GetBytes(m_Text); return m_Bytes; } }
		/// The bytes read as UTF-8 (a byte-order mark dropped).
		public string text
		{
			get
			{
				if (m_Text == null)
				{
					int o = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
					m_Text = Encoding.UTF8.GetString(m_Bytes, o, m_Bytes.Length - o);
				}
				return m_Text;
			}
		}
		public long dataSize { get { return bytes.LongLength; } }
		public override string ToString() { return text; }
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public Material material { get; set; }
		public bool dynamic { get { return true; } }
		public int fontSize { get; set; }
		public int lineHeight { get; set; }
		public int ascent { get; set; }
		public string[] fontNames { get; set; } = new string[0];
		/// <summary>
		/// Always true here; Unity answers from the font's character data.
		/// </summary>
		public bool HasCharacter(char c) { return true; }
		public void RequestCharactersInTexture(string characters) { }
		public void RequestCharactersInTexture(string characters, int size) { }
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
		public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname) { fontSize = size }; }
		public static string[] GetOSInstalledFontNames() { return new string[0]; }
		/// <summary>
		/// Never raised here, unlike Unity, which raises it when a dynamic font's texture is
		/// rebuilt.
		/// </summary>
		public static event Action<Font> textureRebuilt;
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
