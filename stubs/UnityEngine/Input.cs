// Stands in for the Unity engine's input: no touches, no keys, no buttons, the mouse at the origin; a
// TouchScreenKeyboard holds its text; Android Java objects hold fields set on them and call nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum DeviceOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		FaceUp,
		FaceDown
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32,
		I = 105,
		K = 107,
		L = 108,
		O = 111
	}

	public static class Input
	{
		public static int touchCount => 0;
		public static Touch[] touches => new Touch[0];
		public static bool touchSupported => false;
		public static Vector3 mousePosition => Vector3.zero;
		public static bool anyKey => false;
		public static DeviceOrientation deviceOrientation => DeviceOrientation.Unknown;

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		public static bool GetKey(KeyCode key) => false;
		public static bool GetKeyDown(KeyCode key) => false;
		public static bool GetKeyUp(KeyCode key) => false;
		public static bool GetKey(string name) => false;
		public static bool GetKeyDown(string name) => false;
		public static bool GetKeyUp(string name) => false;
		public static bool GetMouseButton(int button) => false;
		public static bool GetMouseButtonDown(int button) => false;
		public static bool GetMouseButtonUp(int button) => false;
		public static bool GetButton(string buttonName) => false;
		public static bool GetButtonDown(string buttonName) => false;
		public static bool GetButtonUp(string buttonName) => false;
		public static float GetAxis(string axisName) => 0f;

		public static void ResetInputAxes()
		{
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress
	}

	public sealed class TouchScreenKeyboard
	{
		public static bool visible { get; private set; }
		public static bool isSupported => false;

		TouchScreenKeyboard(string text)
		{
			this.text = text;
		}

		public string text { get; set; }
		public bool active { get; set; } = true;
		public bool done { get; set; }
		public bool wasCanceled { get; set; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			return new TouchScreenKeyboard(text);
		}
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			return false;
		}
	}

	public enum FullScreenMovieControlMode
	{
		Full,
		Minimal,
		CancelOnInput,
		Hidden
	}

	public class AndroidJavaObject : IDisposable
	{
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public T Call<T>(string methodName, params object[] args) => default(T);

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public T CallStatic<T>(string methodName, params object[] args) => default(T);

		public T Get<T>(string fieldName) => fields.TryGetValue(fieldName, out object v) ? (T)v : default(T);

		public void Set<T>(string fieldName, T val) => fields[fieldName] = val;

		public T GetStatic<T>(string fieldName) => Get<T>(fieldName);

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
