/*
 * Pairs one furniture item with its ceiling or wall placement number.
 */
namespace GuildRoomEdit {

	public partial class CeilingWallPlaceInfo {
		public GuildRoom.Furniture furniture;

		public int placement_no;
	}
}
