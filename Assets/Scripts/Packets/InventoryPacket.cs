/// <summary>
/// Requests of the guild skills used from the inventory (CommonApi.GuildSkill*).
/// </summary>
public static class InventoryPacket
{
	/// <summary>Guild skill number of the movement speed skill.</summary>
	public const int GUILD_SKILL_SPEED = 3;

	/// <summary>The instant-death skill; the reply's first word is the result.</summary>
	public static CommandRequestPacket GuildSkillUseForceDead(ServerApiCallTask task)
	{
		return ServerApiCommand.Create("guild.skill.force_dead");
	}

	/// <summary>The double experience / skill point skill; the reply's first word is the result.</summary>
	public static CommandRequestPacket GuildSkillUseForceGrow(ServerApiCallTask task)
	{
		return ServerApiCommand.Create("guild.skill.force_grow");
	}

	public static RequestPacket GuildSkillUseSpeed(ServerApiCallTask task)
	{
		return new GuildSkillUseRequest(GUILD_SKILL_SPEED);
	}

	public static RequestPacket GuildSkillList(ServerApiCallTask task)
	{
		return new GuildSkillListRequest();
	}
}
