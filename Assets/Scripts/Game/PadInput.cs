using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game pad input by game function. Each button function is bound to a pad button (the binding
/// is kept in PlayerPrefs and changed in the pad config window); stick functions read the
/// engine's input axes. With no pad connected nothing reports input.
/// </summary>
public static class PadInput
{
	/// <summary>Game functions a pad input can drive.</summary>
	public enum Axes
	{
		NONE,

		// Bindable buttons (pad config panel)
		ButtonConfirm,
		ButtonCancel,
		ButtonSquare,
		ButtonTriangle,
		ButtonL1,
		ButtonR1,
		ButtonL2,
		ButtonR2,
		ButtonSelect,
		ButtonStart,
		ButtonLeftStick,

		// Field actions (option pad config window)
		JUMP,
		SWIM,
		SYSTEM_RETIRE,
		SENSE,
		CAMERA_RESET,
		BOOST,
		COMBAT,
		CHANGE,
		SYSTEM_MENU,
		SYSTEM_HELP,
		SYSTEM_CHAT,

		// Shortcut slots
		SUBBTN1,
		BTN2,
		BTN3,
		BTN4,
		BTN5,
		BTN6,
		BTN7,

		Attack,
		Pause,
		Forward,
		ZoomIn,
		ZoomOut,

		// Sticks
		Horizontal,
		Vertical,
		LX,
		LY,
		RX,
		RY,

		/// <summary>The confirm button under its other names.</summary>
		DEC = ButtonConfirm,
		CIRCLE = ButtonConfirm,
		Cancel = ButtonCancel,
		XAxis = LX,
		YAxis = LY,
		CameraX = RX,
		CameraY = RY,
	}

	private const string PREFS_KEY_PREFIX = "PadConfig_";

	/// <summary>Default pad button of each bindable function (engine joystick button numbers).</summary>
	private static readonly Dictionary<Axes, int> DEFAULT_MAP = new Dictionary<Axes, int>
	{
		{ Axes.ButtonConfirm, 0 },
		{ Axes.ButtonCancel, 1 },
		{ Axes.ButtonSquare, 2 },
		{ Axes.ButtonTriangle, 3 },
		{ Axes.ButtonL1, 4 },
		{ Axes.ButtonR1, 5 },
		{ Axes.ButtonSelect, 6 },
		{ Axes.ButtonStart, 7 },
		{ Axes.ButtonLeftStick, 8 },
		{ Axes.ButtonL2, 10 },
		{ Axes.ButtonR2, 11 },
	};

	/// <summary>
	/// Functions that act through a bindable button: field actions and shortcuts follow whatever
	/// pad button that button is bound to.
	/// </summary>
	private static readonly Dictionary<Axes, Axes> FUNCTION_BUTTON = new Dictionary<Axes, Axes>
	{
		{ Axes.Attack, Axes.ButtonConfirm },
		{ Axes.JUMP, Axes.ButtonCancel },
		{ Axes.SWIM, Axes.ButtonCancel },
		{ Axes.SENSE, Axes.ButtonTriangle },
		{ Axes.SUBBTN1, Axes.ButtonSquare },
		{ Axes.BOOST, Axes.ButtonR2 },
		{ Axes.COMBAT, Axes.ButtonL2 },
		{ Axes.CHANGE, Axes.ButtonLeftStick },
		{ Axes.CAMERA_RESET, Axes.ButtonLeftStick },
		{ Axes.ZoomIn, Axes.ButtonR1 },
		{ Axes.ZoomOut, Axes.ButtonL1 },
		{ Axes.SYSTEM_MENU, Axes.ButtonStart },
		{ Axes.Pause, Axes.ButtonStart },
		{ Axes.SYSTEM_HELP, Axes.ButtonSelect },
		{ Axes.SYSTEM_CHAT, Axes.ButtonSelect },
		{ Axes.SYSTEM_RETIRE, Axes.ButtonCancel },
	};

	/// <summary>Engine input axis each stick function reads.</summary>
	private static readonly Dictionary<Axes, string> AXIS_NAME = new Dictionary<Axes, string>
	{
		{ Axes.Horizontal, "Horizontal" },
		{ Axes.Vertical, "Vertical" },
		{ Axes.LX, "LeftStickX" },
		{ Axes.LY, "LeftStickY" },
		{ Axes.RX, "RightStickX" },
		{ Axes.RY, "RightStickY" },
	};

	private static Dictionary<Axes, int> buttonMap;

	private static Dictionary<Axes, int> ButtonMap
	{
		get
		{
			if (buttonMap == null)
			{
				buttonMap = new Dictionary<Axes, int>();
				foreach (KeyValuePair<Axes, int> pair in DEFAULT_MAP)
				{
					buttonMap[pair.Key] = PlayerPrefs.GetInt(PREFS_KEY_PREFIX + pair.Key, pair.Value);
				}
			}
			return buttonMap;
		}
	}

	/// <summary>Pad input is ignored while no pad is in use.</summary>
	public static bool IsDisable()
	{
		return !PadController.inst.PadAttached();
	}

	/// <returns>Pad button bound to the function, or -1 when it has none.</returns>
	public static int Axes2ButtonID(Axes axes)
	{
		Axes button;
		if (FUNCTION_BUTTON.TryGetValue(axes, out button))
		{
			axes = button;
		}
		int id;
		return ButtonMap.TryGetValue(axes, out id) ? id : -1;
	}

	public static bool GetButtonDown(Axes axes)
	{
		return PadController.inst.GetButtonDown(Axes2ButtonID(axes));
	}

	public static bool GetButtonUp(Axes axes)
	{
		return PadController.inst.GetButtonUp(Axes2ButtonID(axes));
	}

	public static bool GetButton(Axes axes)
	{
		return PadController.inst.GetButton(Axes2ButtonID(axes));
	}

	/// <returns>-1..1 for a stick function, 0 for any other.</returns>
	public static float GetAxis(Axes axes)
	{
		string name;
		if (!AXIS_NAME.TryGetValue(axes, out name))
		{
			return 0f;
		}
		return PadController.inst.GetAxis(name);
	}

	/// <summary>The system menu button was pressed this frame.</summary>
	public static bool GetMenuButton()
	{
		return GetButtonDown(Axes.SYSTEM_MENU);
	}

	/// <summary>
	/// Binds a pad button to a function. When another function held that button the two swap:
	/// exAxes / exButton tell which function now has which button, and true is returned.
	/// </summary>
	public static bool ExchangeAxesMap(Axes function, ControllerButtons button, ControllerAnalogTriggers trigger, out Axes exAxes, out ControllerButtons exButton)
	{
		exAxes = Axes.NONE;
		exButton = ControllerButtons.NONE;

		int oldId;
		if (!ButtonMap.TryGetValue(function, out oldId))
		{
			return false;
		}
		int newId = PadController.Controller2ButtonID(button, trigger);
		if (newId < 0 || newId == oldId)
		{
			return false;
		}

		bool exchanged = false;
		foreach (KeyValuePair<Axes, int> pair in ButtonMap)
		{
			if (pair.Key != function && pair.Value == newId)
			{
				exAxes = pair.Key;
				exButton = PadController.ButtonID2Button(oldId);
				exchanged = true;
				break;
			}
		}

		if (exchanged)
		{
			ButtonMap[exAxes] = oldId;
		}
		ButtonMap[function] = newId;
		Save();
		return exchanged;
	}

	/// <summary>Back to the default bindings, saved.</summary>
	public static void SetDefaultWithSave()
	{
		buttonMap = new Dictionary<Axes, int>(DEFAULT_MAP);
		Save();
	}

	private static void Save()
	{
		foreach (KeyValuePair<Axes, int> pair in ButtonMap)
		{
			PlayerPrefs.SetInt(PREFS_KEY_PREFIX + pair.Key, pair.Value);
		}
		PlayerPrefs.Save();
	}
}
