/// <summary>
/// Empty request paired with an empty reply; both carry only what RequestPacket and ResponsePacket
/// themselves hold.
/// </summary>
[Packet(PacketType.FIELD_RECONFIRM_MAP_ALL_REQ, typeof(FieldReconfirmMapAllResponsePacket))]
public class FieldReconfirmMapAllRequestPacket : RequestPacket
{
	public FieldReconfirmMapAllRequestPacket()
	{
	}
}

[Packet(PacketType.FIELD_RECONFIRM_MAP_ALL_RES)]
public class FieldReconfirmMapAllResponsePacket : ResponsePacket
{
}
