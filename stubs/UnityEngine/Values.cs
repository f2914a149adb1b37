// Stand-in for UnityEngine's value types: Vector2, Vector3, Quaternion, Color, Rect, Bounds, KeyCode.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public void Normalize() { float m = magnitude; if (m > 1e-5f) { x /= m; y /= m; } else { x = 0; y = 0; } }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Max(0f, Math.Min(1f, t));
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		/// <summary>
		/// The arguments are dropped and the struct holds no channels, unlike Unity's Color, which
		/// keeps r, g, b and a; Rect below likewise keeps nothing of what it is given.
		/// </summary>
		public Color(float r, float g, float b, float a) { }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
	}

	public struct Rect
	{
		public Rect(float x, float y, float width, float height) { }
	}

	public struct Bounds
	{
		Vector3 lo, hi;
		public Bounds(Vector3 center, Vector3 size)
		{
			lo = new Vector3(center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2);
			hi = new Vector3(center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2);
		}
		public Vector3 min { get { return lo; } }
		public Vector3 max { get { return hi; } }
	}

	public enum KeyCode { None = 0, Return = 13 }
}
