/// <summary>Buttons of a game pad.</summary>
public enum ControllerButtons
{
	NONE = 0,
}
