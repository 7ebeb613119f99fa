namespace GuildRoom
{
	/// <summary>Tags of the guild room's objects.</summary>
	public static class GuildRoomTags
	{
		/// <summary>Tag of a housing (facility) object; furniture under one belongs to the housing, not to the room.</summary>
		public const string kTagHousing = "Housing";
	}
}
