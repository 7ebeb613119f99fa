/// <summary>
/// Sends a long item id with an int value and receives a ServerApiResult.
/// </summary>
[Packet(PacketType.WEAPON_ELEMENT_ADD_REQ, typeof(WeaponElementAddResponse))]
public class WeaponElementAddRequest : RequestPacket
{
	public long itemId;
	public int value;

	/// <summary>
	/// Leaves itemId and value at 0.
	/// </summary>
	public WeaponElementAddRequest()
	{
	}

	public WeaponElementAddRequest(long itemId, int value)
	{
		this.itemId = itemId;
		this.value = value;
	}
}

[Packet(PacketType.WEAPON_ELEMENT_ADD_RES)]
public class WeaponElementAddResponse : ResponsePacket
{
	public ServerApiResult result;
}
