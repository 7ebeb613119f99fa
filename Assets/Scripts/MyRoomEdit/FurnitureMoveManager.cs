/*
 * Sets the move manager's grid bounds and grid-to-world conversion from the personal room's size
 * data; if the room size ID is not found, the base class's values stay.
 */
using UnityEngine;
using GuildRoom;
using GuildRoomEdit;

namespace MyRoomEdit
{
    //========================================================================
    /// <summary>
    /// マイルームで家具を移動させるために使用するクラス
    /// </summary>
    public class FurnitureMoveManager : GuildRoomEdit.FurnitureMoveManager
    {
        public FurnitureMoveManager(int room_size_id) {
            MyRoomSizeElement room_size_element = GlobalResources.GLOBAL_RESOURCES.myRoomSizeData.Find(room_size_id);

            if (room_size_element != null) {
                int grid_count_x    = room_size_element.grid_count_x;
                int grid_count_y    = room_size_element.grid_count_y;
                // Centres the cells on zero; C# division truncates, so 5 cells give -2..2 and 6
                // give -3..3 before the even-count trim below.
                int field_left      = -grid_count_x / 2;
                int field_right     = -field_left;
                int field_top       = -grid_count_y / 2;
                int field_bottom    = -field_top;

                // An even count would otherwise span one cell too many: 6 becomes -3..2, still six
                // cells.
                if ((grid_count_x % 2) == 0) {
                    field_right--;
                }
                if ((grid_count_y % 2) == 0) {
                    field_bottom--;
                }

                this.grid_world.field_left   = field_left;
                this.grid_world.field_right  = field_right;
                this.grid_world.field_top    = field_top;
                this.grid_world.field_bottom = field_bottom;
                this.converter.grid_size            = room_size_element.grid_size;
                this.converter.first_gird_position  = room_size_element.first_grid_position;
            }
        }
    }
} // namespace MyRoomEdit
