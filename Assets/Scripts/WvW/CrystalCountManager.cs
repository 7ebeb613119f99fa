/*
 * Tracks a crystal count kept between 0 and a maximum loaded from constant data by Initialize.
 * FluctuateCount applies a delta only when the new total stays in that range, then fires the
 * optional change callback.
 */
using UnityEngine;

namespace WvW
{
    public class CrystalCountManager
    {
        int m_crystal_count = 0;
        int m_max_count;

        System.Action m_callback = null;

        public int crystal_count{
            get { return m_crystal_count; }
        }

        public int max_count{
            get { return m_max_count; }
            set { m_max_count = value; }
        }

        public System.Action callback{
            set { m_callback = value; }
        }

        public void Initialize(){
            ConstElement data = GlobalResources.GLOBAL_RESOURCES.constData.Find(STR.CRYSTAL_COUNT_MAX_CONST);
            if (data != null) {
                // A value that fails to parse makes TryParse set m_max_count to 0, so every
                // increase is then rejected.
                int.TryParse(data.value[0], out m_max_count);
            }
        }

        /// <summary>
        /// Returns false without changing the count or calling the callback when the total would
        /// leave 0..max_count. For example, count 8, max 10 and value 3 give 11, which is rejected.
        /// </summary>
        public bool FluctuateCount(int value)
        {
            int result = m_crystal_count + value;

            if (result < 0)
            {
                return false;
            }

            if (result > m_max_count)
            {
                return false;
            }

            m_crystal_count = result;

            // The callback runs only after a successful change.
            if(m_callback != null)
            {
                m_callback();
            }

            return true;
        }

    }
}
