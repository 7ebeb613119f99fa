/// <summary>
/// The own player starts (emotion_no above 0) or ends (0) an emotion; the server passes it on to
/// the others as EmotionNoticePacket.
/// </summary>
[Packet(PacketType.EMOTION_NOTICE_REQ)]
public class EmotionNoticeRequestPacket : RequestPacket
{
	public int emotion_no;
	public bool loop;
	public int effect_random_value;

	public EmotionNoticeRequestPacket()
	{
	}

	public EmotionNoticeRequestPacket(int emotion_no, bool loop, int effect_random_value)
	{
		this.emotion_no = emotion_no;
		this.loop = loop;
		this.effect_random_value = effect_random_value;
	}
}
