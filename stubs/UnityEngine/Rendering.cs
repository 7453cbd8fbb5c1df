// Stand-in for the Unity engine (UnityEngine, UnityEngine.Rendering): camera, renderers, materials, textures, meshes, particles.
// They hold the state the scripts set and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// A new camera starts orthographic here, while a new Unity camera is perspective.
		/// </summary>
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 1f;
		/// <summary>Orthographic mapping of screen pixels to the world around the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = orthographicSize / (Screen.height / 2f);
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), transform.forward);
	}

	public class Renderer : Component
	{
		Material m_Material;
		Material[] m_Materials;
		public bool enabled { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
		public Material sharedMaterial
		{
			get => m_Material ??= new Material { m_Name = "Default-Material" };
			set { m_Material = value; m_Materials = null; }
		}
		/// <summary>
		/// Gives back the shared material itself, so a change made through it reaches every
		/// renderer sharing it; Unity instead gives this renderer its own copy on first access.
		/// </summary>
		public Material material { get => sharedMaterial; set => sharedMaterial = value; }
		public Material[] sharedMaterials { get => m_Materials ?? new[] { sharedMaterial }; set { m_Materials = value; m_Material = value != null && value.Length > 0 ? value[0] : null; } }
		public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
	}

	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		readonly List<Vector3> m_Positions = new List<Vector3>();
		public int positionCount { get => m_Positions.Count; set { while (m_Positions.Count > value) m_Positions.RemoveAt(m_Positions.Count - 1); while (m_Positions.Count < value) m_Positions.Add(Vector3.zero); } }
		public void SetVertexCount(int count) => positionCount = count;
		public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
		public Vector3 GetPosition(int index) => m_Positions[index];
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
		internal Material() { }
		public Material(Material source) { m_Name = source.m_Name; renderQueue = source.renderQueue; foreach (var p in source.m_Values) m_Values[p.Key] = p.Value; }
		public int renderQueue { get; set; } = 2000;
		public void SetFloat(string name, float value) => m_Values[name] = value;
		public float GetFloat(string name) => m_Values.TryGetValue(name, out var v) && v is float f ? f : 0f;
		public void SetColor(string name, Color value) => m_Values[name] = value;
		public void SetTextureOffset(string name, Vector2 value) => m_Values[name + "_ST"] = value;
		public Vector2 GetTextureOffset(string name) => m_Values.TryGetValue(name + "_ST", out var v) && v is Vector2 o ? o : Vector2.zero;
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		readonly TextureFormat m_Format = TextureFormat.RGBA32;
		internal Texture2D() { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; m_Format = format; }
		public TextureFormat format => m_Format;
		/// <summary>Reads from the screen, which holds nothing here: the pixels stay as they are.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		/// <summary>A PNG of the texture's size (blank pixels).</summary>
		public byte[] EncodeToPNG()
		{
			int w = Math.Max(width, 1), h = Math.Max(height, 1);
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				var row = new byte[1 + w * 4];
				for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new byte[13];
			BE(ihdr, 0, (uint)w); BE(ihdr, 4, (uint)h);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void BE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			BE(head, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head);
			s.Write(data);
			var crc = new byte[4];
			BE(crc, 0, Crc.Compute(head, 4, 4, data));
			s.Write(crc);
		}
	}

	static class Crc
	{
		static readonly uint[] s_Table = Build();
		static uint[] Build()
		{
			var t = new uint[256];
			for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; t[n] = c; }
			return t;
		}
		internal static uint Compute(byte[] a, int offset, int count, byte[] b = null)
		{
			uint c = 0xFFFFFFFF;
			for (int i = offset; i < offset + count; i++) c = s_Table[(c ^ a[i]) & 0xFF] ^ (c >> 8);
			if (b != null) foreach (var x in b) c = s_Table[(c ^ x) & 0xFF] ^ (c >> 8);
			return c ^ 0xFFFFFFFF;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		public Bounds bounds { get; set; }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(vertices[0], Vector3.zero);
			foreach (var v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		/// <summary>
		/// Leaves the normals as they are, unlike Unity, which computes them from the triangles.
		/// </summary>
		public void RecalculateNormals() { }
		public void Optimize() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
	}

	public class ParticleSystem : Component
	{
		bool m_Playing, m_Paused;
		public bool loop { get; set; }
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public bool isPlaying => m_Playing && !m_Paused;
		public void Play() { m_Playing = true; m_Paused = false; }
		public void Stop() { m_Playing = false; m_Paused = false; }
		public void Pause() { if (m_Playing) m_Paused = true; }
		public void Clear() { }
		/// <summary>No particles are emitted, so only a looping system that plays counts as alive.</summary>
		public bool IsAlive() => IsAlive(true);
		public bool IsAlive(bool withChildren) => m_Playing && loop;
	}

	public class GUIContent
	{
		public string text { get; set; } = "";
		public string tooltip { get; set; } = "";
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
	}
}
