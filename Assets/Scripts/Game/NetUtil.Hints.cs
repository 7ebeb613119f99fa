public static partial class NetUtil
{
	/// <summary>
	/// A reply told that items came into the bag (lst_get_item: how many): the bag known so far is
	/// out of date, so the next fetch asks the server again.
	/// </summary>
	public static void HintDividePacket(int lst_get_item)
	{
		if (lst_get_item > 0)
		{
			CommonApi.ResetBlockRequestedInventoryList();
		}
	}
}
