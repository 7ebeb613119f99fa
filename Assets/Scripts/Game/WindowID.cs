namespace GuildRoomEdit
{
	/// <summary>Window ids of the guild room editor's WindowFactory that its main menu opens.</summary>
	public enum WindowID
	{
		ResetClearMenu = 1,
		PublishMenu = 2,
		FurnitureList = 10,
		CeilingList = 11,
		WallList = 12,
		FloorList = 13
	}
}
