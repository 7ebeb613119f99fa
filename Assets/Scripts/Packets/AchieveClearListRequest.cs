/// <summary>
/// Requests the achievement clear list with one int value and defines the reply, whose
/// ClearInfoListToSimpleList copies each clear entry's achive_no into a plain int array in the same
/// order.
/// </summary>
[Packet(PacketType.ACHIEVE_CLEAR_LIST_REQ, typeof(AchieveClearListResponsePacket))]
public class AchieveClearListRequest : RequestPacket
{
	public int value;

	public AchieveClearListRequest(int value)
	{
		this.value = value;
	}

	public AchieveClearListRequest()
	{
	}
}

[Packet(PacketType.ACHIEVE_CLEAR_LIST_RES)]
public class AchieveClearListResponsePacket : ResponsePacket
{
	public AchieveClearInfo[] achieve_clear_info;

	/// <summary>
	/// The achievement numbers of the clear list, in order.
	/// </summary>
	public int[] ClearInfoListToSimpleList()
	{
		if (achieve_clear_info == null)
		{
			// A missing list yields an empty array instead of null, so callers can loop over the
			// result without checking for null.
			return new int[0];
		}
		int[] list = new int[achieve_clear_info.Length];
		for (int i = 0; i < list.Length; i++)
		{
			list[i] = achieve_clear_info[i].achive_no;
		}
		return list;
	}
}
