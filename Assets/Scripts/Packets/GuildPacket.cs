/// <summary>
/// Guild requests of the server API tasks.
/// </summary>
public static class GuildPacket
{
	public static RequestPacket GuildLevelUpCheck(ServerApiCallTask task)
	{
		return new GuildLevelUpCheckRequest();
	}

	/// <summary>The level-up state of one guild; the reply's first word is the result.</summary>
	public static CommandRequestPacket GuildLevelUpCheck(ServerApiCallTask task, int guildId)
	{
		return ServerApiCommand.Create("guild.levelup.check", guildId);
	}

	/// <summary>How many more points the guild master may mark; the reply's first word is the count.</summary>
	public static CommandRequestPacket GuildMessageLimit(ServerApiCallTask task)
	{
		return ServerApiCommand.Create("guild.message.limit");
	}

	/// <summary>A guild message of the type, with its number (a point, an item ...) as its text.</summary>
	public static RequestPacket GuildMessagePost(ServerApiCallTask task, GuildMessageType type, int data)
	{
		return new GuildMessagePostRequest((int)type + " " + data);
	}

	public static RequestPacket GuildMessageList(ServerApiCallTask task, int limit)
	{
		return GuildMessageList(task, limit, 0);
	}

	public static RequestPacket GuildMessageList(ServerApiCallTask task, int limit, int offset)
	{
		return new GuildMessageListRequest(offset, limit);
	}

	/// <summary>The guild of an account; the reply's words are the result and the guild id (-1 for none).</summary>
	public static CommandRequestPacket GuildIdGet(ServerApiCallTask task, string accountId)
	{
		return ServerApiCommand.Create("guild.id.get", accountId);
	}

	/// <summary>A guild of the team; the reply's words are the team type and the guild id.</summary>
	public static CommandRequestPacket GuildIdGet(ServerApiCallTask task, GameConstants.TeamType team)
	{
		return ServerApiCommand.Create("guild.id.team", (int)team);
	}
}
