namespace GuildRoomField
{
	/// <summary>
	/// The guild room farm's plot kinds as the situation lookups name them; the numbers are those
	/// of Farm_Kind, since both address the same plots.
	/// </summary>
	public enum Field_Kind
	{
		FARM = Farm_Kind.Farm,
		FISH = Farm_Kind.Fish,
		MINE = Farm_Kind.Mine,
		TREE = Farm_Kind.Tree,
	}
}
