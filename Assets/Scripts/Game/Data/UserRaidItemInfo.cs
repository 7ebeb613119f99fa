/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class UserRaidItemInfo
{
	public int id;
	public int num;
	public int unique_id;
	public bool send_bag;
}
