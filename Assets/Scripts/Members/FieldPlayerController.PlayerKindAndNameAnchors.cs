using UnityEngine;

public partial class FieldPlayerController
{
	/// <summary>Numbers of EventstaffType (0: not event staff).</summary>
	public static class EVENT_STAFF_TYPE
	{
		public const int NONE = 0;
	}

	/// <summary>Whose character this is: the player's own, another player's, or a monster's.</summary>
	public enum PlayerKind
	{
		Own,
		Other,
		Mob,
	}

	public PlayerKind playerKind
	{
		get
		{
			if (isMob)
			{
				return PlayerKind.Mob;
			}
			return this == PlayerController.inst ? PlayerKind.Own : PlayerKind.Other;
		}
	}

	// Name labels of the life bar: a player's go under the default anchor the life bar also falls
	// back to, a monster's under the monster name anchor.
	UIAnchor GetNameLabelAnchor()
	{
		return GameSystemBase.AnchorBottomLeft;
	}

	UIAnchor GetMobNameLabelAnchor()
	{
		return GameSystemBase.mobNameAnchor;
	}

	UIAnchor GetPcNameAnchor()
	{
		return GetNameLabelAnchor();
	}

	UIAnchor GetMobNameAnchor()
	{
		return GetMobNameLabelAnchor();
	}

	/// <summary>Weapon category of the weapon the avatar holds in its right hand.</summary>
	byte GetAvatarWeaponCategory(AvatarDisplay ava)
	{
		return ItemUtil.GetWeaponCategory(ava.rightweapon_id_org);
	}
}
