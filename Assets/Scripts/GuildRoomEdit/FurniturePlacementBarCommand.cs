/*
 * Runs when a placement bar is chosen. It reads the bar's metadata and, if placement data is
 * found, records the selected slot and points the camera at it. It then copies the bar text to the
 * shared label and sets which window comes next. The camera, label, window component and selection
 * manager are supplied by the constructor and shared with the caller.
 */
using UnityEngine;

namespace GuildRoomEdit
{
    /// <summary>
    /// 家具設置状態のためのBarコマンド
    /// </summary>
    public class FurniturePlacementBarCommand : IBarCommand
    {
        // メンバー変数
        Camera m_camera;
        UILabel m_label;
        ChangeWindowComponent m_placement_button_command;
        ISelectPlacementManager m_select_placement_manager;

        // コンストラクタ
        public FurniturePlacementBarCommand(Camera camera, UILabel label, ChangeWindowComponent placement_button_command, ISelectPlacementManager select_placement_manager)
        {
            m_camera = camera;
            m_label = label;
            m_placement_button_command = placement_button_command;
            m_select_placement_manager = select_placement_manager;
        }

        // インスタンスメソッド
        public virtual void Execute(BarBase bar)
        {
            var meta_data = (FurniturePlacementBar.BarMetaData)bar.GetComponent<FurniturePlacementBar>().MetaData;

            // カメラ設定
            var furniture_placement_element = GlobalResources.GLOBAL_RESOURCES.furniturePlacementData.Find(meta_data.place_info.placement_no, (byte)meta_data.category);
            // If there is no entry for this number and category, the selection and camera stay
            // unchanged, but the label and window type are still updated.
            if (furniture_placement_element != null)
            {
                // 家具ID操作
                m_select_placement_manager.placement_no = meta_data.place_info.placement_no;

                // 家具設置フォーカス遷移
                m_camera.transform.position = furniture_placement_element.camera_position;
                Vector3 furniture_position = furniture_placement_element.position;
                // Puts the look target at the camera's own height so that LookAt only sets the
                // yaw. The next line then replaces the pitch with the data's value and clears the
                // roll.
                furniture_position.y = m_camera.transform.position.y;
                m_camera.transform.LookAt(furniture_position);
                m_camera.transform.eulerAngles = new Vector3(furniture_placement_element.camera_rotate_x, m_camera.transform.eulerAngles.y, 0.0f);
                m_camera.fieldOfView = 60.0f;
            }

            // Barテキスト変更
            m_label.text = bar.GetComponent<FurniturePlacementBar>().name_label_text;

            // ウィンドウ遷移
            if (meta_data.category == FurnitureData.PlacementCategory.WALL)  // 壁紙
            {
                m_placement_button_command.next_window_type = (int)Define.WindowId.WIN_GUILD_EDIT_WALL_PAPER;
            }
            else if (meta_data.category == FurnitureData.PlacementCategory.POSTER)  // ポスター
            {
                // Categories other than WALL and POSTER leave next_window_type at its previous
                // value.
                m_placement_button_command.next_window_type = (int)Define.WindowId.WIN_GUILD_EDIT_POSTER;
            }
        }
    }
}
