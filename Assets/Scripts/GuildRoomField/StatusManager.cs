/*
 * Holds the facility id and kind chosen for the current screen, and derives the level of that kind
 * from the farm controller's section info.
 */
using UnityEngine;

namespace GuildRoomField
{
    public class StatusManager : IStatusManager
    {
        public int facility_id {
            get { return m_facility_id; }
            set { m_facility_id = value; }
        }

        public int kind {
            get { return m_kind; }
            set { m_kind = value; }
        }

        /// <summary>
        /// Falls back to level 1 when no farm controller instance exists.
        /// </summary>
        public int level {
            get {
                var controller = GuildRoomFarmController.instance;
                if (controller != null) {
                    var section_info = controller.section_info;
                    return section_info.GetLevel(m_kind);
                }
                return 1;
            }
        }

        private int m_facility_id;
        private int m_kind;
    }
}
