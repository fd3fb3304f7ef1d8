// Stand-in for the game engine (UnityEngine 4.x): vectors, rectangles, colours and math helpers.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float a_X, float a_Y, float a_Z)
		{
			x = a_X;
			y = a_Y;
			z = a_Z;
		}

		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return magnitude > 1e-5f ? this * (1 / magnitude) : zero; } }

		public float this[int a_Axis]
		{
			// Any axis other than 0 or 1 reaches z here, unlike Unity, which throws on a bad
			// index.
			get { return a_Axis == 0 ? x : a_Axis == 1 ? y : z; }
			set
			{
				if (a_Axis == 0) { x = value; } else if (a_Axis == 1) { y = value; } else { z = value; }
			}
		}

		public static float Distance(Vector3 a_From, Vector3 a_To)
		{
			return (a_To - a_From).magnitude;
		}

		public static Vector3 operator +(Vector3 a_Left, Vector3 a_Right) { return new Vector3(a_Left.x + a_Right.x, a_Left.y + a_Right.y, a_Left.z + a_Right.z); }
		public static Vector3 operator -(Vector3 a_Left, Vector3 a_Right) { return new Vector3(a_Left.x - a_Right.x, a_Left.y - a_Right.y, a_Left.z - a_Right.z); }
		public static Vector3 operator *(Vector3 a_Vector, float a_Factor) { return new Vector3(a_Vector.x * a_Factor, a_Vector.y * a_Factor, a_Vector.z * a_Factor); }
		/// <summary>
		/// Exact comparison, unlike Unity's ==, which allows a small tolerance.
		/// </summary>
		public static bool operator ==(Vector3 a_Left, Vector3 a_Right) { return a_Left.x == a_Right.x && a_Left.y == a_Right.y && a_Left.z == a_Right.z; }
		public static bool operator !=(Vector3 a_Left, Vector3 a_Right) { return !(a_Left == a_Right); }
		public static implicit operator Vector2(Vector3 a_Vector) { return new Vector2(a_Vector.x, a_Vector.y); }

		public override bool Equals(object a_Other) { return a_Other is Vector3 && this == (Vector3)a_Other; }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float a_X, float a_Y)
		{
			x = a_X;
			y = a_Y;
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float a_X, float a_Y, float a_Width, float a_Height)
		{
			x = a_X;
			y = a_Y;
			width = a_Width;
			height = a_Height;
		}

		public float xMin { get { return x; } }
		public float yMin { get { return y; } }

		public bool Contains(Vector2 a_Point)
		{
			return a_Point.x >= x && a_Point.x < x + width && a_Point.y >= y && a_Point.y < y + height;
		}

		public override string ToString() { return "(" + x + ", " + y + ", " + width + ", " + height + ")"; }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float a_R, float a_G, float a_B)
		{
			r = a_R;
			g = a_G;
			b = a_B;
			a = 1;
		}

		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }

		public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	public static class Mathf
	{
		public static float Round(float a_Value)
		{
			return (float)Math.Round(a_Value);
		}

		public static float Clamp(float a_Value, float a_Min, float a_Max)
		{
			// Throws when min exceeds max, unlike Unity's Mathf.Clamp, which does not.
			return Math.Clamp(a_Value, a_Min, a_Max);
		}
	}
}
