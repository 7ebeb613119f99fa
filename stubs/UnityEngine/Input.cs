// Stands in for the Unity engine's input, as a device gives it: a start program plays the user's keys and mouse
// (SetKey, MoveMouse); no stick is moved. A change shows in the next frame, the frame whose
// GetKeyDown/GetKeyUp report it (keys and buttons are named as the engine names them: "escape", "i",
// "joystick button 0", the mouse's "mouse 0"; a button of the input settings is pressed by its own name). No
// touch screen: a touch is the mouse's. The stand-in lays out nothing on screen, so the program also names what
// lies under the pointer (pointerObject: a UI object, or null on the field), which the UI libraries' ray casts
// take as their hit. The on-screen keyboard shows once opened and takes what the program types (Type). Android
// Java objects hold fields set on them and call nothing.
using System;
using System.Collections.Generic;
using System.Linq;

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
		// Each key or button held, or let go, with the frame in which that change shows.
		static readonly Dictionary<string, KeyValuePair<bool, int>> keys = new Dictionary<string, KeyValuePair<bool, int>>(StringComparer.OrdinalIgnoreCase);

		public static int touchCount => 0;
		public static Touch[] touches => new Touch[0];
		public static bool touchSupported => false;
		public static Vector3 mousePosition { get; private set; }
		public static bool anyKey => keys.Keys.Any(Held);
		public static DeviceOrientation deviceOrientation => DeviceOrientation.Unknown;

		/// <summary>The object under the pointer as the start program names it (null: the field, no UI object).</summary>
		public static GameObject pointerObject { get; set; }

		public static void SetKey(string name, bool down)
		{
			keys[name] = new KeyValuePair<bool, int>(down, Time.frameCount + 1);
		}

		public static void MoveMouse(Vector3 position)
		{
			mousePosition = position;
		}

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		static bool Held(string name) => keys.TryGetValue(name, out KeyValuePair<bool, int> k) && k.Key && k.Value <= Time.frameCount;
		static bool Changed(string name, bool down) => keys.TryGetValue(name, out KeyValuePair<bool, int> k) && k.Key == down && k.Value == Time.frameCount;
		static string Name(KeyCode key) => key.ToString().ToLowerInvariant();

		public static bool GetKey(KeyCode key) => Held(Name(key));
		public static bool GetKeyDown(KeyCode key) => Changed(Name(key), true);
		public static bool GetKeyUp(KeyCode key) => Changed(Name(key), false);
		public static bool GetKey(string name) => Held(name);
		public static bool GetKeyDown(string name) => Changed(name, true);
		public static bool GetKeyUp(string name) => Changed(name, false);
		public static bool GetMouseButton(int button) => Held("mouse " + button);
		public static bool GetMouseButtonDown(int button) => Changed("mouse " + button, true);
		public static bool GetMouseButtonUp(int button) => Changed("mouse " + button, false);
		public static bool GetButton(string buttonName) => Held(buttonName);
		public static bool GetButtonDown(string buttonName) => Changed(buttonName, true);
		public static bool GetButtonUp(string buttonName) => Changed(buttonName, false);
		// The default input settings' axes, by their keys (held at full tilt): Horizontal the arrows left/right and
		// a/d, Vertical the arrows up/down and w/s; no pad stick is moved.
		public static float GetAxis(string axisName) => axisName == "Horizontal" ? Axis("right", "d") - Axis("left", "a")
			: axisName == "Vertical" ? Axis("up", "w") - Axis("down", "s") : 0f;
		static float Axis(string key, string other) => Held(key) || Held(other) ? 1f : 0f;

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
		// The keyboard on screen: the last one opened, until it is done, cancelled or closed (active = false).
		static TouchScreenKeyboard shown;

		public static bool visible => shown != null && shown.active;
		public static bool isSupported => true;

		TouchScreenKeyboard(string text)
		{
			this.text = text;
		}

		bool open = true;

		public string text { get; set; }
		public bool active { get { return open && !done && !wasCanceled; } set { open = value; } }
		public bool done { get; set; }
		public bool wasCanceled { get; set; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			shown = new TouchScreenKeyboard(text);
			return shown;
		}

		/// <summary>The user types text into the keyboard on screen and presses done; false when none is shown.</summary>
		public static bool Type(string text)
		{
			if (!visible)
			{
				return false;
			}
			shown.text = text;
			shown.done = true;
			return true;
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
		readonly string className;
		// The object the device's web view plugin calls back (its Initialize names it).
		string callbackObject;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		// Of the device's classes, the web view plugin (WebViewAndroid) stands in here: it has no page to show, so a page
		// made visible is closed, as a user closes it: the next frame tells the object that Initialize named. The
		// in-game web view's plugin (WebViewObject) is told its page loaded; its window's own buttons close it.
		public void Call(string methodName, params object[] args)
		{
			if (className == null || !className.EndsWith(".WebViewPlugin"))
			{
				return;
			}
			if (methodName == "Initialize" || methodName == "Init")
			{
				callbackObject = (string)args[0];
			}
			else if (methodName == "LoadURL" || methodName == "PostURL" || methodName == "loadURL" || methodName == "loadUrl")
			{
				Debug.Log("web view: " + args[0]);
				if (methodName.StartsWith("load"))
				{
					// The in-game web view (WebViewObject, its calls in lower case) hears the page it asked for has loaded.
					Tell("OnPageFinished", (string)args[0]);
				}
			}
			else if (methodName == "SetVisibility" && (bool)args[0])
			{
				Tell("OnWebviewClose", string.Empty);
			}
		}

		// The next frame sends the message to the object that Initialize named.
		void Tell(string message, string value)
		{
			string name = callbackObject;
			System.Threading.SynchronizationContext.Current?.Post(_ => GameObject.Find(name)?.SendMessage(message, value, SendMessageOptions.DontRequireReceiver), null);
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
