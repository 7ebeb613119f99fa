/// <summary>Server command names the event scripts send.</summary>
public static class EventCommandScript
{
	/// <summary>Moves to a field: field number, then optionally position x, y, z and angle.</summary>
	public const string COMMAND_CHANGE_MAP = GameCommand.MOVEMENT_FIELD;
}
