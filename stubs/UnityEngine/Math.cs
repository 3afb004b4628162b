// Stand-in for the Unity engine, not the engine: vectors, Mathf and Random as the scripts use them.
using System;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 one
		{
			get { return new Vector2(1, 1); }
		}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator *(Vector2 a, float d)
		{
			return new Vector2(a.x * d, a.y * d);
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

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public override string ToString()
		{
			return $"({x:0.##}, {y:0.##}, {z:0.##})";
		}
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public override string ToString()
		{
			return $"({x:0.###}, {y:0.###}, {z:0.###}, {w:0.###})";
		}
	}

	public static class Mathf
	{
		// Перестановка для шума: одна и та же при каждом запуске.
		static readonly int[] perm = Shuffle();

		public static float Sin(float f)
		{
			return MathF.Sin(f);
		}

		public static float Repeat(float t, float length)
		{
			return Math.Clamp(t - MathF.Floor(t / length) * length, 0, length);
		}

		// Градиентный шум Перлина на плоскости, примерно от 0 до 1.
		public static float PerlinNoise(float x, float y)
		{
			int xi = (int)MathF.Floor(x) & 255, yi = (int)MathF.Floor(y) & 255;
			float xf = x - MathF.Floor(x), yf = y - MathF.Floor(y);
			float u = Fade(xf), v = Fade(yf);
			int a = perm[xi] + yi, b = perm[xi + 1] + yi;
			float bottom = Lerp(Grad(perm[a], xf, yf), Grad(perm[b], xf - 1, yf), u);
			float top = Lerp(Grad(perm[a + 1], xf, yf - 1), Grad(perm[b + 1], xf - 1, yf - 1), u);
			// This stub clamps the result into 0..1, where Unity's noise can fall slightly outside
			// that range. The values also come from this stub's own seeded permutation, so they
			// need not match Unity's at the same point.
			return Math.Clamp(Lerp(bottom, top, v) * 0.7071f + 0.5f, 0, 1);
		}

		static float Fade(float t)
		{
			return t * t * t * (t * (t * 6 - 15) + 10);
		}

		static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * t;
		}

		static float Grad(int hash, float x, float y)
		{
			float angle = (hash & 7) * MathF.PI / 4;
			return MathF.Cos(angle) * x + MathF.Sin(angle) * y;
		}

		static int[] Shuffle()
		{
			int[] p = Enumerable.Range(0, 256).ToArray();
			var r = new System.Random(1);
			for (int i = 255; i > 0; i--) {
				int j = r.Next(i + 1);
				(p[i], p[j]) = (p[j], p[i]);
			}
			return p.Concat(p).ToArray();
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static float value
		{
			// NextDouble never reaches 1, so value and Range here never return their top, while
			// Unity's include it.
			get { return (float)random.NextDouble(); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}
}
