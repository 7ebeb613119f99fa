/*
 * Shortcut entry for an item, built either from a unique ID or from an ItemInfo. It also stores
 * cooldown start and end times.
 */
using UnityEngine;

public partial class ItemShortcutData : ShortcutData
{
	public long itemUniqueID;

	public ItemInfo itemInfo;

	public float coolStartTime;

	public float coolEndTime;

	public ItemShortcutData(long uniqueID)
	{
		this.kind = ShortcutKind.Item;
		this.itemUniqueID = uniqueID;
	}

	public ItemShortcutData(ItemInfo info)
	{
		this.kind = ShortcutKind.Item;
		this.itemInfo = info;
		// A null info leaves itemUniqueID at its default of zero.
		if (this.itemInfo != null)
		{
			this.itemUniqueID = this.itemInfo.m_itemUniqueID;
		}
	}

	public override ShortCutDataType shortCutClassType
	{
		get
		{
			return ShortCutDataType.ITEM;
		}
	}
}
