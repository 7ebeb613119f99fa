/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public struct GuildStyleStatusInfo
{
	public int exp;
	public int style_no;
}
