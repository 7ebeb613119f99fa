/*
 * Exposes RotateAccessory plus write-only setters for accessory, angle and edit_manager, which
 * nothing here reads back.
 */
using GuildRoom;
using GuildRoomEdit;

namespace FurnitureControl
{
	public interface IRotateAccessoryManager
	{
		void RotateAccessory();
		GuildRoom.Accessory accessory { set; }
		int angle { set; }
		GuildRoomEdit.IEditManager edit_manager { set; }
	}
}
