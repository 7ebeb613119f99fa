/// <summary>
/// Status values the bag list carries beside its items: the current MP, the recast time cut, and
/// one value per element attribute (five).
/// </summary>
public class MaximumAttribute
{
	public int currentMp;
	public int reducedRecastTime;
	public int[] attributes;

	public MaximumAttribute()
	{
	}

	public MaximumAttribute(int currentMp, int reducedRecastTime, int[] attributes)
	{
		this.currentMp = currentMp;
		this.reducedRecastTime = reducedRecastTime;
		this.attributes = attributes;
	}
}
