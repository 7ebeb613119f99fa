/// <summary>Notices the client sends to the channel server about its own player.</summary>
public static class SON_CH
{
	/// <summary>The player touched the portal at a position.</summary>
	public static class PORTAL_NOTICE
	{
		public static PortalTouchRequestPacket Create(float x, float y, float z, int back_value1, int back_value2)
		{
			return new PortalTouchRequestPacket(x, y, z, back_value1, back_value2);
		}
	}

	/// <summary>The player starts or ends an emotion.</summary>
	public static class CHAT_NOTICE
	{
		public static EmotionNoticeRequestPacket Create(int emotion_no, bool loop, int effect_random_value)
		{
			return new EmotionNoticeRequestPacket(emotion_no, loop, effect_random_value);
		}
	}
}
