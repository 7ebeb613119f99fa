using System;

[Packet(PacketType.GUILD_LEVEL_UP_CHECK_REQ, typeof(GuildLevelUpCheckResponse))]
public class GuildLevelUpCheckRequest : RequestPacket
{
	public GuildLevelUpCheckRequest()
	{
	}
}

[Packet(PacketType.GUILD_LEVEL_UP_CHECK_RES)]
public class GuildLevelUpCheckResponse : ResponsePacket
{
	/// <summary>
	/// CommonApi.5 names the entries through this type; they are the shared GuildLevelUpCheckInfo.
	/// </summary>
	public class GuildLevelUpCheckInfo : global::GuildLevelUpCheckInfo
	{
	}

	public ServerApiResult result;
	public int result_count;
	public GuildLevelUpCheckInfo[] infoS;

	public ServerApiResult GetApiResultInfo()
	{
		return result;
	}

	/// <summary>
	/// The first count entries of the level-up list.
	/// </summary>
	public GuildLevelUpCheckInfo[] get(int count)
	{
		if (infoS == null)
		{
			return new GuildLevelUpCheckInfo[0];
		}
		GuildLevelUpCheckInfo[] list = new GuildLevelUpCheckInfo[Math.Min(Math.Max(count, 0), infoS.Length)];
		Array.Copy(infoS, list, list.Length);
		return list;
	}
}
