/*
 * Renders one row in a list of rental frames and is filled in by assigning MetaData. An open frame
 * shows the facility's name, remaining rental time and rank icons. If an open frame has no
 * facility element, it shows an extension-facility label instead. A closed frame hides the
 * facility bar and shows the extension bar. Start localises the extension label and places the key
 * icon beside it.
 */
using UnityEngine;

namespace GuildRoom
{
    public class FacilityRentalFrameBar : BarBase
    {
        public static readonly string kResourcePath =
            Module.gwm<string>(0x21F87A54u);

        [SerializeField]
        UILabel m_name_label;
        [SerializeField]
        UILabel m_time_label;
        [SerializeField]
        RankIconManager m_icons_root;
        [SerializeField]
        UILabel m_extension_name_label;
        [SerializeField]
        GameObject m_key_sprite;

        [SerializeField]
        GameObject m_facility_bar;
        [SerializeField]
        GameObject m_extension_bar;

        BarMetaData m_meta_data = null;

        void Start()
        {
            m_extension_name_label.text = StringTable.GetStringTable(StringTable.TableData.EXTENSION);

            // Half of the label's scaled width plus the key's scale; e.g. width 100 at scale 1
            // with key scale 20 gives 60, so a label at x 0 puts the key at x -60.
            float key_position = (m_extension_name_label.relativeSize.x * m_extension_name_label.transform.localScale.x + m_key_sprite.transform.localScale.x) * 0.5f;

            m_key_sprite.transform.localPosition =
                new Vector3(
                    m_extension_name_label.transform.localPosition.x - key_position,
                    m_extension_name_label.transform.localPosition.y,
                    0);
        }

        public override object MetaData
        {
            set
            {
                // The cast throws if the value is not a BarMetaData.
                m_meta_data = (BarMetaData)value;                

                if (m_meta_data.rental_info.is_open)
                {
                    var facil  = m_meta_data.rental_info.facility.facility_element;

                    if (facil != null)
                    {
                        m_name_label.text = facil.name;

                        // Time is shown only for non-permanent facilities with time left; the text
                        // is still written while hidden.
                        m_time_label.gameObject.SetActive(facil.is_permanent_open == false && m_meta_data.rental_info.rest_time.TotalSeconds > 0);
                        m_time_label.text = CommonApi.GetRestTimeText(m_meta_data.rental_info.rest_time, true);

                        GuildRoomFarmLevelUpElement level_up = facil.GetLevelUpTableInExp(m_meta_data.rental_info.facility.exp);

                        // No matching level-up row shows rank 0.
                        if (level_up != null)
                        {
                            m_icons_root.SetRank(level_up.level);
                        }
                        else
                        {
                            m_icons_root.SetRank(0);
                        }
                    }
                    else
                    {
                         // An open frame that holds no facility element.
                         m_name_label.text = StringTable.GetStringTable(StringTable.TableData.EXTENSIONGUILDFACILITY);
                         m_time_label.gameObject.SetActive(false);
                    }
                }

                m_facility_bar.gameObject.SetActive(m_meta_data.rental_info.is_open );
                // Driven off the facility bar's state so exactly one of the two bars is active.
                m_extension_bar.gameObject.SetActive(!m_facility_bar.activeSelf );
            }
            get
            {
                return m_meta_data;
            }
        }

        public class BarMetaData
        {
            public FacilityRentalInfo rental_info;
        }
    }
}
