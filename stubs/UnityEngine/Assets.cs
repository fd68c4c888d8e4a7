// Stand-in for the Unity engine: Material, Shader, Texture, Texture2D, Font, TextAsset (plain assets; no GPU behind them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace UnityEngine {
	public class Shader : Object {
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		static readonly HashSet<string> keywords = new HashSet<string>();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		public Shader() { }
		public int renderQueue = 2000;
		/// <summary>
		/// Always true here; Unity reports whether the shader can run on the current graphics
		/// hardware.
		/// </summary>
		public bool isSupported { get { return true; } }
		/// <summary>Any name is found: the same Shader object per name.</summary>
		public static Shader Find(string name) {
			Shader s;
			if (name == null) return null;
			// Any non-null name yields a shader here, built on first request and cached, with
			// queue 3000 for names containing "Transparent" or starting with "Unlit/". Unity
			// returns null for a shader it cannot find.
			if (!found.TryGetValue(name, out s)) { s = new Shader { name = name }; if (name.Contains("Transparent") || name.StartsWith("Unlit/")) s.renderQueue = 3000; found[name] = s; }
			return s;
		}
		public static void EnableKeyword(string keyword) { keywords.Add(keyword); }
		public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }
		public static bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
		public static int PropertyToID(string name) { int id; if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1; return id; }
	}

	/// <summary>Keeps its shader, render queue, keywords and properties (colours, floats, textures…) by name.</summary>
	public class Material : Object {
		Dictionary<string, object> props = new Dictionary<string, object>();
		HashSet<string> keys = new HashSet<string>();
		int queue = -1;
		public Shader shader;
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) {
			if (source == null) throw new ArgumentNullException("source");
			name = source.name; shader = source.shader; queue = source.queue;
			props = new Dictionary<string, object>(source.props); keys = new HashSet<string>(source.keys);
		}
		public int renderQueue { get { return queue >= 0 ? queue : shader != null ? shader.renderQueue : 2000; } set { queue = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_ST_o", Vector2.zero); } set { props["_MainTex_ST_o"] = value; } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_ST_s", Vector2.one); } set { props["_MainTex_ST_s"] = value; } }
		public string[] shaderKeywords { get { return new List<string>(keys).ToArray(); } set { keys = new HashSet<string>(value ?? new string[0]); } }

		T Get<T>(string n, T def) { object v; return props.TryGetValue(n, out v) && v is T ? (T)v : def; }
		/// <summary>
		/// True here only after a Set call for that name; Unity answers from the shader's declared
		/// properties.
		/// </summary>
		public bool HasProperty(string n) { return props.ContainsKey(n); }
		public void SetFloat(string n, float v) { props[n] = v; }
		public float GetFloat(string n) { return Get(n, 0f); }
		public void SetInt(string n, int v) { props[n] = (float)v; }
		public int GetInt(string n) { return (int)Get(n, 0f); }
		public void SetColor(string n, Color v) { props[n] = v; }
		public Color GetColor(string n) { return Get(n, n == "_Color" ? Color.white : Color.clear); }
		public void SetVector(string n, Vector4 v) { props[n] = v; }
		public Vector4 GetVector(string n) { return Get(n, Vector4.zero); }
		public void SetTexture(string n, Texture t) { props[n] = t; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
		public void EnableKeyword(string k) { keys.Add(k); }
		public void DisableKeyword(string k) { keys.Remove(k); }
		public bool IsKeywordEnabled(string k) { return keys.Contains(k); }
		public void CopyPropertiesFromMaterial(Material m) { props = new Dictionary<string, object>(m.props); keys = new HashSet<string>(m.keys); }
	}

	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }

	public class Texture : Object {
		protected int w = 2, h = 2;
		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
		public int anisoLevel = 1;
	}

	/// <summary>A blank image: LoadImage keeps the bytes and reads the size from a PNG/JPEG header; the Encode calls hand back
	/// the loaded file when it is of that kind, or else a blank PNG of the texture's size.</summary>
	public class Texture2D : Texture {
		public readonly TextureFormat format = TextureFormat.RGBA32;
		byte[] data;
		Dictionary<int, Color> pixels;
		public Texture2D() { }
		public Texture2D(int width, int height) { w = width; h = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }
		static Texture2D white, black;
		public static Texture2D whiteTexture { get { return white ?? (white = new Texture2D(4, 4) { name = "White" }); } }
		public static Texture2D blackTexture { get { return black ?? (black = new Texture2D(4, 4) { name = "Black" }); } }

		public bool LoadImage(byte[] bytes) { return LoadImage(bytes, false); }
		public bool LoadImage(byte[] bytes, bool markNonReadable) {
			if (bytes == null || bytes.Length == 0) return false;
			data = bytes; pixels = null;
			if (IsPng(bytes) && bytes.Length >= 24) { w = BE(bytes, 16); h = BE(bytes, 20); return true; }
			if (IsJpg(bytes))
				for (int i = 2; i + 9 < bytes.Length;) {
					if (bytes[i] != 0xFF) { i++; continue; }
					int m = bytes[i + 1];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) { h = (bytes[i + 5] << 8) | bytes[i + 6]; w = (bytes[i + 7] << 8) | bytes[i + 8]; return true; }
					i += 2 + ((bytes[i + 2] << 8) | bytes[i + 3]);
				}
			w = 8; h = 8;   // Unity shows an 8x8 "?" image for data it cannot read
			return false;
		}
		public void Resize(int width, int height) { w = width; h = height; pixels = null; data = null; }
		public void SetPixel(int x, int y, Color c) { (pixels ?? (pixels = new Dictionary<int, Color>()))[y * w + x] = c; }
		/// <summary>
		/// Only colours written by SetPixel are kept, keyed by y * w + x, and everything else reads
		/// as Color.clear. Unity returns the decoded image's pixels, including those from
		/// LoadImage.
		/// </summary>
		public Color GetPixel(int x, int y) { Color c; return pixels != null && pixels.TryGetValue(y * w + x, out c) ? c : Color.clear; }
		/// <summary>
		/// Does nothing here; Unity uploads the pixel changes to the GPU.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
		public byte[] EncodeToJPG() { return EncodeToJPG(75); }
		/// <summary>
		/// The quality argument is ignored. The result is the loaded file if it was a JPEG, or
		/// otherwise PNG bytes, so this can return a PNG, whereas Unity always encodes the pixels
		/// as JPEG.
		/// </summary>
		public byte[] EncodeToJPG(int quality) { return data != null && IsJpg(data) ? (byte[])data.Clone() : EncodeToPNG(); }
		public byte[] EncodeToPNG() { return data != null && IsPng(data) ? (byte[])data.Clone() : BlankPng(Math.Max(1, w), Math.Max(1, h)); }

		static bool IsPng(byte[] b) { return b.Length > 8 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G'; }
		static bool IsJpg(byte[] b) { return b.Length > 3 && b[0] == 0xFF && b[1] == 0xD8; }
		static int BE(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }

		// A transparent RGBA PNG of the given size.
		static byte[] BlankPng(int width, int height) {
			var raw = new byte[(width * 4 + 1) * height];
			var z = new MemoryStream();
			z.WriteByte(0x78); z.WriteByte(0x9C);
			using (var d = new System.IO.Compression.DeflateStream(z, System.IO.Compression.CompressionMode.Compress, true)) d.Write(raw, 0, raw.Length);
			uint a = 1, b = 0; foreach (byte x in raw) { a = (a + x) % 65521; b = (b + a) % 65521; }
			uint adler = (b << 16) | a;
			z.Write(new[] { (byte)(adler >> 24), (byte)(adler >> 16), (byte)(adler >> 8), (byte)adler }, 0, 4);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			var ihdr = new byte[13]; Put(ihdr, 0, (uint)width); Put(ihdr, 4, (uint)height); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Put(byte[] b, int i, uint v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] body) {
			var buf = new byte[body.Length + 12];
			Put(buf, 0, (uint)body.Length); Encoding.ASCII.GetBytes(type, 0, 4, buf, 4); Buffer.BlockCopy(body, 0, buf, 8, body.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < body.Length + 8; i++) { crc ^= buf[i]; for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1)); }
			Put(buf, body.Length + 8, ~crc);
			s.Write(buf, 0, buf.Length);
		}
	}

	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
	public class Font : Object {
		public Font() { }
		public Font(string name) { this.name = name; }
		public bool dynamic = true;
		public int fontSize = 16;
		public Material material;
	}

	/// <summary>Text or bytes from a file (Resources.Load / asset bundles fill it through the constructors).</summary>
	public class TextAsset : Object {
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
		public TextAsset(byte[] bytes) { data = bytes ?? new byte[0]; }
		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}
}
