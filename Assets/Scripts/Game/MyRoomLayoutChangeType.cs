/// <summary>
/// Kind of change sent with a room layout edit: a piece already in the layout moved, or a piece
/// newly placed (the numbers of the guild room's GuildRoomLayoutChangeType).
/// </summary>
public enum MyRoomLayoutChangeType
{
	Position = GuildRoomLayoutChangeType.LAYOUT_CHANGE_PLACEMENT,
	Placement = GuildRoomLayoutChangeType.LAYOUT_CHANGE_NEW
}
