/// <summary>The choices of the character creation screen (Data/CharacterCreateSelection.bin).</summary>
public class CharacterCreateSelectionData
{
	public MasterCreateOption createOption = new MasterCreateOption();
	public int[] ids = new int[0];
	public int[] lvIds = new int[0];
	public int[] additionalX = new int[0];
	public int[] additionalOffsetX = new int[0];
	/// <summary>Face, hair-style, hair-colour and skin-colour ids the screen offers, by index.</summary>
	public System.Collections.Generic.List<int> playerManFaceTypeList = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> playerManHairTypeList = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> playerWomanFaceTypeList = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> playerWomanHairTypeList = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> playerHairColorList = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> playerBodyColorList = new System.Collections.Generic.List<int>();

	/// <summary>The face id at an index of the list for the gender (0 man, otherwise woman).</summary>
	public int GetFaceIdBySex(int gender, int index)
	{
		return (gender == 0 ? playerManFaceTypeList : playerWomanFaceTypeList)[index];
	}

	/// <summary>The hair-style id at an index of the list for the gender (0 man, otherwise woman).</summary>
	public int GetHairIdBySex(int gender, int index)
	{
		return (gender == 0 ? playerManHairTypeList : playerWomanHairTypeList)[index];
	}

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
