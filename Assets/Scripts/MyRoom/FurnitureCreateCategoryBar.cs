/*
 * Shows a furniture category's name in a bar. Setting MetaData stores the bar data and looks up
 * its category_id in the global recipe category data to fill the label.
 */
using MyRoom;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace MyRoom{
    public class FurnitureCreateCategoryBar : FurnitureCategoryBar
    {
        [SerializeField]
        UILabel m_name_label;
        FurnitureCategoryBar.BarMetaData m_meta_data;
        public override object MetaData
        {
            get { return m_meta_data; }
            set
            {
                m_meta_data = (FurnitureCategoryBar.BarMetaData)value;
                var category = GlobalResources.GLOBAL_RESOURCES.myRoomRecipeCategoryData.Find(m_meta_data.category_id);
                if(category != null)
                {
                    m_name_label.text = category.name;
                }
            }
        }
    }
}
