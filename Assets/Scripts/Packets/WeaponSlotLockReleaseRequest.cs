/// <summary>
/// Sends a long item id with an int value and receives a ServerApiResult.
/// </summary>
[Packet(PacketType.WEAPON_SLOT_LOCK_RELEASE_REQ, typeof(WeaponSlotLockReleaseResponse))]
public class WeaponSlotLockReleaseRequest : RequestPacket
{
	public long itemId;
	public int value;

	/// <summary>
	/// Leaves itemId and value at 0.
	/// </summary>
	public WeaponSlotLockReleaseRequest()
	{
	}

	public WeaponSlotLockReleaseRequest(long itemId, int value)
	{
		this.itemId = itemId;
		this.value = value;
	}
}

[Packet(PacketType.WEAPON_SLOT_LOCK_RELEASE_RES)]
public class WeaponSlotLockReleaseResponse : ResponsePacket
{
	public ServerApiResult result;
}
