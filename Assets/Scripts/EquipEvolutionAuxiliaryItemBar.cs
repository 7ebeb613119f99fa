/*
 * Shows one auxiliary item's name and use count on a list bar; setting MetaData casts the value to
 * BarMetaData, looks the item's name up by id, and formats the count.
 */
using UnityEngine;
public class EquipEvolutionAuxiliaryItemBar : BarBase {
    [SerializeField]
    private UILabel m_name_label;
    [SerializeField]
    private UILabel m_count_label;
    private EquipEvolutionAuxiliaryItemBar.BarMetaData m_meta_data;
    public override object MetaData {
        get {
            return base.MetaData;
        }
        set {
            ItemElement item = null;
            m_meta_data = (EquipEvolutionAuxiliaryItemBar.BarMetaData)value;
            // Id zero uses a fixed string-table label; an unknown id leaves the name label as it
            // was.
            if (m_meta_data.item_id != 0) {
                item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_meta_data.item_id);
                if (item != null) {
                    m_name_label.text = item.jpName;
                }
            } else {
                m_name_label.text = StringTable.GetStringTable((StringTable.TableData)2994);
            }
            // The count label is set in every case, including when the item lookup fails.
            m_count_label.text = string.Format(StringTable.GetStringTable((StringTable.TableData)2993), m_meta_data.use_count);
        }
    }
    public class BarMetaData {
        public int item_id;
        public int use_count;
        public BarMetaData() {
        }
        public BarMetaData(int item_id, int use_count) {
            this.item_id = item_id;
            this.use_count = use_count;
        }
    }
}
