// Stand-in for the Unity engine: vectors, rotations, colours and rectangles, the maths handed to System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public override string ToString () => FormattableString.Invariant ($"({x:0.##}, {y:0.##})");
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 left => new Vector3 (-1, 0, 0);
		public float magnitude => ((N.Vector3)this).Length ();
		public static implicit operator N.Vector3 (Vector3 v) => new N.Vector3 (v.x, v.y, v.z);
		public static implicit operator Vector3 (N.Vector3 v) => new Vector3 (v.X, v.Y, v.Z);
		public static Vector3 operator + (Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
		public static Vector3 operator - (Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;
		public static Vector3 operator - (Vector3 a) => -(N.Vector3)a;
		public static Vector3 operator * (Vector3 a, float f) => (N.Vector3)a * f;
		internal static Vector3 Scale (Vector3 a, Vector3 b) => (N.Vector3)a * (N.Vector3)b;
		public override string ToString () => FormattableString.Invariant ($"({x:0.##}, {y:0.##}, {z:0.##})");
	}

	public struct Quaternion {
		const float Deg = MathF.PI / 180;
		internal N.Quaternion q;
		Quaternion (N.Quaternion q) { this.q = q; }
		public static Quaternion identity => new Quaternion (N.Quaternion.Identity);
		internal Quaternion inverse => new Quaternion (N.Quaternion.Inverse (q));
		// Unity's order: z, then x, then y.
		internal static Quaternion Euler (Vector3 e) => new Quaternion (N.Quaternion.CreateFromYawPitchRoll (e.y * Deg, e.x * Deg, e.z * Deg));
		/// <summary>
		/// The upwards argument is ignored and roll is always zero, which matches Unity only when
		/// upwards is Vector3.up.
		/// </summary>
		public static Quaternion LookRotation (Vector3 forward, Vector3 upwards) => forward.magnitude < 1e-6f ? identity
			: Euler (new Vector3 (-MathF.Asin (forward.y / forward.magnitude) / Deg, MathF.Atan2 (forward.x, forward.z) / Deg, 0));
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (a.q * b.q);
		public static Vector3 operator * (Quaternion r, Vector3 v) => N.Vector3.Transform (v, r.q);

		internal Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * new Vector3 (1, 0, 0);
				float x = MathF.Atan2 (-f.y, MathF.Sqrt (f.x * f.x + f.z * f.z)), y = MathF.Atan2 (f.x, f.z), z = MathF.Atan2 (r.y, u.y);
				if (MathF.Abs (f.y) > 0.9999f) { y = MathF.Atan2 (-r.z, r.x); z = 0; }
				return new Vector3 (Wrap (x), Wrap (y), Wrap (z));
			}
		}
		static float Wrap (float radians) => MathF.Round ((radians / Deg + 360) % 360, 3) % 360;
	}

	/// <summary>
	/// Only r, g and b are kept, whereas Unity's Color also carries an alpha component a.
	/// </summary>
	public struct Color {
		public float r, g, b;
		public Color (float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
		public static Color white => new Color (1, 1, 1);
		public static Color Lerp (Color a, Color b, float t) {
			t = Math.Clamp (t, 0, 1);
			return new Color (a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t);
		}
		public override string ToString () => FormattableString.Invariant ($"({r:0.##}, {g:0.##}, {b:0.##})");
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		internal bool Contains (Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		public override string ToString () => FormattableString.Invariant ($"{x:0},{y:0} {width:0}x{height:0}");
	}

	public static class Mathf {
		public static float Lerp (float a, float b, float t) => a + (b - a) * Math.Clamp (t, 0, 1);
		public static float Sin (float f) => MathF.Sin (f);
	}
}
