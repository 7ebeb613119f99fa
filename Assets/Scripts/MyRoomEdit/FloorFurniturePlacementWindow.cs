/*
 * Points the floor furniture placement window at the personal room's own preview settings: after
 * SetRoomSizeID picks a room size, each furniture preview is taken from that room size rather than
 * from the base window.
 */
using UnityEngine;
using UnityEngine.UI;
using GuildRoom;
using GuildRoomEdit;

namespace MyRoomEdit
{
    public class FloorFurniturePlacementWindow : GuildRoomEdit.FloorFurniturePlacementWindow
    {
        public const string kResourcePath = "ui/MyRoomEdit/FloorFurniturePlacementWindow";
        private MyRoomSizeElement m_room_size_element;
        
        public FloorFurniturePlacementWindow (){
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// 部屋サイズIDの設定
        /// </summary>
        /// <param name="room_size_id">部屋サイズID</param>
        public void SetRoomSizeID(int room_size_id)
        {
            // Find may return null for an unknown ID; the override below then keeps the base
            // setting.
            m_room_size_element = GlobalResources.GLOBAL_RESOURCES.myRoomSizeData.Find(room_size_id);
        }
        protected override PreviewSettingElement GetPreviewSettingElement(FurnitureElement furniture)
        {
            // The base result is fetched first so there is a fallback when no room size was found.
            var previewSetting = base.GetPreviewSettingElement(furniture);

            if (m_room_size_element != null)
            {
                previewSetting = m_room_size_element.GetPreviewSetting(furniture);
            }

            return previewSetting;
        }
        }
} // namespace MyRoomEdit
