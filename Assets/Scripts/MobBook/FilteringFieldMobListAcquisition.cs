/*
 * Narrows the full mob list to the mobs of one field and counts how many of them are opened; the
 * field list uses that count to hide fields with no opened mobs.
 */
using System.Collections.Generic;

namespace MobBook {
    public class FilteringFieldMobListAcquisition : IFilteringFieldMobListAcquisition {
        IMobListAcquisiton m_all_mob_list_acquisition;
        List<MobBar.BarMetaData> m_mobs = new List<MobBar.BarMetaData>();
        int m_register_count = 0;

        public IMobListAcquisiton all_mob_list_acquisition {
            set => m_all_mob_list_acquisition = value;
        }

        public int register_count {
            get => m_register_count;
        }

        public MobBar.BarMetaData[] mobs {
            get => m_mobs.ToArray();
        }

        /// <summary>
        /// Output follows the field's mob order. Example: field mobs [3, 5, 9], with 3 opened, 9
        /// unopened and 5 absent from the full list, gives mobs [3, 9] and register_count 1. A
        /// repeated number is added and counted twice.
        /// </summary>
        public void FilteringField(int field_no) {
            MobBar.BarMetaData[] all_mobs = m_all_mob_list_acquisition.mobs;
            m_register_count = 0;
            m_mobs.Clear();
            int[] mob_nos = GlobalResources.GLOBAL_RESOURCES.fieldMonsterData.GetMobNosInField(field_no);
            for (int i = 0; i < mob_nos.Length; ++i) {
                int mob_no = mob_nos[i];
                int index = System.Array.FindIndex(all_mobs, (mob) => mob.monster_id == mob_no);
                if (index < 0) {
                    continue;
                }
                MobBar.BarMetaData mob_info = all_mobs[index];
                m_mobs.Add(mob_info);
                if (mob_info.is_opened) {
                    m_register_count++;
                }
            }
        }
    }
}
