// Stand-in for the Unity engine, not the real thing: value types and small services (time,
// randomness, saved settings in memory, logging printed to the console).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public float magnitude => MathF.Sqrt(x * x + y * y);
		public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : new Vector2(0f, 0f);

		public void Normalize() => this = normalized;

		public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator *(float d, Vector2 a) => a * d;
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);
		public static Vector3 back => new Vector3(0f, 0f, -1f);
		public static Vector3 left => new Vector3(-1f, 0f, 0f);
		public static Vector3 right => new Vector3(1f, 0f, 0f);

		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			if (n == 0f)
				return v;
			var u = new Vector3(q.x, q.y, q.z) / n;
			float s = q.w / n;
			var cross = new Vector3(u.y * v.z - u.z * v.y, u.z * v.x - u.x * v.z, u.x * v.y - u.y * v.x);
			return 2f * Vector3.Dot(u, v) * u + (s * s - Vector3.Dot(u, u)) * v + 2f * s * cross;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color red => new Color(1f, 0f, 0f);
		public static Color yellow => new Color(1f, 0.92f, 0.016f);
		public static Color green => new Color(0f, 1f, 0f);
		public static Color black => new Color(0f, 0f, 0f);
		public static Color white => new Color(1f, 1f, 1f);
	}

	public static class Mathf
	{
		public static float MoveTowards(float current, float target, float maxDelta) =>
			Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;

		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) => rng = new System.Random(seed);

		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

		/// <summary>
		/// NextDouble never returns 1, so max itself is never returned here, unlike Unity, whose
		/// float Range includes max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = Range(0f, 2f * MathF.PI), r = MathF.Sqrt(Range(0f, 1f));
				return new Vector2(r * MathF.Cos(angle), r * MathF.Sin(angle));
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), angle = Range(0f, 2f * MathF.PI), r = MathF.Sqrt(1f - z * z);
				return new Vector3(r * MathF.Cos(angle), r * MathF.Sin(angle), z);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time => (float)Engine.now;
		public static float timeScale { get; set; } = 1f;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Settings live only in memory and are lost when the process ends, unlike Unity, which
		/// saves PlayerPrefs to storage.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => prefs[key] = value;
		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static void DeleteAll() => prefs.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Application
	{
		/// <summary>
		/// This is a fixed value here, unlike Unity, which reads the identifier from the project's
		/// player settings.
		/// </summary>
		public static string identifier => "com.example.bikeparking";
		/// <summary>
		/// This only prints the URL, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
	}

	public static class Resources
	{
		/// <summary>
		/// This does nothing here, unlike Unity, which unloads unreferenced assets and returns an
		/// operation to track.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
	public class HideInInspector : Attribute { }
}
