/// <summary>
/// CommonUtil helpers the parameter texts call (the obfuscator's proxies of game calls).
/// </summary>
public partial class CommonUtil
{
	/// <summary>The weapon type row of that type number (null when there is none).</summary>
	private static WeaponTypeElement cmof(WeaponTypeData data, int type)
	{
		return data != null ? data.find(type) : null;
	}

	/// <summary>True for avatar (look only) items, which carry no parameters to show.</summary>
	private static bool cmpi(ItemElement item)
	{
		return item.isAvatarArmor || item.isAvatarWeapon;
	}
}
