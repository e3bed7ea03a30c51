// Stand-in for the Unity engine's math types (Vector2, Vector3, Quaternion, Color, Bounds, Random,
// Time): only the members the scripts and the host call.
using System;

namespace UnityEngine
{
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2 (float p_x, float p_y) { x = p_x; y = p_y; }

		public static Vector2 zero { get { return new Vector2 (0, 0); } }
		public static Vector2 one { get { return new Vector2 (1, 1); } }

		public static Vector2 operator + (Vector2 p_a, Vector2 p_b) { return new Vector2 (p_a.x + p_b.x, p_a.y + p_b.y); }
		public static Vector2 operator - (Vector2 p_a, Vector2 p_b) { return new Vector2 (p_a.x - p_b.x, p_a.y - p_b.y); }
		public static Vector2 operator * (Vector2 p_a, float p_f) { return new Vector2 (p_a.x * p_f, p_a.y * p_f); }
		/// <summary>
		/// Both components are compared exactly here, whereas Unity's Vector2 == also counts nearly
		/// equal vectors as equal, within a tiny tolerance.
		/// </summary>
		public static bool operator == (Vector2 p_a, Vector2 p_b) { return p_a.x == p_b.x && p_a.y == p_b.y; }
		public static bool operator != (Vector2 p_a, Vector2 p_b) { return !(p_a == p_b); }
		public static implicit operator Vector2 (Vector3 p_v) { return new Vector2 (p_v.x, p_v.y); }
		public static implicit operator Vector3 (Vector2 p_v) { return new Vector3 (p_v.x, p_v.y, 0); }

		public override bool Equals (object p_other) { return p_other is Vector2 && this == (Vector2)p_other; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode (); }
		public override string ToString () { return string.Format ("({0:0.##}, {1:0.##})", x, y); }
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float p_x, float p_y, float p_z) { x = p_x; y = p_y; z = p_z; }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public static Vector3 operator + (Vector3 p_a, Vector3 p_b) { return new Vector3 (p_a.x + p_b.x, p_a.y + p_b.y, p_a.z + p_b.z); }
		public static Vector3 operator - (Vector3 p_a, Vector3 p_b) { return new Vector3 (p_a.x - p_b.x, p_a.y - p_b.y, p_a.z - p_b.z); }
		public static Vector3 operator - (Vector3 p_a) { return new Vector3 (-p_a.x, -p_a.y, -p_a.z); }
		public static Vector3 operator * (Vector3 p_a, float p_f) { return new Vector3 (p_a.x * p_f, p_a.y * p_f, p_a.z * p_f); }

		public static Vector3 Scale (Vector3 p_a, Vector3 p_b) { return new Vector3 (p_a.x * p_b.x, p_a.y * p_b.y, p_a.z * p_b.z); }

		public static float Distance (Vector3 p_a, Vector3 p_b) {
			Vector3 d = p_a - p_b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		/// <summary>
		/// t is clamped to 0..1, as Unity's Lerp does.
		/// </summary>
		public static Vector3 Lerp (Vector3 p_a, Vector3 p_b, float p_t) {
			return p_a + (p_b - p_a) * Math.Clamp (p_t, 0f, 1f);
		}

		public override string ToString () { return string.Format ("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public struct Quaternion {
		/// <summary>
		/// An empty value with no components here, whereas Unity's identity holds (0, 0, 0, 1).
		/// </summary>
		public static Quaternion identity { get { return new Quaternion (); } }
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float p_r, float p_g, float p_b, float p_a) { r = p_r; g = p_g; b = p_b; a = p_a; }

		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static Color grey { get { return new Color (0.5f, 0.5f, 0.5f, 1); } }

		public override string ToString () { return string.Format ("RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a); }
	}

	public struct Bounds {
		public Vector3 center;
		public Vector3 extents;

		public Bounds (Vector3 p_center, Vector3 p_size) { center = p_center; extents = p_size * 0.5f; }

		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public void Encapsulate (Vector3 p_point) {
			Vector3 lo = min;
			Vector3 hi = max;
			lo = new Vector3 (Math.Min (lo.x, p_point.x), Math.Min (lo.y, p_point.y), Math.Min (lo.z, p_point.z));
			hi = new Vector3 (Math.Max (hi.x, p_point.x), Math.Max (hi.y, p_point.y), Math.Max (hi.z, p_point.z));
			center = (lo + hi) * 0.5f;
			extents = (hi - lo) * 0.5f;
		}

		public bool Intersects (Bounds p_other) {
			return min.x <= p_other.max.x && max.x >= p_other.min.x
				&& min.y <= p_other.max.y && max.y >= p_other.min.y
				&& min.z <= p_other.max.z && max.z >= p_other.min.z;
		}
	}

	public static class Random {
		private static System.Random s_random = new System.Random ();

		public static void InitState (int p_seed) { s_random = new System.Random (p_seed); }

		/// <summary>
		/// The upper bound is exclusive for integers, inclusive for floats.
		/// </summary>
		public static int Range (int p_min, int p_max) { return s_random.Next (p_min, p_max); }
		public static float Range (float p_min, float p_max) { return p_min + (float)s_random.NextDouble () * (p_max - p_min); }
	}

	public static class Time {
		/// <summary>
		/// One fixed step of 0.02 s a frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		/// <summary>
		/// A writable field that Engine.Frame advances each frame, whereas Unity's Time.time is a
		/// read-only property.
		/// </summary>
		public static float time;
	}
}
