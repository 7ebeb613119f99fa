/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class CreationBonusInfo
{
	public int rest_time;
	public int recipe_no;
}
