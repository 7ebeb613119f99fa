/// <summary>
/// Sends a long item id with three ints and receives a ServerApiResult.
/// </summary>
[Packet(PacketType.WEAPON_SLOT_INSTALLING_REQ, typeof(WeaponSlotInstallingResponse))]
public class WeaponSlotInstallingRequest : RequestPacket
{
	public long itemId;
	public int value1;
	public int value2;
	public int value3;

	public WeaponSlotInstallingRequest()
	{
	}

	/// <summary>
	/// Takes the three ints in field order, value1 through value3.
	/// </summary>
	public WeaponSlotInstallingRequest(long itemId, int value1, int value2, int value3)
	{
		this.itemId = itemId;
		this.value1 = value1;
		this.value2 = value2;
		this.value3 = value3;
	}
}

[Packet(PacketType.WEAPON_SLOT_INSTALLING_RES)]
public class WeaponSlotInstallingResponse : ResponsePacket
{
	public ServerApiResult result;
}
