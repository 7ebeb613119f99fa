// Stands in for the Unity engine's Application, Screen and SystemInfo. Settings (environment variables):
//   UNITY_PERSISTENT_DATA_PATH  persistentDataPath (default: <temp>/unity-persistent), also PlayerPrefs' folder
//   UNITY_RESOURCES_PATH        the Resources folder (see Resources.cs)
//   UNITY_PLATFORM              Application.platform, a RuntimePlatform name (default: the host's player)
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>
		/// Never raised in this stub; Unity raises it when the device runs low on memory.
		/// </summary>
		public static event LowMemoryCallback lowMemory;

		public delegate void LowMemoryCallback();

		public static RuntimePlatform platform
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
				if (!string.IsNullOrEmpty(p) && Enum.TryParse(p, out RuntimePlatform r))
				{
					return r;
				}
				return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}

		public static bool isPlaying => true;
		public static bool isEditor => false;
		public static int targetFrameRate { get; set; } = -1;
		// The game numbers its versions major.minor.revision (InitGameSystem.initGameSystemProc).
		public static string version { get; set; } = "1.0.0";
		public static string identifier { get; set; } = "";
		public static string unityVersion => "5.6.0f1";
		// The machine's language, as the engine reads it (Japanese or English here).
		public static SystemLanguage systemLanguage { get; set; } = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p))
				{
					p = Path.Combine(Path.GetTempPath(), "unity-persistent");
				}
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				string p = Path.Combine(persistentDataPath, "cache");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static string dataPath => Path.GetDirectoryName(Resources.Folder);
		public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

		public static void Quit()
		{
			EngineLoop.QuitRequested = true;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return SceneManagement.SceneManager.LoadSceneAsync(name);
		}

		/// <summary>
		/// Only logs the address; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17,
		WSAPlayerX86 = 18,
		WSAPlayerX64 = 19,
		WSAPlayerARM = 20
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum ThreadPriority
	{
		Low = 0,
		BelowNormal = 1,
		Normal = 2,
		High = 4
	}

	public enum SystemLanguage
	{
		English = 10,
		Japanese = 22,
		Unknown = 42
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 96f;
		public static bool fullScreen { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Landscape;
		public static Rect safeArea => new Rect(0f, 0f, width, height);

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public sealed class Display
	{
		public static Display main { get; } = new Display();

		public int systemWidth => Screen.width;
		public int systemHeight => Screen.height;
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		Landscape = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}

	public static class SystemInfo
	{
		public static string deviceModel => "PC";
		public static string operatingSystem => Environment.OSVersion.ToString();
		public static bool supportsImageEffects => false;
	}
}
