/// <summary>
/// The character status and buffs the item descriptions are made against (ItemDescription.SetDescription
/// reads them after GameManager.getAreaInfo).
/// </summary>
public static class ItemDesc
{
	private static ChrBuffExResponsePacket chrBuffEx;

	/// <summary>The own character's status as GameManager.getAreaInfo last received it.</summary>
	public static ChrStatResponsePacket getChrStatus()
	{
		return GameManager.getInstance().chrStatus;
	}

	/// <summary>The last buff list the server sent (CHR_BUFF_EX_RES); null before the first.</summary>
	public static ChrBuffExResponsePacket getChrBuffEx()
	{
		return chrBuffEx;
	}

	public static void setChrBuffEx(ChrBuffExResponsePacket buffEx)
	{
		chrBuffEx = buffEx;
	}
}
