/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class CharSpecialBonusInfo
{
	public int dropup_rest_sec;
	public int expup_rest_sec;
	public int statusup_rest_sec;
}
