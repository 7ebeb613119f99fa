/// <summary>
/// State of a production slot of a guild room house (GuildRoomHouseSlotInfo.state).
/// </summary>
public static class GuildRoomHouseSloteState
{
	/// <summary>Nothing is being made.</summary>
	public const int Empty = 0;
	/// <summary>A recipe is being made.</summary>
	public const int Making = 1;
	/// <summary>The product is finished and waits to be taken.</summary>
	public const int Complete = 2;
}
