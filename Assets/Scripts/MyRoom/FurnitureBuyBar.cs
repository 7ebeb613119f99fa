/*
 * Shows one furniture shop entry as a bar: assigning MetaData looks up the shop item by id and
 * fills the name and price labels.
 */
using System;
using UnityEngine;

namespace MyRoom
{
    /// <summary>
    /// 家具購入バー
    /// </summary>
    public class FurnitureBuyBar : HighlightBarBase
    {
        [SerializeField] private UILabel m_name_label;
        [SerializeField] private UILabel m_price_label;

        private BarMetaData m_meta_data;

        /// <summary>
        /// メタデータ
        /// </summary>
        public override object MetaData
        {
            get { return m_meta_data; }
            set
            {
                // The cast throws for any object that is not a BarMetaData, and a null value fails
                // at m_meta_data.id below.
                m_meta_data = (BarMetaData) value;
                var myRoomShopItemElement = GlobalResources.GLOBAL_RESOURCES.myRoomShopItemData.Find(m_meta_data.id);
                // When the id has no shop entry, or the entry has no item element, the labels keep
                // whatever text they had, yet the new metadata is still stored.
                if (myRoomShopItemElement == null) return;
                var itemElement = myRoomShopItemElement.item_element;
                if (itemElement == null) return;
                m_name_label.text = itemElement.jpName;
                m_price_label.text = String.Format(StringTable.GetStringTable(StringTable.TableData.FurnitureBuyIPriceTemplate),
                    myRoomShopItemElement.purchase_price);
            }
        }

        /// <summary>
        /// データ構造体
        /// </summary>
        public class BarMetaData
        {
            public int id;

            public BarMetaData() { }

            public BarMetaData(int id)
            {
                this.id = id;
            }
        }
    }
}
