/// <summary>
/// A second report request under BLACK_REPORT_REQ2 with character_no, comment and chat_text. It
/// expects the same BlackReportResponsePacket.
/// </summary>
[Packet(PacketType.BLACK_REPORT_REQ2, typeof(BlackReportResponsePacket))]
public class BlackReportRequestPacket : RequestPacket
{
	public int character_no;
	public string comment;
	public string chat_text;

	public BlackReportRequestPacket()
	{
	}

	public BlackReportRequestPacket(int character_no, string comment, string chat_text)
	{
		this.character_no = character_no;
		this.comment = comment;
		this.chat_text = chat_text;
	}
}
