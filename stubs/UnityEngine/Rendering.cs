// Stand-in for Unity's rendering objects: Renderer (MeshRenderer, SkinnedMeshRenderer), Mesh, Material,
// Shader, Texture, Texture2D, RenderTexture, Projector, Light, Graphics and GL. Nothing is drawn; each keeps
// the state scripts set and read. A renderer's bounds are a unit box at the transform's position, scaled by
// its world scale. Texture2D.EncodeToPNG writes a real PNG of the texture's size (a blank picture).
// Graphics.Blit/SetRenderTarget only set RenderTexture.active, as they leave it in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public enum SkinQuality
	{
		Auto = 0,
		Bone2 = 2
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public SkinQuality quality = SkinQuality.Auto;
	}

	public sealed class Mesh : Object
	{
	}

	public sealed class Shader : Object
	{
		static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader s;
			// Unity's Shader.Find gives null for a name with no shader, but this stub makes and
			// caches a shader for any name, so callers here never get null.
			if (!shaders.TryGetValue(name, out s) || s == null)
			{
				s = new Shader();
				s.name = name;
				shaders[name] = s;
			}
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;

		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			floats = new Dictionary<string, float>(source.floats);
			vectors = new Dictionary<string, Vector4>(source.vectors);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			vectors[propertyName] = vector;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture value;
			textures.TryGetValue(propertyName, out value);
			return value;
		}
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public enum TextureFormat
	{
		RGB24 = 3,
		ARGB32 = 5
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Default = 7
	}

	public class Texture : Object
	{
		internal int widthValue;
		internal int heightValue;

		public FilterMode filterMode = FilterMode.Bilinear;

		public int width
		{
			get { return widthValue; }
		}

		public int height
		{
			get { return heightValue; }
		}
	}

	public sealed class Texture2D : Texture
	{
		TextureFormat textureFormat;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
		{
		}

		/// <summary>
		/// The mipmap flag is ignored here, while in Unity it decides whether the texture gets a
		/// mip chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			widthValue = width;
			heightValue = height;
			textureFormat = format;
		}

		// The picture stays blank: there is no screen to read.
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		/// <summary>
		/// Nothing is uploaded here, unlike Unity, where Apply sends the pixel changes to the
		/// graphics card.
		/// </summary>
		public void Apply()
		{
		}

		// A valid PNG of the texture's size: 8-bit RGB for RGB24, RGBA otherwise, every pixel zero.
		public byte[] EncodeToPNG()
		{
			bool rgb = textureFormat == TextureFormat.RGB24;
			int channels = rgb ? 3 : 4;
			int w = Math.Max(widthValue, 1);
			int h = Math.Max(heightValue, 1);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

			byte[] header = new byte[13];
			WriteBigEndian(header, 0, (uint)w);
			WriteBigEndian(header, 4, (uint)h);
			header[8] = 8;
			header[9] = (byte)(rgb ? 2 : 6);
			WriteChunk(png, "IHDR", header);

			MemoryStream compressed = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
			{
				// Each row: filter type 0, then the row's (zero) pixels.
				byte[] row = new byte[1 + w * channels];
				for (int y = 0; y < h; y++)
				{
					zlib.Write(row, 0, row.Length);
				}
			}
			WriteChunk(png, "IDAT", compressed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteBigEndian(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		static void WriteChunk(Stream stream, string type, byte[] data)
		{
			byte[] length = new byte[4];
			WriteBigEndian(length, 0, (uint)data.Length);
			stream.Write(length, 0, 4);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++)
			{
				body[i] = (byte)type[i];
			}
			Array.Copy(data, 0, body, 4, data.Length);
			stream.Write(body, 0, body.Length);
			byte[] crc = new byte[4];
			WriteBigEndian(crc, 0, Crc32(body));
			stream.Write(crc, 0, 4);
		}

		static uint[] crcTable;

		static uint Crc32(byte[] data)
		{
			if (crcTable == null)
			{
				crcTable = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					}
					crcTable[n] = c;
				}
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in data)
			{
				crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			}
			return crc ^ 0xFFFFFFFFu;
		}
	}

	public sealed class RenderTexture : Texture
	{
		public int depth;
		public RenderTextureFormat format;
		public bool isCubemap;
		public bool useMipMap;

		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			widthValue = width;
			heightValue = height;
			this.depth = depth;
			this.format = format;
		}

		/// <summary>
		/// This always returns true and allocates nothing, while Unity's Create makes the actual
		/// render target and can fail.
		/// </summary>
		public bool Create()
		{
			return true;
		}

		public void Release()
		{
		}
	}

	public sealed class Projector : Behaviour
	{
		public float fieldOfView = 60f;
		public float farClipPlane = 100f;
	}

	public sealed class Light : Behaviour
	{
	}

	public sealed class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
			RenderTexture.active = dest;
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			RenderTexture.active = dest;
		}

		public static void SetRenderTarget(RenderTexture rt)
		{
			RenderTexture.active = rt;
		}
	}

	public sealed class GL
	{
		/// <summary>
		/// Nothing is cleared here, unlike Unity, which clears the active render target with the
		/// given flags and colour.
		/// </summary>
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
		{
		}
	}
}
