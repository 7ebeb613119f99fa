/// <summary>
/// A variant of the achievement event request that sends an int npc_id in place of a long value and
/// shares the same reply class.
/// </summary>
[Packet(PacketType.ACHIEVE_EVENT_REQ2, typeof(AchieveEventResponsePacket))]
public class AchieveEventRequestPacket : RequestPacket
{
	public AchieveEvent achieveEvent;
	public int npc_id;

	public AchieveEventRequestPacket()
	{
	}

	public AchieveEventRequestPacket(AchieveEvent achieveEvent, int npc_id)
	{
		this.achieveEvent = achieveEvent;
		this.npc_id = npc_id;
	}
}
