// Stand-in for the Unity engine (not Unity's code): value types, maths, time, screen and pointer input.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float a_x, float a_y)
		{
			x = a_x;
			y = a_y;
		}

		public static Vector2 one => new Vector2(1, 1);

		public static implicit operator Vector3(Vector2 a_v) => new Vector3(a_v.x, a_v.y, 0);
		public static implicit operator Vector2(Vector3 a_v) => new Vector2(a_v.x, a_v.y);
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float a_x, float a_y, float a_z)
		{
			x = a_x;
			y = a_y;
			z = a_z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 down => new Vector3(0, -1, 0);

		public float this[int a_index] => a_index == 0 ? x : a_index == 1 ? y : z;
		public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static Vector3 operator +(Vector3 a_a, Vector3 a_b) => new Vector3(a_a.x + a_b.x, a_a.y + a_b.y, a_a.z + a_b.z);
		public static Vector3 operator -(Vector3 a_a, Vector3 a_b) => new Vector3(a_a.x - a_b.x, a_a.y - a_b.y, a_a.z - a_b.z);
		public static Vector3 operator *(Vector3 a_v, float a_f) => new Vector3(a_v.x * a_f, a_v.y * a_f, a_v.z * a_f);
		public static Vector3 operator *(float a_f, Vector3 a_v) => a_v * a_f;
		public static Vector3 operator /(Vector3 a_v, float a_f) => new Vector3(a_v.x / a_f, a_v.y / a_f, a_v.z / a_f);

		public static Vector3 Scale(Vector3 a_a, Vector3 a_b) => new Vector3(a_a.x * a_b.x, a_a.y * a_b.y, a_a.z * a_b.z);
		public static Vector3 Lerp(Vector3 a_a, Vector3 a_b, float a_t) => a_a + (a_b - a_a) * Mathf.Clamp(a_t, 0, 1);
	}

	public struct Quaternion
	{
		public float w;

		/// <summary>
		/// Holds only w, unlike Unity's four-component quaternion, so no rotation can be expressed.
		/// </summary>
		public static Quaternion identity => new Quaternion { w = 1 };
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float a_r, float a_g, float a_b, float a_a = 1)
		{
			r = a_r;
			g = a_g;
			b = a_b;
			a = a_a;
		}

		public static Color white => new Color(1, 1, 1);
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 a_center, Vector3 a_size)
		{
			center = a_center;
			size = a_size;
		}

		public Vector3 extents => size * 0.5f;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;

		// boxes that only touch don't intersect
		public bool Intersects(Bounds a_other)
		{
			// Unity's Intersects, unlike this one, compares with <= and >= and so counts boxes
			// that only touch as intersecting.
			for (int i = 0; i < 3; i++)
			{
				if (min[i] >= a_other.max[i] || a_other.min[i] >= max[i])
				{
					return false;
				}
			}

			return true;
		}

		public bool Contains(Vector3 a_point)
		{
			for (int i = 0; i < 3; i++)
			{
				if (a_point[i] < min[i] || a_point[i] > max[i])
				{
					return false;
				}
			}

			return true;
		}
	}

	public static class Mathf
	{
		public static int FloorToInt(float a_f) => (int)System.Math.Floor(a_f);
		public static float Abs(float a_f) => System.Math.Abs(a_f);
		public static float Clamp(float a_value, float a_min, float a_max) => System.Math.Clamp(a_value, a_min, a_max);
		public static int Max(int a_a, int a_b) => System.Math.Max(a_a, a_b);
		public static float Max(float a_a, float a_b) => System.Math.Max(a_a, a_b);
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();

		// max excluded; min when the range is empty
		public static int Range(int a_min, int a_max) => a_max > a_min ? s_random.Next(a_min, a_max) : a_min;

		// both ends included
		public static float Range(float a_min, float a_max) => a_min + (a_max - a_min) * (s_random.Next(0x1000001) / (float)0x1000000);
	}

	public static class Debug
	{
		public static void Log(object a_message)
		{
			System.Console.WriteLine(a_message);
		}
	}

	// each frame lasts 1/60 s of game time, scaled by timeScale
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime => timeScale / 60f;
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 480 × 800 here; Unity reports the real screen or window size.
		/// </summary>
		public static int width => 480;
		public static int height => 800;
	}

	// the pointer state that the host sets; the button edges are between frames
	public static class Input
	{
		internal static bool s_held;
		internal static bool s_heldBefore;

		public static Vector3 mousePosition { get; internal set; }

		/// <summary>
		/// The button index is ignored, so every button reports the one pointer state, unlike
		/// Unity, which tracks buttons 0, 1 and 2 separately.
		/// </summary>
		public static bool GetMouseButtonDown(int a_button) => s_held && !s_heldBefore;
		public static bool GetMouseButton(int a_button) => s_held;
		public static bool GetMouseButtonUp(int a_button) => !s_held && s_heldBefore;
	}
}
