using UnityEngine;

/// <summary>
/// Reads the game pad through the engine input: buttons by number ("joystick button N"), sticks
/// and triggers by axis. A pad counts as attached once any of its inputs has been seen.
/// </summary>
public class PadController
{
	/// <summary>Pad buttons read (engine joystick buttons 0..19).</summary>
	public const int BUTTON_COUNT = 20;

	/// <summary>A stick or trigger counts as held beyond this deflection.</summary>
	private const float ANALOG_THRESHOLD = 0.5f;

	private static PadController instance;

	public static PadController inst
	{
		get
		{
			if (instance == null)
			{
				instance = new PadController();
			}
			return instance;
		}
	}

	private bool attached;

	public bool PadAttached()
	{
		// A button pressed this frame shows the pad too, so its first press is not lost.
		return attached || firstInputButtonID >= 0;
	}

	/// <summary>The lowest-numbered button pressed this frame, or -1.</summary>
	public int firstInputButtonID
	{
		get
		{
			for (int i = 0; i < BUTTON_COUNT; ++i)
			{
				if (GetButtonDown(i))
				{
					return i;
				}
			}
			return -1;
		}
	}

	public bool GetButtonDown(int id)
	{
		return IsButtonID(id) && Seen(Input.GetKeyDown(ButtonName(id)));
	}

	public bool GetButtonUp(int id)
	{
		return IsButtonID(id) && Seen(Input.GetKeyUp(ButtonName(id)));
	}

	public bool GetButton(int id)
	{
		return IsButtonID(id) && Seen(Input.GetKey(ButtonName(id)));
	}

	public float GetAxis(string axisName)
	{
		float value = Input.GetAxis(axisName);
		Seen(value != 0f);
		return value;
	}

	/// <summary>Whether a stick direction or analog trigger is held.</summary>
	public bool isDown(ControllerAnalogSticks stick)
	{
		switch (stick)
		{
		case ControllerAnalogSticks.LEFTSTICK_UP:
			return GetAxis("Vertical") > ANALOG_THRESHOLD;
		case ControllerAnalogSticks.LEFTSTICK_DOWN:
			return GetAxis("Vertical") < -ANALOG_THRESHOLD;
		case ControllerAnalogSticks.LEFT:
			return GetAxis("Horizontal") < -ANALOG_THRESHOLD;
		case ControllerAnalogSticks.RIGHT:
			return GetAxis("Horizontal") > ANALOG_THRESHOLD;
		case ControllerAnalogSticks.RIGHT_STICK_LEFT:
			return GetAxis("RightStickX") < -ANALOG_THRESHOLD;
		case ControllerAnalogSticks.RIGHT_STICK_RIGHT:
			return GetAxis("RightStickX") > ANALOG_THRESHOLD;
		case ControllerAnalogSticks.L2:
			return GetAxis("LeftTrigger") > ANALOG_THRESHOLD;
		case ControllerAnalogSticks.R2:
			return GetAxis("RightTrigger") > ANALOG_THRESHOLD;
		}
		return false;
	}

	/// <summary>A pressed pad button as the config's button value (button number + 1; NONE is 0).</summary>
	public bool ButtonID2Controller(int id, out ControllerButtons buttons, out ControllerAnalogTriggers triggers)
	{
		buttons = ButtonID2Button(id);
		triggers = ControllerAnalogTriggers.NONE;
		return buttons != ControllerButtons.NONE;
	}

	/// <summary>Label of a pad button as shown in the config window.</summary>
	public string ButtonID2SymbolString(int id)
	{
		return IsButtonID(id) ? (id + 1).ToString() : string.Empty;
	}

	public static ControllerButtons ButtonID2Button(int id)
	{
		return IsButtonID(id) ? (ControllerButtons)(id + 1) : ControllerButtons.NONE;
	}

	/// <returns>The pad button number of a config button value, or -1.</returns>
	public static int Controller2ButtonID(ControllerButtons buttons, ControllerAnalogTriggers triggers)
	{
		int id = (int)buttons - 1;
		return IsButtonID(id) ? id : -1;
	}

	private static bool IsButtonID(int id)
	{
		return 0 <= id && id < BUTTON_COUNT;
	}

	private static string ButtonName(int id)
	{
		return "joystick button " + id;
	}

	private bool Seen(bool input)
	{
		if (input)
		{
			attached = true;
		}
		return input;
	}
}
