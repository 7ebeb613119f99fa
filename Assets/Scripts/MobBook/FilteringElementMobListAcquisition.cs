/*
 * Narrows the full mob list to mobs whose first-level element matches a chosen type, keeping the
 * full list's order. The full-list source must be set before FilteringElement runs, and mobs is
 * only meaningful after it.
 */
using System.Collections.Generic;

namespace MobBook {
    public class FilteringElementMobListAcquisition : IFilteringElementMobListAcquisition {
        IMobListAcquisiton m_all_mob_list_acquisition;
        List<MobBar.BarMetaData> m_mobs = new List<MobBar.BarMetaData>();

        public IMobListAcquisiton all_mob_list_acquisition {
            set => m_all_mob_list_acquisition = value;
        }

        public MobBar.BarMetaData[] mobs {
            get => m_mobs.ToArray();
        }

        public void FilteringElement(ElementType element_type) {
            m_mobs.Clear();
            MobBar.BarMetaData[] all_mobs = m_all_mob_list_acquisition.mobs;
            for (int i = 0; i < all_mobs.Length; ++i) {
                MobBar.BarMetaData mob_info = all_mobs[i];
                // A mob with no monster record is dropped, not matched.
                Monster monster = GlobalResources.GLOBAL_RESOURCES.monsterData.find(mob_info.monster_id);
                if (monster == null) {
                    continue;
                }
                // Compares the element that GetElementLevel1 derives from def_element_no, not the
                // raw value.
                if (CommonUtil.GetElementLevel1((ElementType)(byte)monster.def_element_no) != element_type) {
                    continue;
                }
                m_mobs.Add(mob_info);
            }
        }
    }
}
