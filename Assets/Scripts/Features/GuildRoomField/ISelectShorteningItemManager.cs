/*
 * Declares the bag and garage amounts and uids, the item id, the use amount, and a read-only
 * shortage_amount.
 */
namespace GuildRoomField
{
	public interface ISelectShorteningItemManager
	{
		int amount_bag { get; set; }
		int amount_garage { get; set; }
		int item_id { get; set; }
		int shortage_amount { get; }
		long uid_bag { get; set; }
		long uid_garage { get; set; }
		int use_amount { get; set; }
	}
}
