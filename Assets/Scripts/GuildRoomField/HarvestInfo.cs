/*
 * Plain data record pairing a harvested item id with its amount and index.
 */
namespace GuildRoomField
{
    public class HarvestInfo
    {
        public int item_id;
        public int amount;
        public int harvest_index;
    }
}
