/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public struct CreationBonusInfo
{
	/// <summary>Time left of the recipe's bonus.</summary>
	public System.TimeSpan rest_time;
	public int recipe_no;
}
