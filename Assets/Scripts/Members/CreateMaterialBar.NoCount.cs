public partial class CreateMaterialBar
{
	/// <summary>The weapon row without a possession count; the count label keeps its text.</summary>
	public void SetWeaponInfo(CreateMaterialSelectWindow.WeaponItemInfo info, ItemElement ele)
	{
		SetWeaponInfo(info, ele, (int?)null);
	}

	/// <summary>The armor row without a possession count; the count label keeps its text.</summary>
	public void SetArmorInfo(CreateMaterialSelectWindow.ArmorItemInfo info, ItemElement ele)
	{
		SetArmorInfo(info, ele, (int?)null);
	}
}
