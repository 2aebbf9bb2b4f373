// Stand-in for the game engine's maths types (Unity 4 API): vectors, quaternions, colours, Mathf.
// They compute for real; only the members the game calls, plus what these need of each other.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f;
		public static float Abs( float f ) { return Math.Abs(f); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2( float x, float y ) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * (1f / m) : zero; } }

		public static float Dot( Vector3 a, Vector3 b ) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross( Vector3 a, Vector3 b ) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance( Vector3 a, Vector3 b ) { return (a - b).magnitude; }

		public static float Angle( Vector3 from, Vector3 to )
		{
			float d = Dot(from.normalized, to.normalized);
			return (float)Math.Acos(Math.Clamp(d, -1f, 1f)) * Mathf.Rad2Deg;
		}

		// Turns current towards target by at most maxRadiansDelta, its length by at most maxMagnitudeDelta.
		public static Vector3 RotateTowards( Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta )
		{
			float angle = Angle(current, target) / Mathf.Rad2Deg;
			float length = current.magnitude;
			length += Math.Clamp(target.magnitude - length, -maxMagnitudeDelta, maxMagnitudeDelta);
			Vector3 direction = target.normalized;
			if ( angle > maxRadiansDelta ) {
				Vector3 axis = Cross(current, target);
				if ( axis.magnitude < 1e-6f ) axis = up;
				direction = Quaternion.AngleAxis(maxRadiansDelta * Mathf.Rad2Deg, axis) * current.normalized;
			}
			return direction * length;
		}

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *( Vector3 a, float f ) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator *( float f, Vector3 a ) { return a * f; }
		public static bool operator ==( Vector3 a, Vector3 b ) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=( Vector3 a, Vector3 b ) { return !(a == b); }
		public override bool Equals( object o ) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		/// <summary>
		/// Prints two decimals, as the tests' log checks expect; Unity 4's Vector3.ToString prints
		/// one.
		/// </summary>
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static implicit operator Vector4( Vector3 v ) { return new Vector4(v.x, v.y, v.z, 0f); }
		/// <summary>
		/// Two decimals here too, where Unity 4 prints one.
		/// </summary>
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", x, y, z, w); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis( float degrees, Vector3 axis )
		{
			axis = axis.normalized;
			double half = degrees / Mathf.Rad2Deg / 2.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		// Rotates about z, then x, then y, as the engine does.
		public static Quaternion Euler( float x, float y, float z )
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public Vector3 eulerAngles
		{
			get {
				Vector3 f = this * Vector3.forward;
				Vector3 u = this * Vector3.up;
				float ex = (float)Math.Asin(Math.Clamp(-f.y, -1f, 1f)) * Mathf.Rad2Deg;
				float ey = (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg;
				Vector3 unrolledUp = Euler(ex, ey, 0f) * Vector3.up;
				Vector3 unrolledRight = Euler(ex, ey, 0f) * Vector3.right;
				float ez = (float)Math.Atan2(-Vector3.Dot(u, unrolledRight), Vector3.Dot(u, unrolledUp)) * Mathf.Rad2Deg;
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
		}

		static float Wrap( float a ) { a %= 360f; return a < 0f ? a + 360f : a; }

		public static Quaternion Inverse( Quaternion q ) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion LookRotation( Vector3 forward )
		{
			forward = forward.normalized;
			// A zero view vector gives identity silently here; Unity also returns identity but
			// logs a message.
			if ( forward == Vector3.zero ) return identity;
			float yaw = (float)Math.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
			float pitch = (float)Math.Asin(Math.Clamp(-forward.y, -1f, 1f)) * Mathf.Rad2Deg;
			return Euler(pitch, yaw, 0f);
		}

		public void SetLookRotation( Vector3 view ) { this = LookRotation(view); }

		public static float Angle( Quaternion a, Quaternion b )
		{
			float d = Math.Min(Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w), 1f);
			return (float)Math.Acos(d) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Slerp( Quaternion a, Quaternion b, float t )
		{
			t = Math.Clamp(t, 0f, 1f);
			float d = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if ( d < 0f ) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
			float ka = 1f - t, kb = t;
			if ( d < 0.9995f ) {
				double theta = Math.Acos(d);
				ka = (float)(Math.Sin((1 - t) * theta) / Math.Sin(theta));
				kb = (float)(Math.Sin(t * theta) / Math.Sin(theta));
			}
			Quaternion q = new Quaternion(a.x * ka + b.x * kb, a.y * ka + b.y * kb, a.z * ka + b.z * kb, a.w * ka + b.w * kb);
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static Quaternion RotateTowards( Quaternion from, Quaternion to, float maxDegreesDelta )
		{
			float angle = Angle(from, to);
			if ( angle == 0f ) return to;
			return Slerp(from, to, Math.Min(1f, maxDegreesDelta / angle));
		}

		public static Quaternion operator *( Quaternion a, Quaternion b )
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color( float r, float g, float b, float a ) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static bool operator ==( Color x, Color y ) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=( Color x, Color y ) { return !(x == y); }
		public override bool Equals( object o ) { return o is Color c && this == c; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32( byte r, byte g, byte b, byte a ) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color( Color32 c ) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}
}
