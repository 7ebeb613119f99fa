/// <summary>The columns of the item rows that callers also read through ItemElementBase (ItemElement derives from it).</summary>
public partial class ItemElementBase
{
	public string jpName;
	public int itemNo;
	public int itemKind;
	public int generalValue1;
	public byte itemsubKind;
	public int recyclePoint;
	public int weight;
	public bool isWeapon;
	public bool isEquipUniqueInfo;
	public int slot_cap;
	public int maxStack;
	public bool isEquipItem;
	public int isDeposit;
	public bool isAvatar;
	public bool isAccessory;
	public string iconPath;
}
