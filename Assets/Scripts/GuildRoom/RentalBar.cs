/*
 * A list bar that shows a facility's name and a rank icon; the rank comes from the level-up table
 * entry that matches the facility's experience.
 */
using UnityEngine;

namespace GuildRoom
{
    /// <summary>
    /// 土地開拓のバークラス.
    /// </summary>
    public class RentalBar : HighlightBarBase
    {
        public class BarMetaData
        {
            /// <summary>
            /// The facility this bar shows; RentalBarCommand reads it back when the bar is
            /// executed.
            /// </summary>
            public Facility facility_info;
        }

        [SerializeField]
        private UILabel m_name_label;   // 名前ラベル.
        [SerializeField]
        private RankIconManager m_icons_root;   // アイコンルート

        private BarMetaData m_meta_data;   // メタデータ.

        /// <summary>リソースパス.</summary>
        public static readonly string kResourcePath = "GuildRoom/OutSide/ContentsListUI/RentalBar";

        //--------------------------------------------------
        // public method.
        //--------------------------------------------------
        public override object MetaData
        {
            get { return m_meta_data; }
            set
            {
                // The value must be a BarMetaData; any other type makes the cast throw
                // InvalidCastException.
                m_meta_data = (BarMetaData)value;
                var element = m_meta_data.facility_info.facility_element;
                // If the facility has no element, the name and rank are left unchanged.
                if (element != null)
                {
                    m_name_label.text = element.name;
                    var level_up = element.GetLevelUpTableInExp(m_meta_data.facility_info.exp);
                    // If no level-up entry matches the experience, the rank icon keeps its
                    // previous value.
                    if (level_up != null)
                    {
                        m_icons_root.SetRank(level_up.level);
                    }
                }
            }
        }
    }
}
