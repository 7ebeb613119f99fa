/// <summary>
/// Achievement requests of the server API tasks.
/// </summary>
public static class AchievePacket
{
	/// <summary>Takes the reward of a cleared achievement; the reply's first word is the result.</summary>
	public static CommandRequestPacket AchieveClearReserve(ServerApiCallTask task, int achieveType, int achieveId)
	{
		return ServerApiCommand.Create("achieve.clear.reserve", achieveType, achieveId);
	}

	/// <summary>The cleared achievements of the account and their states.</summary>
	public static RequestPacket AchieveAccountList(ServerApiCallTask task)
	{
		return new AchiveAccountListRequest();
	}
}
