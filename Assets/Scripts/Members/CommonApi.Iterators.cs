using System;

/// <summary>
/// Parts of CommonApi's coroutine classes (CommonApi.19) that its first-commit parts use but do
/// not declare.
/// </summary>
public partial class CommonApi
{
	private sealed partial class fki
	{
		/// <summary>Who gets the result of the guild recruit setting.</summary>
		internal Action<ServerApiResult> dst;
	}

	/// <summary>
	/// The locals of the bag detail coroutine (fks): the detail replies, by item unique number.
	/// </summary>
	private sealed class fkt
	{
		internal fks clhm;
		internal CompactDictionary<long, ItemInfoWeaponResponsePacket> weaponDic;
		internal CompactDictionary<long, ItemInfoClothingResponsePacket> clothDic;

		internal void clhn(long uniqueNo, ItemInfoWeaponResponsePacket weapon)
		{
			if (weapon != null)
			{
				weaponDic[uniqueNo] = weapon;
			}
		}

		internal void clho(long uniqueNo, ItemInfoClothingResponsePacket cloth)
		{
			if (cloth != null)
			{
				clothDic[uniqueNo] = cloth;
			}
		}
	}

	private sealed partial class fks
	{
		/// <summary>True for armour, whose detail is the clothing reply.</summary>
		internal static bool clhi(ItemElement item)
		{
			return item.isArmor;
		}

		/// <summary>The weapon's experience as the bag keeps it (whole points).</summary>
		internal static int clhj(ItemInfoWeaponResponsePacket weapon)
		{
			return (int)weapon.exp;
		}

		internal static int clhk(ItemInfoClothingResponsePacket cloth)
		{
			return cloth.Exp;
		}

		/// <summary>The coroutine cannot be started over.</summary>
		internal static Exception clhl()
		{
			return new NotSupportedException();
		}
	}
}
