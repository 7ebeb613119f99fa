/// <summary>
/// One entry of a heal item request (HealItemUseRequest.companionCountInfos): which character the
/// item is used on and a count that goes with it (0 for a single use).
/// </summary>
public class CompanionCountInfo
{
	public int characterIndex;
	public int count;

	public CompanionCountInfo()
	{
	}

	public CompanionCountInfo(int characterIndex, int count)
	{
		this.characterIndex = characterIndex;
		this.count = count;
	}
}
