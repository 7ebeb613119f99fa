/// <summary>Party data kept from the last bag list reply.</summary>
public static class PartyInfoCache
{
	/// <summary>The user info value the bag list reply carried.</summary>
	public static int UserInfo;
}
