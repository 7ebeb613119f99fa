/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class QuestRewardItemInfo
{
	public int num;
	public int target;
	public int id;
	public int cnt;
	public float rate;
}
