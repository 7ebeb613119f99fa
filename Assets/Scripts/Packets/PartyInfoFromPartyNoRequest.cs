using System.Collections.Generic;

/// <summary>
/// Asks for party member info, either by arg0 and party_no or by party_id; the reply lists members
/// and exposes one result field under two property names.
/// </summary>
[Packet(PacketType.PARTY_INFO_FROM_PARTY_NO_REQ, typeof(PartyInfoFromPartyNoResponse))]
public class PartyInfoFromPartyNoRequest : RequestPacket
{
	public enum CATEGORY
	{
		Character,
	}

	public int arg0;
	public long party_no;
	public long party_id;

	public PartyInfoFromPartyNoRequest()
	{
	}

	public PartyInfoFromPartyNoRequest(int arg0, long party_no)
	{
		this.arg0 = arg0;
		this.party_no = party_no;
	}

	/// <summary>
	/// Sets only party_id, leaving arg0 and party_no at 0; the other constructor in turn leaves
	/// party_id at 0.
	/// </summary>
	public PartyInfoFromPartyNoRequest(long party_id)
	{
		this.party_id = party_id;
	}
}

[Packet(PacketType.PARTY_INFO_FROM_PARTY_NO_RES)]
public class PartyInfoFromPartyNoResponse : ResponsePacket
{
	public class MemberInfo
	{
		public PartyMemberInfo info;

		public PartyMemberInfo GetPartyMemberInfo()
		{
			return info;
		}
	}

	public ServerApiResult result;
	public List<PartyInfoFromPartyNoResponse.MemberInfo> MemberInfos;

	public ServerApiResult apiResult { get { return result; } }

	public ServerApiResult Result { get { return result; } }
}
