/*
 * One row of the event result list: assigning MetaData stores the row's data and writes its rank,
 * name, level and kill count into the row's labels.
 */
using UnityEngine;

namespace Event201509
{
    public class ResultBar : BarBase
    {
        public class BarMetaData
        {
           public int rank;
           public string name;
           public int level;
           public int kill; 
        };

        public override object MetaData
        {
            set
            {
                // The value must be a BarMetaData: any other type throws InvalidCastException, and
                // null then fails on the rank access.
                m_meta_data = (BarMetaData)value;
                m_rank_label.text = m_meta_data.rank.ToString();
                m_name_label.text = m_meta_data.name;
                // Level and kill go through format strings from the string table, with the number
                // as the argument.
                m_level_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EVENT201509_LEVEL), m_meta_data.level);
                m_kill_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EVENT201509_KILL), m_meta_data.kill);

            }
            get
            {
                return m_meta_data;
            }
        }

        [SerializeField]
        private UILabel m_rank_label;
        [SerializeField]
        private UILabel m_name_label;
        [SerializeField]
        private UILabel m_level_label;
        [SerializeField]
        private UILabel m_kill_label;

        private BarMetaData m_meta_data;
    }
}
