/*
 * Builds a furniture status preview: a room-size-aware preview when the edit manager's current
 * room size has an entry in the room size table, otherwise a plain per-furniture preview.
 */
namespace MyRoom
{
	public class FurnitureStatusPreviewInfoFactory : IStatusPreviewInfoFactory
	{
		

		public StatusPreviewInfo CreateStatusPreviewInfo( int furniture_id)
		{
			StatusPreviewInfo status_preview_info = null;
			int room_size = MyRoomEdit.MyRoomEditManager.GetInstance().room_size;
			bool is_change_preview = GlobalResources.GLOBAL_RESOURCES.myRoomSizeData.Find(room_size) != null;

			if ( is_change_preview) {
				status_preview_info = new MyRoomFurnitureStatusPreveiwInfo( furniture_id, room_size); 
			} else {
				status_preview_info = new FurnitureStatusPreveiwInfo( furniture_id); 
			}

			return status_preview_info;

		}
	}
}
