/*
 * Displays one item row in the shortening list. Assigning MetaData stores the row data, looks up
 * the item to show its name (empty if unknown) and shows the combined bag and garage amount.
 */
using UnityEngine;

namespace GuildRoomField
{
    public class ShorteningBar : HighlightBarBase
    {
        [SerializeField] private UILabel m_name_label;
        [SerializeField] private UILabel m_amount_label;

        private BarMetaData m_meta_data;

        public override object MetaData
        {
            get
            {
                return m_meta_data;
            }
            set
            {
                // A value of any other type throws InvalidCastException here.
                m_meta_data = (BarMetaData)value;

                var item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_meta_data.item_id);

                m_name_label.text = item != null
                    ? item.jpName
                    : string.Empty;

                m_amount_label.text = string.Format(
                    StringTable.GetStringTable(StringTable.TableData.shortening_s_0001),
                    m_meta_data.amount
                );
            }
        }

        public class BarMetaData
        {
            public int item_id;
            public long uid_bag;
            public long uid_garage;
            public int amount_bag;
            public int amount_garage;
            public bool locked;

            /// <summary>
            /// Total over both storage places, e.g. 3 in the bag and 2 in the garage gives 5;
            /// ShorteningBarCommand uses it to choose the next window.
            /// </summary>
            public int amount { get { return amount_bag + amount_garage; } }
        }
    }
}
