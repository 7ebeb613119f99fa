/// <summary>A partner character an item can be handed to (InventoryListResponsePacket.Bag.released_mode).</summary>
public class ISH_Partner
{
	/// <summary>How an item is handed to a partner; NONE: the item is the player's own.</summary>
	public enum eFPartnerType
	{
		NONE = 0,
	}
}
