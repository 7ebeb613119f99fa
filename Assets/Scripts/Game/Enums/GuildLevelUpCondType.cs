/// <summary>Kind of a guild level-up condition: guild skills to learn, or a number of members.</summary>
public enum GuildLevelUpCondType
{
	SKILL = 0,
	MEMBER_CNT = 1,
}
