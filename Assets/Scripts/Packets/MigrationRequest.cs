/// <summary>
/// Account migration request with two strings; MigrationPacket.MigrationGet uses the parameterless
/// constructor, so text1 and text2 stay null.
/// </summary>
[Packet(PacketType.MIGRATION_REQ, typeof(MigrationResponse))]
public class MigrationRequest : RequestPacket
{
	public string text1;
	public string text2;

	public MigrationRequest()
	{
	}

	public MigrationRequest(string text1, string text2)
	{
		this.text1 = text1;
		this.text2 = text2;
	}
}

[Packet(PacketType.MIGRATION_RES)]
public class MigrationResponse : ResponsePacket
{
	public ServerApiResult result;
	public ServerApiResult res;
}
