// A stand-in for the Unity engine (not Unity's code): vectors, colours, rectangles, maths, enums and Transform.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public enum HideFlags { None = 0, DontSave = 52 }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum Space { World, Self }

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }

		public static float Distance(Vector3 a, Vector3 b)
		{
			return ((N.Vector3)(a - b)).Length();
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Mathf.Clamp01(t);
		}

		public static implicit operator N.Vector3(Vector3 v) { return new N.Vector3(v.x, v.y, v.z); }
		public static implicit operator Vector3(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float yMin { get { return y; } }
		public float yMax { get { return y + height; } }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
	}

	// Rotations use System.Numerics; its formulas give the same numbers as Unity's.
	public class Transform : Component
	{
		public Vector3 position;

		public Transform parent;

		N.Quaternion _rotation = N.Quaternion.Identity;

		public Vector3 forward
		{
			get { return N.Vector3.Transform(N.Vector3.UnitZ, _rotation); }
		}

		public void LookAt(Vector3 worldPosition)
		{
			N.Vector3 z = N.Vector3.Normalize(worldPosition - position);
			N.Vector3 x = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, z));
			N.Vector3 y = N.Vector3.Cross(z, x);
			N.Matrix4x4 m = new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1);
			_rotation = N.Quaternion.CreateFromRotationMatrix(m);
		}

		// Unity turns about z, then x, then y.
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			float rad = Mathf.PI / 180;
			N.Quaternion q = N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitY, eulers.y * rad)
				* N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitX, eulers.x * rad)
				* N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitZ, eulers.z * rad);
			_rotation = relativeTo == Space.World ? q * _rotation : _rotation * q;
		}
	}
}
