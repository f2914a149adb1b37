// Stand-in for UnityEngine's rendering, text, animation, audio and camera components and assets: they keep their values.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mat;
		public int sortingOrder { get; set; }
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
		/// A unit box around the transform's position.
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color(1, 1, 1, 1);
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text { get; set; }
		public Color color { get; set; } = new Color(1, 1, 1, 1);
		public float characterSize { get; set; } = 1f;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) { parameters[name] = value; }
		/// A trigger reads as true once set.
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		internal override void Cloned() { parameters = new Dictionary<string, object>(parameters); }
	}

	public class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1f;
		/// <summary>
		/// Does nothing here; Unity starts playing the clip.
		/// </summary>
		public void Play() { }
	}

	public class AudioClip : Object { }

	public class Camera : Behaviour
	{
		static readonly Camera fallback = new Camera();
		public float orthographicSize { get; set; } = 5f;
		public int pixelHeight { get { return Screen.height; } }

		/// <summary>
		/// Unity returns the first enabled camera tagged MainCamera, or null; this stub takes any
		/// enabled camera on an active object, with no tag check, and otherwise a spare one, so it
		/// is never null.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.objects)
					if (go.Live && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return fallback;
			}
		}

		/// Orthographic: the camera's x/y is the screen centre, orthographicSize world units are half the screen height.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = go == null ? new Vector3(0, 0, -10) : transform.position;
			float perUnit = pixelHeight / (2f * orthographicSize);
			return new Vector3((position.x - eye.x) * perUnit + Screen.width / 2f, (position.y - eye.y) * perUnit + pixelHeight / 2f, position.z - eye.z);
		}
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		/// <summary>
		/// Ignored here; Unity sets the shader property.
		/// </summary>
		public void SetFloat(string name, float value) { }
	}

	public class Sprite : Object
	{
		Texture2D tex;
		public Texture2D texture { get { return tex ?? (tex = new Texture2D(4, 4)); } }
		/// <summary>
		/// Rect and pivot are ignored here; Unity uses them to cut and place the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { tex = texture }; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public int width { get; private set; }
		public int height { get; private set; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// The stand-in keeps no pixels.
		public void SetPixels(Color[] colors) { }
		public void Apply() { }

		/// A valid PNG of the texture's size, all white.
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = 0; y < height; y++)
				{
					z.WriteByte(0);
					for (int i = 0; i < width * 4; i++) z.WriteByte(255);
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, (uint)width);
			BigEndian(ihdr, 4, (uint)height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			BigEndian(tail, 0, ~crc);
			s.Write(head);
			s.Write(data);
			s.Write(tail);
		}

		static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
	}

	public struct WebCamDevice
	{
		public string name { get; internal set; }
		public bool isFrontFacing { get; internal set; }
	}

	public class WebCamTexture : Texture
	{
		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS) { width = requestedWidth; height = requestedHeight; }
		/// <summary>
		/// Always one front-facing camera here; Unity lists the machine's real cameras.
		/// </summary>
		public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "Front Camera", isFrontFacing = true } }; } }
		public int width { get; private set; }
		public int height { get; private set; }
		public void Play() { }
		public void Stop() { }
		/// A blank frame.
		public Color[] GetPixels() { return new Color[width * height]; }
	}
}
