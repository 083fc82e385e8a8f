// Part of the stand-in for the Unity engine: cameras, colliders, renderers, materials, textures and other scene parts.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	// A fixed orthographic camera: one world unit is one screen pixel, the camera's x,y at the screen's centre;
	// a screen point's z is the distance in front of the camera.
	public class Camera : Behaviour
	{
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + p.x - Screen.width / 2f, c.y + p.y - Screen.height / 2f, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(p.x - c.x + Screen.width / 2f, p.y - c.y + Screen.height / 2f, p.z - c.z);
		}
	}

	// Colliders do not move anything; a trigger collider sends OnTriggerEnter when its bounds start to overlap another's.
	public class Collider : Component
	{
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float d;
			return bounds.IntersectRay(ray, out d) && d <= maxDistance;
		}
	}

	// An axis-aligned box in world space (the object's rotation is not applied).
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 sz = Vector3.Scale(size, s);
				return new Bounds(transform.position, new Vector3(Math.Abs(sz.x), Math.Abs(sz.y), Math.Abs(sz.z)));
			}
		}
	}

	public class Renderer : Component
	{
		Material mMaterial;
		bool mOwnMaterial;
		// As in Unity, the first use of material gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!mOwnMaterial) mMaterial = mMaterial == null ? new Material { name = "Default-Material" } : new Material(mMaterial) { name = mMaterial.name + " (Instance)" };
				mOwnMaterial = true;
				return mMaterial;
			}
			set { mMaterial = value; mOwnMaterial = true; }
		}
		public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		internal override void AfterClone() { mOwnMaterial = false; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		internal Material() { }
		internal Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
		}
	}

	public class Texture : Object
	{
		protected int mWidth, mHeight;
		public int width { get { return mWidth; } }
		public int height { get { return mHeight; } }
	}

	public enum TextureFormat { RGBA32 = 4 }

	// Pixels are kept in memory, row 0 at the bottom as in Unity.
	public class Texture2D : Texture
	{
		Color[] mPixels;
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			mWidth = width;
			mHeight = height;
			this.format = format;
			mPixels = new Color[width * height];
		}
		public Color[] GetPixels(int miplevel) { return (Color[])mPixels.Clone(); }
		public void SetPixels(Color[] colors, int miplevel)
		{
			if (colors.Length != mPixels.Length) throw new ArgumentException("Texture2D.SetPixels: array size does not match the texture");
			Array.Copy(colors, mPixels, colors.Length);
		}
		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, mWidth - 1);
			y = Mathf.Clamp(y, 0, mHeight - 1);
			return mPixels[y * mWidth + x];
		}
		// u, v in 0..1 across the texture, clamped at the edges.
		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * mWidth - 0.5f, y = v * mHeight - 0.5f;
			int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
			float fx = x - x0, fy = y - y0;
			Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
			Color b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
			return Color.Lerp(a, b, fy);
		}
		public void Apply() { }
		internal override Object CloneAsset()
		{
			Texture2D t = (Texture2D)base.CloneAsset();
			t.mPixels = (Color[])mPixels.Clone();
			return t;
		}

		// A real PNG: 8-bit RGBA, rows top first, zlib-compressed.
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = mHeight - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < mWidth; x++)
				{
					Color c = mPixels[y * mWidth + x];
					raw.WriteByte(ToByte(c.r));
					raw.WriteByte(ToByte(c.g));
					raw.WriteByte(ToByte(c.b));
					raw.WriteByte(ToByte(c.a));
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, (uint)mWidth);
			BigEndian(ihdr, 4, (uint)mHeight);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static byte ToByte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255); }
		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			BigEndian(tail, 0, ~crc);
			s.Write(tail, 0, 4);
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	// Old particle system: no particles are simulated, so there are none to clear.
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public void ClearParticles() { }
	}

	public struct WebCamDevice
	{
	}

	// One camera on the device; capture is done by the services' camera stand-in.
	public class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices { get { return new[] { new WebCamDevice() }; } }
	}
}
