/// <summary>
/// Request and reply for REIN_CARNATION_CHANGE_BONUS_SKILL. The attribute ties the request to its
/// PacketType and names ReinCarnationChangeBonusSkillResponsePacket as its reply, which carries
/// only a ServerApiResult.
/// </summary>
[Packet(PacketType.REIN_CARNATION_CHANGE_BONUS_SKILL_REQ, typeof(ReinCarnationChangeBonusSkillResponsePacket))]
public class ReinCarnationChangeBonusSkillRequestPacket : RequestPacket
{
	public long itemUID;
	public int srcBonusSkillItemNo;
	public int changeBonusSkillItemNo;

	public ReinCarnationChangeBonusSkillRequestPacket()
	{
	}

	/// <summary>
	/// Copies the three values unchanged; no range or existence check is made here.
	/// </summary>
	public ReinCarnationChangeBonusSkillRequestPacket(long itemUID, int srcBonusSkillItemNo, int changeBonusSkillItemNo)
	{
		this.itemUID = itemUID;
		this.srcBonusSkillItemNo = srcBonusSkillItemNo;
		this.changeBonusSkillItemNo = changeBonusSkillItemNo;
	}
}

[Packet(PacketType.REIN_CARNATION_CHANGE_BONUS_SKILL_RES)]
public class ReinCarnationChangeBonusSkillResponsePacket : ResponsePacket
{
	public ServerApiResult result;
}
