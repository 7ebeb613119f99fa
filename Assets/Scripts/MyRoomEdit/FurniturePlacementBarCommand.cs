/*
 * Handles a click on a wall or ceiling placement bar in the personal room editor. Execute looks up
 * the placement for the current room size, the bar's placement number and its category, records
 * the selected placement number and aims the camera at it. It then shows the bar's name and picks
 * which window the placement button opens next.
 */
using GuildRoomEdit;
using GuildRoom;
using UnityEngine;

namespace MyRoomEdit
{
    public class FurniturePlacementBarCommand : IBarCommand
    {
        //====================================================================
        // 定数
        private const int VERTICAL_WINDOW_TYPE = 17;
        private const int HORIZON_WINDOW_TYPE  = 18;

        //====================================================================
        // フィールド
        private Camera m_camera;
        private UILabel m_label;
        private ChangeWindowComponent m_placement_button_command;
        private ISelectPlacementManager m_select_placement_manager;
        private int m_room_size_id;

        //====================================================================
        // メソッド

        //--------------------------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FurniturePlacementBarCommand(
                Camera                      camera,
                UILabel                     label,
                ChangeWindowComponent       placement_button_command,
                ISelectPlacementManager     select_placement_manager,
                int                         room_size_id)
        {
            this.m_camera                       = camera;
            this.m_label                        = label;
            this.m_placement_button_command     = placement_button_command;
            this.m_select_placement_manager     = select_placement_manager;
            this.m_room_size_id                 = room_size_id;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// コマンドの実行(家具設置バーのクリック対応)
        /// </summary>
        /// <param name="bar">家具設置バー</param>
        public virtual void Execute(BarBase bar)
        {
            FurniturePlacementBar.BarMetaData meta_data = (FurniturePlacementBar.BarMetaData)bar.GetComponent<FurniturePlacementBar>().MetaData;
            MyRoomFurniturePlacementElement element     =
                GlobalResources.GLOBAL_RESOURCES.myRoomFurniturePlacementData.Find(this.m_room_size_id, meta_data.place_info.placement_no, (byte)meta_data.category);
            FurnitureData.PlacementCategory category    = meta_data.category;

            if (element != null)
            {
                this.m_select_placement_manager.placement_no = meta_data.place_info.placement_no;

                this.m_camera.transform.position = element.camera_position;
                Vector3 position = element.position;
                // Matching the target height to the camera makes LookAt turn the camera only
                // around the vertical axis.
                position.y = this.m_camera.transform.position.y;

                this.m_camera.transform.LookAt(position);
                // Keeps the yaw LookAt produced, replaces the pitch with the stored tilt and
                // clears roll.
                this.m_camera.transform.eulerAngles = new Vector3(element.camera_rotate_x, this.m_camera.transform.eulerAngles.y, 0.0f);
                // The field of view is reset to a fixed 60 degrees on every match, overwriting any
                // value left from before.
                this.m_camera.fieldOfView = 60.0f;
            }

            this.m_label.text = bar.GetComponent<FurniturePlacementBar>().name_label_text;

            // Only Wall and Ceiling change next_window_type; for any other category it keeps its
            // previous value.
            if (category == FurnitureData.PlacementCategory.Wall)
            {
                this.m_placement_button_command.next_window_type = VERTICAL_WINDOW_TYPE;
            }
            else if (category == FurnitureData.PlacementCategory.Ceiling)
            {
                this.m_placement_button_command.next_window_type = HORIZON_WINDOW_TYPE;
            }
        }
    }
} // namespace MyRoomEdit
