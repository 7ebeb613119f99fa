/// <summary>Kinds of the player's shop currencies.</summary>
public static class UserPropertyData
{
	public enum CurrencyType
	{
		FreeGem,
		PaidGem,
		Ticket,
	}
}
