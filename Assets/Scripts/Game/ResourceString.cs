namespace MyRoomEnter
{
	/// <summary>Prefab and server command names of the room entrance screens.</summary>
	public static class ResourceString
	{
		/// <summary>Prefab of the window that opens (buys) a room, chosen from the room select screen.</summary>
		public const string ROOM_SELECT_WINDOW_PATH = "MyRoomEnter/RoomOpen";

		/// <summary>Moves to a field entrance: field number, position x, y, z and angle.</summary>
		public const string DO_MOVE_FIELD_COMMAND_NAME = GameCommand.MOVEMENT_FIELD;
	}
}
