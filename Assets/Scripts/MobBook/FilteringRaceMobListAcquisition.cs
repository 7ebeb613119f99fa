/*
 * Narrows the full mob list to mobs whose monster record has a given race, keeping the full list's
 * order. The full-list source must be set before FilteringRace, which rebuilds mobs on each call.
 */
using System.Collections.Generic;

namespace MobBook {
    public class FilteringRaceMobListAcquisition : IFilteringRaceMobListAcquisition {
        IMobListAcquisiton m_all_mob_list_acquisition;
        List<MobBar.BarMetaData> m_mobs = new List<MobBar.BarMetaData>();

        public IMobListAcquisiton all_mob_list_acquisition {
            set => m_all_mob_list_acquisition = value;
        }

        /// <summary>
        /// Each read copies the list, so callers cannot alter the filter's results.
        /// </summary>
        public MobBar.BarMetaData[] mobs {
            get => m_mobs.ToArray();
        }

        public void FilteringRace(byte race_id) {
            m_mobs.Clear();
            MobBar.BarMetaData[] all_mobs = m_all_mob_list_acquisition.mobs;
            for(int i = 0; i < all_mobs.Length; ++i) {
                MobBar.BarMetaData mob_info = all_mobs[i];
                // A mob with no monster record cannot be matched and is skipped.
                Monster monster = GlobalResources.GLOBAL_RESOURCES.monsterData.find(mob_info.monster_id);
                if (monster == null) {
                    continue;
                }
                if(monster.race != race_id) {
                    continue;
                }
                m_mobs.Add(mob_info);
            }
        }
    }
}
