/// <summary>
/// Requests a full inventory listing by InventoryType and a flag. The reply holds FullItemInfo
/// entries and wrapped bags.
/// </summary>
[Packet(PacketType.INVENTORY_FULL_LIST_REQ, typeof(InventoryFullListResponsePacket))]
public class InventoryFullListRequestPacket : RequestPacket
{
	public InventoryType inve;
	public bool flag;

	public InventoryFullListRequestPacket()
	{
	}

	public InventoryFullListRequestPacket(InventoryType inve, bool flag)
	{
		this.inve = inve;
		this.flag = flag;
	}
}

[Packet(PacketType.INVENTORY_FULL_LIST_RES)]
public class InventoryFullListResponsePacket : ResponsePacket
{
	public class InventoryItem
	{
		public InventoryListResponsePacket.Bag bag;
	}

	public FullItemInfo[] inBag;
	public InventoryItem[] inventoryItemList;

	/// <summary>
	/// Scans inBag in order and returns the first entry whose item_uid matches, so among duplicates
	/// the earliest wins. A null inBag or no match gives null.
	/// </summary>
	public FullItemInfo? find_by_uid(long item_uid)
	{
		if (inBag != null)
		{
			foreach (FullItemInfo info in inBag)
			{
				if (info.item_uid == item_uid)
				{
					return info;
				}
			}
		}
		return null;
	}
}
