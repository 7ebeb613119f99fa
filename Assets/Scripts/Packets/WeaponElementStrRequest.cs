/// <summary>
/// Has the same shape as WeaponElementAddRequest, a long item id and an int value, but uses its own
/// packet types and reply.
/// </summary>
[Packet(PacketType.WEAPON_ELEMENT_STR_REQ, typeof(WeaponElementStrResponse))]
public class WeaponElementStrRequest : RequestPacket
{
	public long itemId;
	public int value;

	public WeaponElementStrRequest()
	{
	}

	public WeaponElementStrRequest(long itemId, int value)
	{
		this.itemId = itemId;
		this.value = value;
	}
}

[Packet(PacketType.WEAPON_ELEMENT_STR_RES)]
public class WeaponElementStrResponse : ResponsePacket
{
	public ServerApiResult result;
}
