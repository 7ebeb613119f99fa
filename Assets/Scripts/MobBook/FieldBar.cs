/*
 * A list bar that stores its metadata and, when that metadata is assigned, shows the name of the
 * field found by id in the global field data.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MobBook
{
    public class FieldBar : BarBase
    {
        public class BarMetaData
        {
            public int id;
            public BarMetaData() { }
            public BarMetaData(int id)
            {
                this.id = id;
            }
        }

        [SerializeField] private UILabel m_name_label;

        private BarMetaData m_meta_data;

        public override object MetaData{
            get { return m_meta_data; }
            set {
                // A null value throws at the id access. An id with no matching field leaves the
                // label showing its previous text.
                m_meta_data = (BarMetaData)value;
                FieldElement fieldElement = GlobalResources.GLOBAL_RESOURCES.fieldData.find(m_meta_data.id);
                if (fieldElement != null)
                {
                    m_name_label.text = fieldElement.field_jname;
                }
            }
        }
    }
}
