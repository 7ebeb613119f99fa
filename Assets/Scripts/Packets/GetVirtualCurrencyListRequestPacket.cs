/*
 * Request and reply for the virtual currency list: the request carries npcNo, 0 when built without
 * arguments, and the reply carries a VirtualCurrencyInfo list.
 */
using System.Collections.Generic;

[Packet(PacketType.GET_VIRTUAL_CURRENCY_LIST_REQ, typeof(GetVirtualCurrencyListResponsePacket))]
public class GetVirtualCurrencyListRequestPacket : RequestPacket
{
	public int npcNo;

	public GetVirtualCurrencyListRequestPacket()
	{
	}

	public GetVirtualCurrencyListRequestPacket(int npcNo)
	{
		this.npcNo = npcNo;
	}
}

[Packet(PacketType.GET_VIRTUAL_CURRENCY_LIST_RES)]
public class GetVirtualCurrencyListResponsePacket : ResponsePacket
{
	public List<VirtualCurrencyInfo> VirtualCurrencyInfoList;
}
