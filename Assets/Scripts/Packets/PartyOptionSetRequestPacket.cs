/// <summary>
/// Sends a PartyOption array with a skipTutorial flag; the reply class has no fields, so it carries
/// no data back.
/// </summary>
[Packet(PacketType.PARTY_OPTION_SET_REQ, typeof(PartyOptionSetResponsePacket))]
public class PartyOptionSetRequestPacket : RequestPacket
{
	public PartyOption[] partyOptions;
	public bool skipTutorial;

	public PartyOptionSetRequestPacket()
	{
	}

	public PartyOptionSetRequestPacket(PartyOption[] partyOptions, bool skipTutorial)
	{
		this.partyOptions = partyOptions;
		this.skipTutorial = skipTutorial;
	}
}

[Packet(PacketType.PARTY_OPTION_SET_RES)]
public class PartyOptionSetResponsePacket : ResponsePacket
{
}
