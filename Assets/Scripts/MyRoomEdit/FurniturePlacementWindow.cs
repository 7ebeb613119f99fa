/*
 * Fills the personal room's wall and ceiling placement window with one pattern bar followed by a
 * bar for every placement slot the current room size defines for a category. room_size_id has to
 * be set before SetPlacementInfo, since it picks both the slot count and the room size the bar
 * commands use. Slots without a placed item show an empty furniture entry; slots with one show the
 * matching entry from the caller's list. The pattern bar command takes preview settings from the
 * room size instead of the furniture's default.
 */
using System;
using GuildRoomEdit;
using GuildRoom;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace MyRoomEdit
{
    public class FurniturePlacementWindow : GuildRoomEdit.FurniturePlacementWindow
    {
        public static readonly string kResourcePath = "ui/MyRoomEdit/FurniturePlacementWindow";
        private int m_room_size_id;

        public FurniturePlacementWindow() : base() {
        }

        public int room_size_id {
            set {
                m_room_size_id = value;
            }
        }

        /// <summary>
        /// Example: three slots and one placed item with placement_no 2 give four bars: pattern,
        /// empty slot 1, the item, empty slot 3.
        /// </summary>
        public override void SetPlacementInfo(
                Furniture pattern,
                CeilingWallPlaceInfo[] place_infos,
                FurnitureData.PlacementCategory category,
                ISelectPlacementManager select_placement_manager)
        {
            UnityEngine.Object bar_prefab = Resources.Load(FurniturePlacementBar.kResourcePath);
            // Both commands take the ChangeWindowComponent on the parent of the placement button
            // label, so either bar can set which window that button opens.
            FurniturePlacementWindow.MyRoomPatternBarCommand pattern_bar_command = new MyRoomPatternBarCommand(
                    this.right_title_label,
                    base.placement_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>(),
                    base.camera,
                    this.m_room_size_id);
            FurniturePlacementBarCommand place_bar_command = new FurniturePlacementBarCommand(
                    base.camera,
                    base.right_title_label,
                    base.placement_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>(),
                    select_placement_manager,
                    this.m_room_size_id);
            FurnitureBar.BarMetaData meta_data_furniture = new FurnitureBar.BarMetaData();
            meta_data_furniture.furniture = pattern;
            UnityEngine.Object furniture_bar_prefab = Resources.Load(FurnitureBar.kResourcePath);
            MultiTypeBarListManager.BarInfo bar_info_furniture = new MultiTypeBarListManager.BarInfo();
            bar_info_furniture.bar_prefab = furniture_bar_prefab;
            bar_info_furniture.meta_data = meta_data_furniture;
            bar_info_furniture.command = pattern_bar_command;
            List<MultiTypeBarListManager.BarInfo> bar_info_list = new List<MultiTypeBarListManager.BarInfo>();
            bar_info_list.Add(bar_info_furniture);
            // Number of slots for this room size and category, with the category cast to byte as
            // the data lookup key.
            int placement_num = GlobalResources.GLOBAL_RESOURCES.myRoomFurniturePlacementData.GetNumberPlaced(this.m_room_size_id , (byte)category);

            FurnitureData.PlacementInfo placement_info = FurnitureData.GetPlacementInfo(category);
            if (placement_info != null)
            {
                this.left_title_label.text = placement_info.name;
            }
            // Slot numbers are one-based, so array index i holds placement_no i + 1, starting with
            // furniture id 0 and uid 0.
            FurniturePlacementBar.BarMetaData[] meta_datas = new FurniturePlacementBar.BarMetaData[placement_num];
            for (int index = 0; index < placement_num; ++index)
            {
                meta_datas[index] = new FurniturePlacementBar.BarMetaData()
                {
                    place_info = new CeilingWallPlaceInfo() { furniture = new Furniture() { id = 0, uid = 0 }, placement_no = index + 1 },
                    category = category
                };
            }
            CeilingWallPlaceInfo[] place_info_array = place_infos;
            for (int index = 0; index < place_info_array.Length; ++index)
            {
                CeilingWallPlaceInfo place_info = place_info_array[index];
                
                // Each placement_no must lie between 1 and placement_num or the indexing throws;
                // if two entries share a number, the later one replaces the earlier.
                meta_datas[place_info.placement_no - 1].place_info = place_info;
            }
            for (int index = 0; index < placement_num; ++index)
            {
                FurniturePlacementBar.BarMetaData meta_data = meta_datas[index];
                MultiTypeBarListManager.BarInfo bar_info = new MultiTypeBarListManager.BarInfo();
                bar_info.bar_prefab = bar_prefab;
                bar_info.meta_data = meta_data;
                // All slot bars share one FurniturePlacementBarCommand; each bar's metadata tells
                // it which slot was clicked.
                bar_info.command = place_bar_command;
                bar_info_list.Add(bar_info);
            }
            // bar_infos is replaced as a whole, with the pattern bar first, ahead of the slot
            // bars.
            this.scroll_panel.bar_infos = bar_info_list.ToArray();
            this.scroll_panel.FirstBarClick();
            UpdateFocus();
        }

        //====================================================================
        /// <summary>
        /// マイルーム用の模様替えバーのコマンド
        /// </summary>
        public class MyRoomPatternBarCommand : GuildRoomEdit.FurniturePlacementWindow.PatternBarCommand
        {
            private MyRoomSizeElement m_room_size_element;

            public MyRoomPatternBarCommand(
                    UILabel                 label,
                    ChangeWindowComponent   placement_button_command,
                    Camera                  preview_camera,
                    int                     room_size_id)
                : base(label, placement_button_command, preview_camera)
            {
                m_room_size_element = GlobalResources.GLOBAL_RESOURCES.myRoomSizeData.Find(room_size_id);
            }

            /// <summary>
            /// Unlike the floor window, which falls back to the base method, this falls back to the
            /// furniture's own preview_element when the room size ID was not found.
            /// </summary>
            protected override PreviewSettingElement GetPreviewSettingElement(FurnitureElement furniture)
            {
                var previewSetting = furniture.preview_element;

                if (m_room_size_element != null)
                {
                    previewSetting = m_room_size_element.GetPreviewSetting(furniture);
                }

                return previewSetting;
            }
        }

    }
} // namespace MyRoomEdit
