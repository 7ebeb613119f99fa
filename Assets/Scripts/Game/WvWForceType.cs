/// <summary>
/// A WvW force (faction) by its number: the player's team number (NetPlayer.teamType) and the index
/// of a WvW object's monster per force (WvWObjectElement.mobNos). Index 0 is the tower's own
/// monster, before any force holds it.
/// </summary>
public struct WvWForceType
{
	public const int Tower = 0;
	public const int EWvWForceTypeTower1 = Tower;

	private readonly int number;

	private WvWForceType(int number)
	{
		this.number = number;
	}

	public static explicit operator WvWForceType(int number)
	{
		return new WvWForceType(number);
	}

	/// <summary>The force of a player's team.</summary>
	public static explicit operator WvWForceType(GameConstants.TeamType team)
	{
		return new WvWForceType((int)team);
	}

	public static explicit operator int(WvWForceType force)
	{
		return force.number;
	}
}
