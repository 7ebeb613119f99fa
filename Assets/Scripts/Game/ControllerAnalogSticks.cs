/// <summary>
/// The game pad's analog inputs, each direction of a stick and each analog trigger as a separate
/// input (PadController.isDown tells whether one is held).
/// </summary>
public enum ControllerAnalogSticks
{
	LEFTSTICK_UP,
	LEFTSTICK_DOWN,
	LEFT,
	Left = LEFT,
	RIGHT,
	Right = RIGHT,
	RIGHT_STICK_LEFT,
	RIGHT_STICK_RIGHT,
	L2,
	R2,
}
