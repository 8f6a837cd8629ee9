// Part of the plain stand-in for the Unity engine (not Unity itself): boxes, rays and random
// numbers with Unity's semantics.
using System;

namespace UnityEngine
{
	/// <summary>An axis-aligned box given by its centre and half sizes (extents).</summary>
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		/// <summary>True for a point inside or on the box.</summary>
		public bool Contains(Vector3 p)
		{
			Vector3 lo = min, hi = max;
			return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
		}

		/// <summary>True when the two boxes overlap or touch.</summary>
		public bool Intersects(Bounds o)
		{
			Vector3 lo = min, hi = max, olo = o.min, ohi = o.max;
			return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && lo.z <= ohi.z && hi.z >= olo.z;
		}

		/// <summary>Grows the box so that it holds the point.</summary>
		public void Encapsulate(Vector3 p)
		{
			Vector3 lo = min, hi = max;
			SetMinMax(new Vector3(MathF.Min(lo.x, p.x), MathF.Min(lo.y, p.y), MathF.Min(lo.z, p.z)),
				new Vector3(MathF.Max(hi.x, p.x), MathF.Max(hi.y, p.y), MathF.Max(hi.z, p.z)));
		}

		public void SetMinMax(Vector3 lo, Vector3 hi) { extents = (hi - lo) * 0.5f; center = lo + extents; }

		/// <summary>Slab test of the ray (in front of its origin) against the box. On a hit, distance is
		/// how far along the ray the box is entered; a ray starting inside or on the box hits it at
		/// distance 0 (whether such a hit counts is the caller's choice).</summary>
		public bool IntersectRay(Ray ray, out float distance)
		{
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			float tMin = 0f, tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
				float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float li = i == 0 ? lo.x : i == 1 ? lo.y : lo.z;
				float hi_ = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
				if (MathF.Abs(di) < 1e-12f)
				{
					// Parallel to this slab: a miss unless the origin lies between its planes.
					if (oi < li || oi > hi_) { distance = 0f; return false; }
					continue;
				}
				float t1 = (li - oi) / di, t2 = (hi_ - oi) / di;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tMin = MathF.Max(tMin, t1);
				tMax = MathF.Min(tMax, t2);
				if (tMin > tMax) { distance = 0f; return false; }
			}
			distance = tMin;
			return true;
		}
	}

	/// <summary>A half line from origin along direction; the direction is kept at length 1.</summary>
	public struct Ray
	{
		Vector3 m_Origin, m_Direction;

		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

		/// <summary>The point distance units along the ray.</summary>
		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
	}

	/// <summary>Random numbers from one shared generator.</summary>
	public static class Random
	{
		static System.Random s_Rng = new System.Random();

		/// <summary>Starts the sequence again from a seed, so a run can be repeated.</summary>
		public static void InitState(int seed) { s_Rng = new System.Random(seed); }

		/// <summary>A number in [0, 1], both ends included.</summary>
		public static float value { get { return s_Rng.Next(0, 16777217) / 16777216f; } }

		/// <summary>A whole number from min up to, not including, max; min when max is not above min.</summary>
		public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }

		/// <summary>A number from min to max, both included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
