/// <summary>
/// One condition of the guild's next level and how far the guild is: the skills it needs, or the
/// number of members (condType MEMBER_CNT).
/// </summary>
public class GuildLevelUpCheckInfo
{
	public GuildLevelUpCondType condType;
	/// <summary>Guild skill numbers the condition asks for.</summary>
	public int[] skillarray;
	/// <summary>Members the guild has now.</summary>
	public int member_cnt;
	/// <summary>Name of the text format the whole list is written with.</summary>
	public string wordingTitle;
}
