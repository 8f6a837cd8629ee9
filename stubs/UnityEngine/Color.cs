// Part of the plain stand-in for the Unity engine (not Unity itself): colours with Unity's
// semantics.
using System;

namespace UnityEngine
{
	/// <summary>A colour of four floats, each normally in [0, 1].</summary>
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.921568632f, 0.0156862754f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

		/// <summary>Interpolates from a to b, t clamped to [0, 1].</summary>
		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static Color operator +(Color x, Color y) { return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
		public static Color operator -(Color x, Color y) { return new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a); }
		public static Color operator *(Color x, Color y) { return new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a); }
		public static Color operator *(Color x, float f) { return new Color(x.r * f, x.g * f, x.b * f, x.a * f); }
		public static Color operator *(float f, Color x) { return x * f; }
		/// <summary>Approximate equality as Unity's: the four components differ by less than 1e-5 in all.</summary>
		public static bool operator ==(Color x, Color y)
		{
			Color d = x - y;
			return d.r * d.r + d.g * d.g + d.b * d.b + d.a * d.a < 9.99999944E-11f;
		}
		public static bool operator !=(Color x, Color y) { return !(x == y); }

		public override bool Equals(object other) { return other is Color c && r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a); }
		public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
	}

	/// <summary>A colour of four bytes; converts to and from Color both ways.</summary>
	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
		/// <summary>Each component clamped to [0, 1] and rounded to the nearest of 0..255.</summary>
		public static implicit operator Color32(Color c) { return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a)); }

		static byte ToByte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }
	}
}
