/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class QuestTargetInfo
{
	public int id;
	public int num;
	public int cnt;
	public float rate;
	public int job_id;
	public int item_weapon_category;
	public int item_armor_category;
}
