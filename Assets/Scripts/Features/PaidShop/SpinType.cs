namespace PaidShop
{
	/// <summary>
	/// How a gacha spin is paid: with coins, with a ticket, free, with in-game currency (Super) or
	/// as an in-game gacha.
	/// </summary>
	public enum SpinType
	{
		Normal,
		Ticket,
		Free,
		Super,
		Game,
	}
}
