/*
 * One row of the delivery list, showing an item's name and a delivery count that the player
 * changes with a counter. Assigning MetaData fills the row: it looks up the item name, sets the
 * counter range from 0 to the metadata's maximum, starts the counter at the stored count, and
 * hooks the counter's change callback. That callback writes each new value back into the same
 * BarMetaData object and updates the count label. Because the object is kept by reference, any
 * holder of it sees the count the player chose.
 */
using UnityEngine;

namespace MyRoom
{
    /// <summary>
    /// 納品窓のバー.
    /// </summary>
    public class DeliverBar : BarBase
    {
        /// <summary>
        /// メタデータ.
        /// </summary>
        public class BarMetaData
        {
            /// <summary>
            /// アイテムID.
            /// </summary>
            public int item_id;

            /// <summary>
            /// 納品できる最大数.
            /// </summary>
            public int max_deliver_count;

            /// <summary>
            /// 納品する数.
            /// </summary>
            public int deliver_count;

            /// <summary>
            /// コンストラクタ.
            /// </summary>
            public BarMetaData()
            {
            }

            /// <summary>
            /// コンストラクタ.
            /// </summary>
            public BarMetaData(int item_id, int max_deliver_count, int deliver_count)
            {
                this.item_id = item_id;
                this.max_deliver_count = max_deliver_count;
                this.deliver_count = deliver_count;
            }

        } // class BarMetaData

        /// <summary>
        /// アイテム名ラベル.
        /// </summary>
        [SerializeField]
        private UILabel m_item_name_label = null;

        /// <summary>
        /// 納品数ラベル.
        /// </summary>
        [SerializeField]
        private UILabel m_deliver_count_label = null;

        /// <summary>
        /// カウンター.
        /// </summary>
        [SerializeField]
        private CountInput m_counter = null;

        /// <summary>
        /// メタデータ.
        /// </summary>
        private BarMetaData m_meta_data;

        /// <summary>
        /// メタデータ.
        /// </summary>
        public override object MetaData
        {
            get
            {
                return m_meta_data;
            }
            set
            {
                // Must be a BarMetaData; it is stored as the same object, so counter edits land in
                // the instance the caller passed.
                m_meta_data = (BarMetaData)value;

                // アイテムを取得.
                ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_meta_data.item_id);

                // If the item ID is not found, the name label keeps whatever text it already had.
                if (item != null)
                {
                    // 名前.
                    m_item_name_label.text = item.jpName;
                }

                // カウンター設定.
                m_counter.MinCnt = 0;
                // The range is set before the current count; for example, max 5 and count 3 give a
                // counter showing 3 with bounds 0 and 5.
                m_counter.MaxCnt = m_meta_data.max_deliver_count;
                m_counter.NowCnt = m_meta_data.deliver_count;
                m_counter.CountChangeFunc = DeliverCounterValueChanged;

                // 個数.
                m_deliver_count_label.text = m_meta_data.deliver_count.ToString();
            }
        }

        /// <summary>
        /// 納品数の変更.
        /// </summary>
        /// <param name="now_value"></param>
        private void DeliverCounterValueChanged(int now_value)
        {
            // Writes to the shared metadata so the chosen count can later be read from it, not
            // from the counter.
            m_meta_data.deliver_count = now_value;

            // 個数.
            m_deliver_count_label.text = now_value.ToString();
        }

    } // class DeliverBar
} // namespace MyRoom
