/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public struct SiegeFortSimpleInfo
{
	public int owner_allience_no;
	public int fort_no;
	public int owner_guild_no;
	public System.DateTime owner_change_time;
	public System.TimeSpan battle_rest_time;
	public string owner_guild_name;
}
