/// <summary>
/// Account requests of the server API tasks; each is a text command whose reply's first word is
/// the result (or the value asked for).
/// </summary>
public static class AuthPacket
{
	/// <summary>Whether the account may use the microphone for skill invitations.</summary>
	public static CommandRequestPacket SkillInvitationIsUseMicrophone(ServerApiCallTask task)
	{
		return ServerApiCommand.Create("auth.microphone.check");
	}

	public static CommandRequestPacket TutorialSkip(ServerApiCallTask task)
	{
		return ServerApiCommand.Create("auth.tutorial.skip");
	}

	/// <summary>Whether the tutorial may go on to the step.</summary>
	public static CommandRequestPacket TutorialCheckStepUp(ServerApiCallTask task, int step)
	{
		return ServerApiCommand.Create("auth.tutorial.check", step);
	}

	/// <summary>Stores the tutorial step reached.</summary>
	public static CommandRequestPacket TutorialSetStepUp(ServerApiCallTask task, int step)
	{
		return ServerApiCommand.Create("auth.tutorial.set", step);
	}
}
