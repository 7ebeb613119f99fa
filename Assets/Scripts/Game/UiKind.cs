namespace GuildRoomEdit
{
	/// <summary>
	/// Windows of the guild room edit WindowFactory the client opens by kind.
	/// </summary>
	public enum UiKind
	{
		/// <summary>The furniture palette, the edit screen's main window.</summary>
		GUILD_ROOM_PALETTE = 0,
	}
}
