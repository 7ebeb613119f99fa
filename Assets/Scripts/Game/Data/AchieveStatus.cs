/// <summary>Progress of one achievement.</summary>
public struct AchieveStatus
{
	public int achive_no;
	/// <summary>Progress value (count reached) of the achievement.</summary>
	public long value_a;
}
