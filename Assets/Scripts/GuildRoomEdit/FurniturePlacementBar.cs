/*
 * A list bar that shows one ceiling or wall placement slot. Setting MetaData stores the slot and
 * its category and builds the label from a category prefix, the placement number and the furniture
 * name. The command then reads that text back through name_label_text.
 */
using UnityEngine;

namespace GuildRoomEdit
{
    public class FurniturePlacementBar : HighlightBarBase
    {

        public class BarMetaData
        {
            public CeilingWallPlaceInfo place_info;  // 家具情報
            public FurnitureData.PlacementCategory category;  // 家具カテゴリ
        }

        [SerializeField]
        UILabel m_name_label;

        public override object MetaData
        {
            get { return m_meta_data; }
            set
            {
                // The cast throws if the value is not a BarMetaData.
                m_meta_data = (BarMetaData)value;

                string title;
                // WALL gets the wallpaper prefix. POSTER and every other category get the poster
                // prefix.
                if (m_meta_data.category == FurnitureData.PlacementCategory.WALL)
                {
                    title = StringTable.GetStringTable(StringTable.TableData.Static_Guild_Edit_WallPaper_Prefix);
                }
                else if (m_meta_data.category == FurnitureData.PlacementCategory.POSTER)
                {
                    title = StringTable.GetStringTable(StringTable.TableData.Static_Guild_Edit_Poster_Prefix);
                }
                else
                {
                    title = StringTable.GetStringTable(StringTable.TableData.Static_Guild_Edit_Poster_Prefix);
                }
                var furniture_element = m_meta_data.place_info.furniture.furniture_element;
                var name = furniture_element != null ? furniture_element.name : StringTable.GetStringTable(StringTable.TableData.Static_Guild_Edit_Furniture_Unknown);
                // The prefix is used as the format string, with the placement number as argument 0
                // and the name as argument 1.
                m_name_label.text = string.Format(title, m_meta_data.place_info.placement_no, name);
            }
        }

        public string name_label_text
        {
            get { return m_name_label.text; }
        }

        BarMetaData m_meta_data;

        public readonly static string kResourcePath = Module.gwl<string>(1224151959u);
    }
}
