/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public struct AchieveClearInfo
{
	public bool gained;
	public int achive_no;
	public bool isEnable;
}
