/// <summary>One selectable face or hair type of character creation (parts list master data).</summary>
public class CharactorPartsInfo
{
	public int id;
	public string name;
	/// <summary>0 male, 1 female.</summary>
	public int sex;
	/// <summary>Part id of the model resource (AvatarDisplay.PartIdFromName of its name).</summary>
	public long resourceId;
}
