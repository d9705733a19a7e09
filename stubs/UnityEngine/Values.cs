// Stand-in for the engine: vectors, colours and the maths that the scripts call.
using System;
using System.Globalization;

namespace UnityEngine;

public struct Vector3 {
	public float x, y, z;
	public static readonly Vector3 zero = new Vector3(0, 0, 0), up = new Vector3(0, 1, 0), forward = new Vector3(0, 0, 1);

	public Vector3 (float x, float y, float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator * (Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
	public static Vector3 operator / (Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }
	// Equal when closer than the engine's tolerance.
	public static bool operator == (Vector3 a, Vector3 b) { return Dot(a - b, a - b) < 1e-10f; }
	public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }

	internal static float Dot (Vector3 a, Vector3 b) {
		return a.x * b.x + a.y * b.y + a.z * b.z;
	}

	public static float Angle (Vector3 a, Vector3 b) {
		double cos = Dot(a, b) / Math.Sqrt(Dot(a, a) * Dot(b, b));
		return (float)(Math.Acos(Math.Clamp(cos, -1, 1)) * 180 / Math.PI);
	}

	public override string ToString () {
		return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}
}

public struct Vector2 {
	public float x, y;
}

public struct Quaternion {
	public float x, y, z, w;

	public override string ToString () {
		return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
	}
}

public struct Color {
	public float r, g, b, a;
	public static readonly Color red = new Color { r = 1, a = 1 }, white = new Color { r = 1, g = 1, b = 1, a = 1 }, green = new Color { g = 1, a = 1 };

	public override string ToString () {
		return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}
}

public struct Rect {
	public float width;
}

public static class Mathf {
	public static float Lerp (float a, float b, float t) {
		return a + (b - a) * Math.Clamp(t, 0, 1);
	}

	// A critically damped spring, solved exactly over one frame.
	public static float SmoothDamp (float current, float target, ref float velocity, float smoothTime) {
		// Unlike Unity's SmoothDamp, this has no speed cap and no check that stops it overshooting
		// the target.
		float w = 2 / smoothTime, change = current - target, k = (velocity + w * change) * Time.deltaTime;
		float e = MathF.Exp(-w * Time.deltaTime);
		velocity = (velocity - w * k) * e;
		return target + (change + k) * e;
	}
}

public static class Random {
	static readonly System.Random next = new System.Random();

	public static float Range (float min, float max) {
		// Unity's float Range can return max; here NextDouble stays below 1, so max is never
		// reached.
		return min + (max - min) * (float)next.NextDouble();
	}

	// The maximum is excluded; equal ends give that value.
	public static int Range (int min, int max) {
		return next.Next(min, max);
	}

	// A uniform random unit quaternion.
	public static Quaternion rotation {
		get {
			float u = (float)next.NextDouble(), a = 2 * MathF.PI * (float)next.NextDouble(), b = 2 * MathF.PI * (float)next.NextDouble();
			float s = MathF.Sqrt(1 - u), t = MathF.Sqrt(u);
			return new Quaternion { x = s * MathF.Sin(a), y = s * MathF.Cos(a), z = t * MathF.Sin(b), w = t * MathF.Cos(b) };
		}
	}
}
