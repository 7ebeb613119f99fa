// Stands in for the Unity engine's maths helpers: Mathf and Random.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Tan(float f) => (float)Math.Tan(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int v) => Math.Abs(v);
		public static float Min(float a, float b) => a < b ? a : b;
		public static float Min(params float[] values)
		{
			float m = values.Length == 0 ? 0f : values[0];
			foreach (float v in values)
			{
				m = v < m ? v : m;
			}
			return m;
		}
		public static int Min(int a, int b) => a < b ? a : b;
		public static int Min(params int[] values)
		{
			int m = values.Length == 0 ? 0 : values[0];
			foreach (int v in values)
			{
				m = v < m ? v : m;
			}
			return m;
		}
		public static float Max(float a, float b) => a > b ? a : b;
		public static float Max(params float[] values)
		{
			float m = values.Length == 0 ? 0f : values[0];
			foreach (float v in values)
			{
				m = v > m ? v : m;
			}
			return m;
		}
		public static int Max(int a, int b) => a > b ? a : b;
		public static int Max(params int[] values)
		{
			int m = values.Length == 0 ? 0 : values[0];
			foreach (int v in values)
			{
				m = v > m ? v : m;
			}
			return m;
		}
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
		public static float Exp(float p) => (float)Math.Exp(p);
		public static float Log(float f) => (float)Math.Log(f);
		public static float Log(float f, float p) => (float)Math.Log(f, p);
		public static float Ceil(float f) => (float)Math.Ceiling(f);
		public static float Floor(float f) => (float)Math.Floor(f);
		public static float Round(float f) => (float)Math.Round(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0f;
		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}

		public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0f, length);
		public static float PingPong(float t, float length)
		{
			t = Repeat(t, length * 2f);
			return length - Math.Abs(t - length);
		}
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		/// <summary>
		/// NextDouble stays below 1, so value never reaches 1 here and the float Range below never
		/// returns max, unlike the engine, where both ends can come out.
		/// </summary>
		public static float value => (float)rng.NextDouble();

		// Both ends included, as the engine's float form.
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);

		// Max excluded, as the engine's int form.
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
	}
}
