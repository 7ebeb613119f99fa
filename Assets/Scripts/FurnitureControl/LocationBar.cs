/*
 * List bar for one accessory location. Assigning MetaData stores a BarMetaData and writes a label
 * formatted from the placement number and the furniture's name, or a fallback string-table entry
 * when the furniture has no element.
 */
using UnityEngine;

namespace FurnitureControl
{
    public class LocationBar : HighlightBarBase
    {
        [SerializeField]
        private UILabel m_name_label;

        private BarMetaData m_meta_data;

        public override object MetaData
        {
            get { return m_meta_data; }

            set
            {
                // Any value that is not a BarMetaData throws here; a null value passes the cast
                // but fails on the next line.
                m_meta_data = (BarMetaData)value;

                var element = m_meta_data.accessory.furniture.furniture_element;

                if (element != null)
                {
                    m_name_label.text = string.Format(StringTable.GetStringTable((StringTable.TableData)4841), m_meta_data.accessory.placement_no, element.name);
                }
                else
                {
                    m_name_label.text = string.Format(StringTable.GetStringTable((StringTable.TableData)4841), m_meta_data.accessory.placement_no, StringTable.GetStringTable((StringTable.TableData)4718));
                }
            }
        }

        public class BarMetaData
        {
            public GuildRoom.Accessory accessory;

            public Transform transform;
        }
    }
}
