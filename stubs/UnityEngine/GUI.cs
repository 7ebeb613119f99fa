// Stands in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle, Event): debug
// windows draw with it from OnGUI, which this engine never calls; called anyway, buttons are not pressed and
// text fields keep their text.
using System;

namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		Repaint = 7,
		Layout = 8
	}

	public sealed class Event
	{
		/// <summary>
		/// Always the same object, whose type stays Layout unless set, while Unity's Event.current
		/// changes with each GUI event and is null outside OnGUI.
		/// </summary>
		public static Event current { get; } = new Event();

		public EventType type { get; set; } = EventType.Layout;
	}

	public sealed class GUIStyle
	{
		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			fixedWidth = other.fixedWidth;
			fontSize = other.fontSize;
		}

		public float fixedWidth { get; set; }
		public int fontSize { get; set; }
	}

	public sealed class GUISkin : Object
	{
		public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
		public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle();
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption(float value)
		{
			this.value = value;
		}

		internal float value { get; }
	}

	public static class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();

		public static bool Button(Rect position, string text)
		{
			return false;
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) => new GUILayoutOption(width);
		public static GUILayoutOption Height(float height) => new GUILayoutOption(height);
		public static bool Button(string text, params GUILayoutOption[] options) => false;
		public static bool RepeatButton(string text, params GUILayoutOption[] options) => false;
		public static string TextField(string text, params GUILayoutOption[] options) => text;
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
		public static void EndScrollView() { }
	}
}
