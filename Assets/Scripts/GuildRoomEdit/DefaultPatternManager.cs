/*
 * Holds the furniture ids of the default ceiling, wall and floor patterns, which ClearManager
 * searches the warehouse for. The field initializers act as fallbacks, and the constructor
 * overrides each one from the global constant data under its own key.
 */
namespace GuildRoomEdit {
    public class DefaultPatternManager : IDefaultPatternManager {
        /// <summary>
        /// These initial values remain when the matching constant entry is absent or its first
        /// value is null or empty.
        /// </summary>
        private int m_ceiling = 100011;
        private int m_wall = 200011;
        private int m_floor = 300011;
        
        public DefaultPatternManager() {
            ConstElement const_data = null;
            const_data = GlobalResources.GLOBAL_RESOURCES.constData.Find("DefaultCeiling");
            // Only the first element of the entry's value is consulted.
            if (const_data != null && !string.IsNullOrEmpty(const_data.value[0])) {
                int.TryParse(const_data.value[0], out m_ceiling);
            }
            const_data = null;
            const_data = GlobalResources.GLOBAL_RESOURCES.constData.Find("DefaultWall");
            if (const_data != null && !string.IsNullOrEmpty(const_data.value[0])) {
                int.TryParse(const_data.value[0], out m_wall);
            }
            const_data = null;
            const_data = GlobalResources.GLOBAL_RESOURCES.constData.Find("DefaultFloor");
            if (const_data != null && !string.IsNullOrEmpty(const_data.value[0])) {
                int.TryParse(const_data.value[0], out m_floor);
            }
        }

        public int ceiling {
            get {
                return m_ceiling;
            }
        }

        public int wall {
            get {
                return m_wall;
            }
        }

        public int floor {
            get {
                return m_floor;
            }
        }
    }
}
