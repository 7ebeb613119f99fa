// Stands in for the Unity engine's Debug (log lines go to the console: standard output, errors to standard
// error) and Time (advanced by EngineLoop.Frame).
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Debug
	{
		// A player is a release build unless run as a development build (UNITY_DEVELOPMENT_BUILD=1).
		public static bool isDebugBuild => Environment.GetEnvironmentVariable("UNITY_DEVELOPMENT_BUILD") == "1";

		/// <summary>
		/// The context object is ignored in this stub; in Unity it links the console entry to that
		/// object in the editor.
		/// </summary>
		static void Write(LogType type, object message, Object context)
		{
			string line = (message == null ? "Null" : message.ToString());
			if (type == LogType.Log)
			{
				Console.Out.WriteLine(line);
			}
			else
			{
				Console.Error.WriteLine(type + ": " + line);
			}
		}

		public static void Log(object message) => Write(LogType.Log, message, null);
		public static void Log(object message, Object context) => Write(LogType.Log, message, context);
		public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args), null);
		public static void LogWarning(object message) => Write(LogType.Warning, message, null);
		public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, context);
		public static void LogError(object message) => Write(LogType.Error, message, null);
		public static void LogError(object message, Object context) => Write(LogType.Error, message, context);
		public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args), null);
		public static void LogException(Exception exception) => Write(LogType.Exception, exception, null);
		public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception, context);

		public static void Assert(bool condition)
		{
			if (!condition)
			{
				Write(LogType.Assert, "Assertion failed", null);
			}
		}

		public static void Assert(bool condition, object message)
		{
			if (!condition)
			{
				Write(LogType.Assert, message, null);
			}
		}
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static float levelLoadTime;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// Equal to time in this stub; Unity's fixedTime moves on only in fixedDeltaTime steps, as
		/// fixed updates run.
		/// </summary>
		public static float fixedTime => time;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
		public static float timeSinceLevelLoad => time - levelLoadTime;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void LevelLoaded()
		{
			levelLoadTime = time;
		}
	}
}
