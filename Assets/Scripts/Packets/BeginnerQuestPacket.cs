/// <summary>
/// Beginner quest requests of the server API tasks; the reply's first word is the result.
/// </summary>
public static class BeginnerQuestPacket
{
	public static CommandRequestPacket BeginnerQuestStepUp(ServerApiCallTask task)
	{
		return ServerApiCommand.Create("beginner.quest.stepup");
	}

	public static CommandRequestPacket BeginnerQuestGetReward(ServerApiCallTask task)
	{
		return ServerApiCommand.Create("beginner.quest.reward");
	}
}
