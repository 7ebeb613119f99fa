/*
 * Request and reply for the campaign list: the request carries npcNo, which the parameterless
 * constructor leaves at 0, and the reply carries a CampaignInfo list.
 */
using System.Collections.Generic;

[Packet(PacketType.GET_CAMPAIGN_LIST_REQ, typeof(GetCampaignListResponsePacket))]
public class GetCampaignListRequestPacket : RequestPacket
{
	public int npcNo;

	public GetCampaignListRequestPacket()
	{
	}

	public GetCampaignListRequestPacket(int npcNo)
	{
		this.npcNo = npcNo;
	}
}

[Packet(PacketType.GET_CAMPAIGN_LIST_RES)]
public class GetCampaignListResponsePacket : ResponsePacket
{
	public List<CampaignInfo> CampaignInfoList;
}
