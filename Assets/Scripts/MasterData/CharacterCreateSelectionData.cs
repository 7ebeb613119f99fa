/// <summary>The choices of the character creation screen (Data/CharacterCreateSelection.bin).</summary>
public class CharacterCreateSelectionData
{
	public MasterCreateOption createOption = new MasterCreateOption();
	public int[] ids = new int[0];
	public int[] lvIds = new int[0];
	public int[] additionalX = new int[0];
	public int[] additionalOffsetX = new int[0];

	public static CharacterCreateSelectionData CreateOnAsyncOption(int yield_point)
	{
		var data = new CharacterCreateSelectionData();
		data.createOption.yield_point = yield_point;
		return data;
	}

	public void SetDatas(int[] ids, int[] lvIds, int[] additionalX, int[] additionalOffsetX)
	{
		this.ids = ids;
		this.lvIds = lvIds;
		this.additionalX = additionalX;
		this.additionalOffsetX = additionalOffsetX;
	}
}
