/// <summary>Analog triggers of a game pad (what a pressed pad button is, when it is a trigger).</summary>
public enum ControllerAnalogTriggers
{
	NONE = 0,
}
