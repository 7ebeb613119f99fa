/// <summary>Kind of change sent with a guild room layout edit.</summary>
public enum GuildRoomLayoutChangeType
{
	LAYOUT_CHANGE_PLACEMENT = 0,
	LAYOUT_CHANGE_NEW = 1,
}
