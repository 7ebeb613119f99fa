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

	/// <summary>
	/// The choices from the look lists of the system data: the face and hair-style ids of each sex
	/// (CharactorPartsInfo.sex 0 man, 1 woman), every hair and skin colour id, in the lists' order.
	/// </summary>
	public void SetLooks(System.Collections.Generic.List<CharactorPartsInfo> faces, System.Collections.Generic.List<CharactorPartsInfo> hairs,
		System.Collections.Generic.List<CharactorColorInfo> hairColors, System.Collections.Generic.List<CharactorColorInfo> skinColors)
	{
		playerManFaceTypeList = faces.FindAll(p => p.sex == 0).ConvertAll(p => p.id);
		playerWomanFaceTypeList = faces.FindAll(p => p.sex != 0).ConvertAll(p => p.id);
		playerManHairTypeList = hairs.FindAll(p => p.sex == 0).ConvertAll(p => p.id);
		playerWomanHairTypeList = hairs.FindAll(p => p.sex != 0).ConvertAll(p => p.id);
		playerHairColorList = hairColors.ConvertAll(c => c.id);
		playerBodyColorList = skinColors.ConvertAll(c => c.id);
	}

	public void SetDatas(int[] ids, int[] lvIds, int[] additionalX, int[] additionalOffsetX)
	{
		this.ids = ids;
		this.lvIds = lvIds;
		this.additionalX = additionalX;
		this.additionalOffsetX = additionalOffsetX;
	}
}
